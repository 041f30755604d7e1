/*
 * Hosts the title-bar buttons of the main window and the handlers behind their menus: online help,
 * language, skin, data export, settings, update check and the about dialog. The language and
 * configuration menus are opened from code just below their buttons, and the menu handlers close
 * their menu before acting. Language and skin choices are written to App.Settings and saved at
 * once. They are then applied through the culture provider and a messenger broadcast, or through
 * the App skin method. Exports write their file on a background task after a save dialog returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Globalization;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using DorlanoScan.Core;
using BrileRa.Properties.Languages;
using HandyControl.Data;
using HandyControl.Tools;
using BrileRa.Enums;
using BrileRa.ViewForms.SubForms;
using ConfigHelper = HandyControl.Tools.ConfigHelper;

namespace BrileRa.ViewForms
{
    /// <summary>
    /// NonClientAreaContent.xaml 
    /// </summary>
    public partial class NonClientAreaContent : Grid
    {
        public NonClientAreaContent()
        {
            InitializeComponent();

            MenuConfig.ContextMenu = null;
            // The help button is made visible only in Standard working mode; in other modes it
            // keeps the visibility set in XAML.
            if (LicenseManager.Indexer.WorkingMode == WorkingMode.Standard)
            {
                ButtonHelp.Visibility = Visibility.Visible;
            }
        }



        #region 在线帮助

        /// <summary>
        /// Opens the address held in the language resources and logs it.
        /// </summary>
        private void ButtonHelp_OnClick(object sender, RoutedEventArgs e)
        {
            var url = NsLang.WebsiteUrl;
            URLHelpers.OpenURL(url);
            DebugHelper.WriteLine("在线帮助 Url: " + url);
        }

        #endregion

        #region 语言切换菜单项

        private void ButtonLanguage_OnClick(object sender, RoutedEventArgs e)
        {
            MenuLanguage.PlacementTarget = ButtonLanguage;
            MenuLanguage.Placement = PlacementMode.Bottom;
            // Negative offsets pull the menu 8 units left and up from the bottom edge of the
            // button.
            MenuLanguage.HorizontalOffset = -8;
            MenuLanguage.VerticalOffset = -8;
            MenuLanguage.IsOpen = true;
        }
        /// <summary>
        /// 切换语言点击事件 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuLanguageOnClick(object sender, RoutedEventArgs e)
        {
            // Only menu items whose Tag is a string act; OriginalSource is used because the
            // handler can receive clicks bubbling up from the items.
            if (e.OriginalSource is MenuItem {Tag: string language})
            {
                MenuLanguage.IsOpen = false;
                // The check runs on the raw tag, before "system" is resolved, so choosing the
                // stored language only closes the menu.
                if (language.Equals(App.Settings.Language)) { return; }
                // 如果配置文件中定义为系统的时候 
                if (language == "system")
                {
                    //检索操作系统安装 UI 集
                    //如果显示语言不支持，则采用备用语言
                    language = CultureInfo.InstalledUICulture.Name.ToLower();
                    // For example an installed UI culture of en-US becomes en-us; if that code is
                    // not in the configured language list, zh-cn is used instead.
                    if (!App.Settings.Languages.Contains(language))
                    {
                        language = "zh-cn";
                    }
                }
                // 设置语言  
                ConfigHelper.Instance.SetLang(language);
                LangProvider.Culture = new CultureInfo(language);
                // 切换完毕后 
                App.Settings.Language = language;
                // The resolved code, not "system", is stored, and the settings are saved before
                // listeners are told the language changed.
                App.Settings.Save();
                // 切换语言完毕时 
                Messenger.Default.Send((object)null, MessageToken.SupportedLanguageChanged);
            }
        }
        #endregion
        #region 系统设置菜单项
        private void ButtonConfig_OnClick(object sender, RoutedEventArgs e)
        {
            MenuConfig.PlacementTarget = ButtonConfig;
            MenuConfig.Placement = PlacementMode.Bottom;
            MenuConfig.HorizontalOffset = -8;
            MenuConfig.VerticalOffset = -8;
            MenuConfig.IsOpen = true;
        }
        /// <summary>
        /// 切换皮肤点击事件 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuSkinOnClick(object sender, RoutedEventArgs e)
        {
            // Only items tagged with a SkinType act; choosing the skin already in settings just
            // closes the menu.
            if (e.OriginalSource is MenuItem { Tag: SkinType skinType  })
            {
                MenuConfig.IsOpen = false;
                if (skinType.Equals(App.Settings.Skin)) { return; }
                App.Settings.Skin = skinType;
                App.Settings.Save();
                var app = (App)Application.Current;
                app.ChangeSkin(skinType);
            }
        }
        /// <summary>
        /// 导出设置 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuExportsOnClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is MenuItem { Tag: string exportMode })
            {
                MenuConfig.IsOpen = false;
                // Tag "0" exports data to a .ns3d file and tag "1" exports a case to a .NsCase
                // file; any other tag only closes the menu. Default file names use the current
                // local time in yyyy-MM-dd-HH-mm-ss form.
                if (exportMode == "0")
                {
                    // 导出数据 
                    var sfd = new Microsoft.Win32.SaveFileDialog
                    {
                        DefaultExt = ".ns3d",
                        FileName = $"{DateTime.Now:yyyy-MM-dd-HH-mm-ss}.ns3d",
                        Filter = NsLang.MainWindow_ExportsLogs
                    };
                    if (sfd.ShowDialog() == true)
                    {
                        var exportLocation = sfd.FileName;
                        DebugHelper.WriteLine("导出数据/Case.ns3d:");
                        DebugHelper.WriteLine("  导出位置:" + exportLocation);
                        // The export runs on a thread-pool task that is not awaited, so this
                        // handler and the log line after it do not wait for the file to be
                        // written.
                        var exportThread = Task.Run(() =>
                        {
                            // Exports from the current record folder of the shared view model to
                            // the chosen path.
                            SettingXmlAccesser.Export(ViewModel.ViewModelLocator.Instance.Record.RecordParameter.CurrentFolderPath, exportLocation);
                        });

                        DebugHelper.WriteLine("  导出完成:" + exportLocation);
                    }
                }

                if (exportMode == "1")
                {
                    var sfd = new Microsoft.Win32.SaveFileDialog
                    {
                        DefaultExt = ".NsCase",
                        FileName = $"{DateTime.Now:yyyy-MM-dd-HH-mm-ss}.NsCase",
                        Filter = NsLang.MainWindow_ExportsCase
                    };
                    if (sfd.ShowDialog () == true)
                    {
                        var exportLocation = sfd.FileName;
                        DebugHelper.WriteLine("导出数据/Case:");
                        DebugHelper.WriteLine("  导出位置:" + exportLocation);
                        var exportThread = Task.Run(() =>
                        {
                            // Settings are saved inside the same task, so the save finishes before
                            // the case export starts.
                            App.Settings.Save();
                            SettingXmlAccesser.Export(exportLocation, true);
                        });

                        DebugHelper.WriteLine("  导出完成:" + exportLocation);
                    }
                }

            }
        }
        /// <summary>
        /// 配置菜单项目单击事件响应程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuSettingsOnClick(object sender, RoutedEventArgs e)
        {
            MenuConfig.IsOpen = false;
            System.Windows.Window window = new ConfigureWindow();
            // Giving the dialog the main window as owner keeps it in front of that window, and
            // ShowDialog blocks this handler until it closes.
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();

        }

        private void MenuDebugsOnClick(object sender, RoutedEventArgs e)
        {
            MenuConfig.IsOpen = false;
        }

        /// <summary>
        /// 检查更新 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuUpdateOnClick(object sender, RoutedEventArgs e)
        {
            // The update check runs only in Standard working mode; in other modes the click does
            // nothing.
            if (LicenseManager.Indexer.WorkingMode == WorkingMode.Standard)
            {
                FSLib.App.SimpleUpdater.Updater.Instance.BeginCheckUpdateInProcess();
            }
        }

        /// <summary>
        /// 关于菜单项目单击事件响应程序。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuAboutOnClick(object sender, RoutedEventArgs e)
        {
            MenuConfig.IsOpen = false;
            System.Windows.Window window = new AboutWindow();
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();
        }
        #endregion
    }
}
