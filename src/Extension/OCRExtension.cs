/*
 * Turns a string key into localized text, falling back to a given default.
 */
using BrileRa.Properties.Languages;

namespace BrileRa.Extension
{
    public static class OCRExtension
    {
        public static string LanguageDisplay(this string value, string defContent)
        {
            //如果没有获取到,则返回默认的显示内容
            string languageContent = LangProvider.GetLang(value ?? "");
            if (languageContent == null || languageContent.Trim().Length == 0)
            {
                languageContent = defContent;
            }
            return languageContent;
        }
    }
}
