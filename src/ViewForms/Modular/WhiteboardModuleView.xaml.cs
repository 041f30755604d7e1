/*
 * Code-behind for a WPF view that only loads its XAML layout.
 */
namespace BrileRa.ViewForms.Modular;

/// <summary>
/// WhiteboardModuleView.xaml 的交互逻辑
/// </summary>
public partial class WhiteboardModuleView
{
    public WhiteboardModuleView()
    {
        InitializeComponent();
    }
}
