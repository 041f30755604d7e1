namespace BrileRa.ViewForms.Modular;

/// <summary>
/// BarcodeModuleView.xaml 的交互逻辑
/// </summary>
public partial class BarcodeModuleView
{
    public BarcodeModuleView()
    {
        // Loads the paired XAML; named elements exist only after this call.
        InitializeComponent();
    }
}
