/*
 * Checks that only the first copy of the program passes Config.FirstInstance, and that
 * HotKey.ToString writes modifiers before the key, joined with '+'.
 */
using System.Windows.Forms;
using BrileRa.Hotkeys;
using DorlanoScan.Core;
using Xunit;

namespace BrileRa.Tests
{
    public class StartupTests
    {
        [Fact]
        public void OnlyTheFirstCopyRuns()
        {
            Assert.True(Config.FirstInstance(new string[0]));
            // A copy started while the first exits for a restart runs.
            Config.DeleteTemp();
            // After DeleteTemp the check passes again once, and the next call fails.
            Assert.True(Config.FirstInstance(new string[0]));
            Assert.False(Config.FirstInstance(new string[0]));
        }

        [Fact]
        public void CaptureHotkeyReadsAsTyped()
        {
            Assert.Equal("Ctrl+Enter", new HotKey(Keys.Return, Modifiers.CTRL).ToString());
            Assert.Equal("Ctrl+Alt+Shift+7", new HotKey(Keys.D7, Modifiers.CTRL | Modifiers.ALT | Modifiers.SHIFT).ToString());
            // With zero modifiers only the key name is written, with no '+'.
            Assert.Equal("Num 3", new HotKey(Keys.NumPad3, 0).ToString());
            Assert.Equal("Alt+Print Screen", new HotKey(Keys.PrintScreen, Modifiers.ALT).ToString());
        }
    }
}
