using System.Windows;
using System.Windows.Controls;
using BrileRa.ViewModel.Modular;

namespace BrileRa.Controls
{
    /// <summary>
    /// The OCR language list of a module view: it shows the module's chosen languages selected and
    /// hands its live selection to the module, which reads it when the list loses focus. The module
    /// takes no empty selection, so the list hands it on again once a pick is made.
    /// </summary>
    public class LanguageListBox : ListBox
    {
        public LanguageListBox()
        {
            SelectionMode = SelectionMode.Multiple;
            Loaded += (s, e) =>
            {
                if (!(DataContext is BaseModuleViewModel module) || module.SelectLanguageOptions == null)
                {
                    return;
                }

                foreach (var language in module.SelectLanguageOptions)
                {
                    SelectedItems.Add(language);
                }

                module.SelectLanguageOptions = SelectedItems;
            };
            SelectionChanged += (s, e) =>
            {
                if (DataContext is BaseModuleViewModel module)
                {
                    module.SelectLanguageOptions = SelectedItems;
                }
            };
        }
    }
}
