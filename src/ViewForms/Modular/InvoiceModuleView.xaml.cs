/*
 * Code-behind for a WPF view; constructing it loads the markup from its XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrileRa.ViewForms.Modular;

/// <summary>
/// InvoiceModuleView.xaml 的交互逻辑
/// </summary>
public partial class InvoiceModuleView
{
    public InvoiceModuleView()
    {
        InitializeComponent();
    }
}
