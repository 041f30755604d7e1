/*
 * Code-behind for a WPF view whose constructor only builds the content declared in XAML.
 */
namespace BrileRa.ViewForms.Modular;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// DocumentModuleView.xaml 的交互逻辑
/// </summary>
public partial class DocumentModuleView
{
    public DocumentModuleView()
    {
        InitializeComponent();
    }
}
