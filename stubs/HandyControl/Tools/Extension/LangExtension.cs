// Stand-in for the HandyControl control library: a markup extension for translated texts. It binds
// one way to the property named Key of Source (the object that serves the texts), so the text
// follows a change of language.
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace HandyControl.Tools.Extension
{
    public class LangExtension : MarkupExtension
    {
        public object Source { get; set; }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider) =>
            new Binding(Key) { Source = Source, Mode = BindingMode.OneWay }.ProvideValue(serviceProvider);
    }
}
