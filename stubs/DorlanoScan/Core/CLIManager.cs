// Stand-in for the maker's command-line parser (CLIManager, CLICommand), written from the
// program's use: an argument starting with "-" or "/" (and holding no further path separator)
// is a command, kept as written (e.g. "/BatchScanJsonFile"), and takes the next argument as its
// parameter unless that one is a command too; any other argument is a plain item (IsCommand false).
using System.Collections.Generic;

namespace DorlanoScan.Core
{
    public class CLICommand
    {
        public string Command { get; set; }
        public string Parameter { get; set; }
        public bool IsCommand { get; set; }

        public override string ToString() => string.IsNullOrEmpty(Parameter) ? Command : Command + " " + Parameter;
    }

    public class CLIManager
    {
        public CLIManager(string[] arguments)
        {
            Commands = new List<CLICommand>();
            for (int i = 0; arguments != null && i < arguments.Length; i++)
            {
                CLICommand command = new CLICommand { Command = arguments[i], IsCommand = IsCommandName(arguments[i]) };
                if (command.IsCommand && i + 1 < arguments.Length && !IsCommandName(arguments[i + 1]))
                    command.Parameter = arguments[++i];
                Commands.Add(command);
            }
        }

        public List<CLICommand> Commands { get; }

        static bool IsCommandName(string argument)
        {
            return argument != null && argument.Length > 1 && (argument[0] == '-' || argument[0] == '/') && argument.IndexOfAny(new[] { '/', '\\' }, 1) < 0;
        }
    }
}
