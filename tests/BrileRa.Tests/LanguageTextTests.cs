/*
 * Checks the translated texts: with a Chinese culture the neutral texts still come back, a lookup
 * by name returns the same text as the generated property, and enum options show their texts.
 */
using System.Globalization;
using BrileRa.Enums;
using BrileRa.Extension;
using BrileRa.Properties.Languages;
using DorlanoScan.Core;
using Xunit;

namespace BrileRa.Tests
{
    public class LanguageTextTests
    {
        [Fact]
        public void EveryCultureFallsBackToTheNeutralTexts()
        {
            var provider = new LangProvider();
            var culture = Language.Culture;
            // Language.Culture is static and shared by all tests, so the finally block restores it
            // even when an assert fails.
            try
            {
                Language.Culture = new CultureInfo("zh-CN");
                Assert.Equal("General", provider.Configure_CommonTitle);
                Assert.Equal(Language.Cancel, LangProvider.GetLang("Cancel"));
                // An unknown name yields null rather than an empty string.
                Assert.Null(LangProvider.GetLang("NoSuchText"));
            }
            finally
            {
                Language.Culture = culture;
            }
        }

        [Fact]
        public void OptionsShowTheirTexts()
        {
            Assert.False(string.IsNullOrEmpty(OutputFormat.PDF_Searchable.ValueString()));
            Assert.False(string.IsNullOrEmpty(NameFormat.Number.ValueString()));
            Assert.Equal(Language.WatermarkPosition_TopLeft, WatermarkPosition.WPTL.ValueString());
            Assert.Equal(Language.WatermarkPosition_Fill, WatermarkPosition.WPSH.ValueString());
            Assert.Equal(Language.WatermarkStyle_Horizontal, WatermarkStyle.WSHorzontal.ValueString());
            // LanguageDisplay returns the given fallback when the key has no text.
            Assert.Equal("fallback", "NoSuchText".LanguageDisplay("fallback"));
        }
    }
}
