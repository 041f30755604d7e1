/*
 * Code-behind for a WPF view; its constructor just loads the XAML-defined layout.
 */
namespace BrileRa.ViewForms.Modular;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// BookModuleView.xaml 的交互逻辑
/// </summary>
public partial class BookModuleView
{
    public BookModuleView()
    {
        InitializeComponent();
    }
}
