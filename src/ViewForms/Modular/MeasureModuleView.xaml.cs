/*
 * Code-behind for a WPF view with no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrileRa.ViewForms.Modular;

/// <summary>
/// MeasureModuleView.xaml 的交互逻辑
/// </summary>
public partial class MeasureModuleView
{
    public MeasureModuleView()
    {
        InitializeComponent();
    }
}
