using System.Windows;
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
    }
}
