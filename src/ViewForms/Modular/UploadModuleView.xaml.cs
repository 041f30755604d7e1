namespace BrileRa.ViewForms.Modular;

/// <summary>
/// UploadModuleView.xaml 的交互逻辑
/// </summary>
public partial class UploadModuleView
{
    public UploadModuleView()
    {
        // Loads the paired XAML; named elements exist only after this call.
        InitializeComponent();
    }
}
