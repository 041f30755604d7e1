/*
 * Looks up localized text for enum values and lets XAML bind to the same language provider.
 */
using BrileRa.Properties.Languages;
using System;

namespace BrileRa.Extension
{
    //枚举值扩展
    public static class EnumExtension
    {
        public static string ValueString(this Enum value)       //扩展枚举值
        {
            // The key is the enum type name, an underscore and the value name, e.g.
            // OutputFormat_PDF_Text.
            return LangProvider.GetLang(string.Format("{0}_{1}", value.GetType().Name, value));      //获取枚举语言信息
        }
    }

    //语言类型对应的WPF扩展
    public class LangExtension : HandyControl.Tools.Extension.LangExtension   
    {
        //构造方法
        public LangExtension()                                                //多语言类   语言扩展
        {
            // Points markup lookups at the application's own provider instance.
            Source = LangProvider.Instance;
        }
    }
}
