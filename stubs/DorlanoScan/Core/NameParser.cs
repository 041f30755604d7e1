// Stand-in for the maker's NameParser, written from its one use (watermark text that may be a
// file path): Parse expands environment variables (%NAME%) and then the date and time tokens
// %y (year), %mo (month), %d (day), %h (hour), %mi (minute), %s (second) with the current time.
// FilePath is the one kind of pattern the program parses.
using System;
using System.Text;

namespace DorlanoScan.Core
{
    public enum NameParserType
    {
        FilePath
    }

    public class NameParser
    {
        public NameParser(NameParserType type)
        {
        }

        public string Parse(string pattern)
        {
            if (string.IsNullOrEmpty(pattern))
                return pattern;
            DateTime now = DateTime.Now;
            return new StringBuilder(Environment.ExpandEnvironmentVariables(pattern))
                .Replace("%y", now.ToString("yyyy"))
                .Replace("%mo", now.ToString("MM"))
                .Replace("%mi", now.ToString("mm"))
                .Replace("%d", now.ToString("dd"))
                .Replace("%h", now.ToString("HH"))
                .Replace("%s", now.ToString("ss"))
                .ToString();
        }
    }
}
