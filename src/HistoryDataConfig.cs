/*
 * Settings type holding a two-level string dictionary, with ApplyDefaultPropertyValues called from
 * the constructor on every new instance.
 */
using DorlanoScan.Core;
using System.Collections.Generic;

namespace BrileRa
{
    public class HistoryDataConfig : SettingsBase<HistoryDataConfig>
    {
        public HistoryDataConfig()
        {
            this.ApplyDefaultPropertyValues();
        }

        public Dictionary<string, Dictionary<string, string>> HotKeyLastsetting { get; set; }
    }
}
