/*
 * Dialog that closes itself on a true bool message under MessageToken.CloseWatermark and removes
 * its messenger registrations once unloaded.
 */
namespace BrileRa.ViewForms.SubForms;

using GalaSoft.MvvmLight.Messaging;
using HandyControl.Controls;
using System.Windows.Controls;

/// <summary>
/// WatermarkSettingsDialog.xaml 的交互逻辑
/// </summary>
public partial class WatermarkSettingsDialog : Window
{
    public WatermarkSettingsDialog()
    {
        InitializeComponent();

        Messenger.Default.Register<bool>(this, MessageToken.CloseWatermark, OnCloseWatermark);
        Unloaded += (_, _) => {
            Messenger.Default.Unregister(this);
        };
    }


    private void OnCloseWatermark(bool close)
    {
        // A false message leaves the dialog open.
        if (close)
        {
            Close();
        }
    }
}
