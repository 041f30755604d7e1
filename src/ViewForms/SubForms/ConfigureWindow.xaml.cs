using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DorlanoScan.Core;
using BrileRa.ViewModel.SubForms;
using Window = HandyControl.Controls.Window;

namespace BrileRa.ViewForms.SubForms
{
    /// <summary>
    /// ConfigureWindow.xaml
    /// </summary>
    public partial class ConfigureWindow : Window
    {
        /// <summary>
        /// 配置窗口 
        /// </summary>
        public ConfigureWindow ()
        {
            // Settings dialog, shown modally with the main window as owner.
            InitializeComponent ();
        }

        /// <summary>
        /// A key press in the hotkey box becomes the capture hotkey, stored as a virtual-key code
        /// with its modifiers (the WPF and program modifier flags share their values).
        /// </summary>
        private void CaptureHotKey_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            ((ConfigureWindowViewModel)DataContext).CaptureHotKey.Change((System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(key), (Modifiers)e.KeyboardDevice.Modifiers);
            ((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }
    }
}
