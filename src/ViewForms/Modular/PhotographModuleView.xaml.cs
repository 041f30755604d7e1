/*
 * Code-behind for a WPF view; the constructor only calls InitializeComponent to build its XAML
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrileRa.ViewForms.Modular;

/// <summary>
/// PhotographModuleView.xaml 的交互逻辑
/// </summary>
public partial class PhotographModuleView
{
    public PhotographModuleView()
    {
        InitializeComponent();
    }
}
