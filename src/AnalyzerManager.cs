/*
 * Dispatches the command-line entries held by the CLIManager base, which receives the startup
 * arguments through the constructor. UseCommandLineArgs walks the entries in order. An entry
 * flagged as a command is offered to the handlers one after another, and the first handler that
 * returns true claims it. Any other entry goes to the URL check.
 */
using DorlanoScan.Core;
using System.Collections.Generic;

namespace BrileRa
{
    public class AnalyzerManager : CLIManager
    {
        public AnalyzerManager(string[] arguments)
            : base(arguments)
        { }

        public void UseCommandLineArgs()
        {
            // Runs the dispatch over the Commands list inherited from the base class.
            UseCommandLineArgs(Commands);
        }

        public void UseCommandLineArgs(List<CLICommand> commands)
        {
            //查看命令行参数
            foreach (var item in commands)
            {
                DebugHelper.WriteLine("命令：" + item);
                // Handler order matters: once a handler returns true the loop moves on, so a later
                // handler never sees a command that an earlier one accepted.
                if (item.IsCommand)
                {
                    if (ScanParameter(item)) continue;
                    if (CaptureParameter(item)) continue;
                    if (FnParameter((item))) continue;
                    if (ScanAPlusParameter(item)) continue;
                    
                }
                else
                {
                    DorlanoScan.Core.URLHelpers.IsValidURL(item.Command, true);
                    continue;
                }
            }
        }

        /// <summary>
        /// 批量扫描
        /// </summary>
        private bool ScanParameter(CLICommand c)
        {
            // The name is matched ignoring case, so "/batchscanjsonfile" also hits. The method
            // returns true whether or not a parameter follows, which ends the handler chain for
            // this entry.
            if (c.Command.Equals("/BatchScanJsonFile", System.StringComparison.InvariantCultureIgnoreCase))
            {
                if (!string.IsNullOrEmpty(c.Parameter))
                {
                    c.Parameter.EndsWith(".jsonb", System.StringComparison.OrdinalIgnoreCase);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 批量拍照
        /// </summary>
        private bool CaptureParameter(CLICommand c)
        {
            // Same rule as the scan handler: a case-insensitive name match claims the entry even
            // when no parameter is given.
            if (c.Command.Equals("/BatchScanJsonCapture", System.StringComparison.InvariantCultureIgnoreCase))
            {
                if (!string.IsNullOrEmpty(c.Parameter))
                {
                    c.Parameter.EndsWith(".jsonc", System.StringComparison.OrdinalIgnoreCase);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 引导参数是否是 /f
        /// </summary>
        private bool FnParameter(CLICommand c)
        {
            return false;
        }

        /// <summary>
        /// 引导参数是否是/s[a+]
        /// </summary>
        private bool ScanAPlusParameter(CLICommand c)
        {
            return false;
        }
    }
}
