/*
 * Runs the WPF application lifecycle. Startup installs error logging and enforces a single
 * instance by restoring an already running window and quitting. It then loads settings, applies
 * language and skin, opens the camera connection and starts the remote services. ChangeSkin swaps
 * the skin and control-style dictionaries merged at positions 0 and 1 of the application
 * resources. Exit stops the services and the camera, saves settings, removes temp files and
 * restarts the program when the configuration asks for it.
 */
using GalaSoft.MvvmLight.Threading;
using HandyControl.Tools;
using BrileRa.Enums;
using BrileRa.ViewModel;
using OpenCvSharp;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Assembly = System.Reflection.Assembly;
using Environment = System.Environment;
using MessageBox = HandyControl.Controls.MessageBox;

namespace BrileRa
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Forwards to Config.Settings, so reading or replacing it here changes the object Config
        /// itself uses.
        /// </summary>
        public static ApplicationConfig Settings
        {
            get => Config.Settings;
            set => Config.Settings = value;
        }

        /// <summary>
        /// The folder of the executable, without a trailing separator.
        /// </summary>
        public static string StartupPath => System.Windows.Forms.Application.StartupPath;

        public App()
        {
            // The folder must exist before SetProfileRoot. Multicore JIT then records the methods
            // compiled during startup into Start.profile and, on later launches, compiles them
            // ahead on background threads.
            var profileLocation = AppDomain.CurrentDomain.BaseDirectory + @"profiles";
            if (!Directory.Exists(profileLocation))
            {
                Directory.CreateDirectory(profileLocation);
            }

            ProfileOptimization.SetProfileRoot(profileLocation);
            ProfileOptimization.StartProfile("Start.profile");
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Handlers are attached first so that failures in the rest of startup get logged. The
            // dispatcher and task handlers also mark the error handled, while the AppDomain
            // handler can only log.
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            AppDomain.CurrentDomain.UnhandledException += (s, ea) =>
                DorlanoScan.Core.DebugHelper.WriteException(ea.ExceptionObject.ToString(), "Golbal Domain Error");

            // Registered with handledEventsToo, so it runs for every ItemsControl. A
            // SelectionChanged that bubbles out of a nested selector of another type, such as a
            // ComboBox inside a ListBox, is marked handled, and so is one from a ComboBox whose
            // selection became null. Outer instance handlers then skip it.
            EventManager.RegisterClassHandler(typeof(ItemsControl), Selector.SelectionChangedEvent,
                new SelectionChangedEventHandler((sender, ea) =>
                {
                    if (ea.OriginalSource.GetType() != ea.Source.GetType())
                    {
                        ea.Handled = true;
                    }

                    if (sender is ComboBox && ((ComboBox)sender).SelectedItem == null)
                    {
                        ea.Handled = true;
                    }
                }), true);

            // A second launch restores the first other process with the same name and quits before
            // any settings, camera or services are touched.
            if (!Config.FirstInstance(e.Args))
            {
                var current = Process.GetCurrentProcess();
                foreach (var process in Process.GetProcessesByName(current.ProcessName))
                {
                    if (process.Id != current.Id)
                    {
                        Native.Methods.ShowWindow(process.MainWindowHandle, Native.Methods.SwRestore);
                        break;
                    }
                }

                Shutdown();
                return;
            }

            // Must run on the UI thread so MVVM Light can marshal later calls back to this
            // dispatcher.
            DispatcherHelper.Initialize();

            var splashScreen = new SplashScreen(@"Resources/flash.png");
            splashScreen.Show(true);

            base.OnStartup(e);
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            //初始化配置文件
            Config.DontCheck(false);
            Config.Check();

            // The sentinel is replaced by the OS UI culture in lower case, e.g. en-US becomes
            // en-us. A culture not in Languages falls back to zh-cn.
            if (Settings.Language == "InstalledUICulture")
            {
                Settings.Language = CultureInfo.InstalledUICulture.Name.ToLower();
                if (!Settings.Languages.Contains(Settings.Language))
                {
                    Settings.Language = "zh-cn";
                }
            }

            ConfigHelper.Instance.SetLang(Settings.Language);
            BrileRa.Properties.Languages.LangProvider.Culture = new CultureInfo(Settings.Language);

            // Skipped for the enum's zero value, which leaves the merged skin dictionaries as
            // loaded.
            if (Settings.Skin != default)
            {
                ChangeSkin(Settings.Skin);
            }

            ConfigHelper.Instance.SetWindowDefaultStyle(null);
            ConfigHelper.Instance.SetNavigationWindowDefaultStyle(null);

            //简化协商加密算法，避免自动更新无法使用
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            //打开相机连接
            ViewModelLocator.Instance.Camera.OpenConnect(true);

            // Remote capture: the Capture and Barcode services listen on port 8055.
            ServiceManager.Start();
        }

        #region Public Method
        internal void ChangeSkin(HandyControl.Data.SkinType type)
        {
            // Relies on the first merged dictionary holding the skin and the second holding the
            // control styles. The application's own Themes/Window skin is added after the library
            // one, so its keys take precedence.
            var skinDictionary = Resources.MergedDictionaries[0];
            skinDictionary.MergedDictionaries.Clear();
            skinDictionary.MergedDictionaries.Add(HandyControl.Tools.ResourceHelper.GetSkin(type));
            skinDictionary.MergedDictionaries.Add(HandyControl.Tools.ResourceHelper.GetSkin(typeof(App).Assembly, @"Themes/Window/", type));

            var styleDictionary = Resources.MergedDictionaries[1];
            styleDictionary.MergedDictionaries.Clear();
            // The Button and Label styles are reloaded so they resolve brushes from the new skin.
            // OnApplyTemplate then refreshes the main window if one exists.
            styleDictionary.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"pack://application:,,,/HandyControl;component/Themes/Controls.Button.xaml") });
            styleDictionary.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"pack://application:,,,/HandyControl;component/Themes/Controls.Label.xaml") });

            Current.MainWindow?.OnApplyTemplate();
        }
        #endregion
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            DorlanoScan.Core.DebugHelper.WriteException(e.Exception, "Dispatcher Error");
            // Marking the exception handled keeps the application running after an exception on
            // the UI thread.
            e.Handled = true;
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            DorlanoScan.Core.DebugHelper.WriteException(e.Exception, "UnobservedTask Error");
            e.SetObserved();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            ServiceManager.Stop();
            //关闭相机连接
            ViewModelLocator.Instance.Camera.CloseConnect();
            ViewModelLocator.Instance.Camera.CloseSubCamera();
            // Keeps the camera properties and the settings window's choices for the next start.
            SettingXmlAccesser.SaveSettings();
            //删除运行时临时文件
            Config.DeleteTemp();
            if (Config.NeedReboot)
            {
                // Windows 7 and older report version 6.1 or lower. There the restart launches the
                // executable named by replacing .dll in this assembly's path, e.g. BrileRa.dll
                // becomes BrileRa.Core.exe; newer systems use Application.Restart.
                if (Environment.OSVersion.Version.Major < 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor <= 1))
                {
                    Process.Start(Assembly.GetExecutingAssembly().Location.Replace(".dll", ".Core.exe"));
                }
                else
                {
                    System.Windows.Forms.Application.Restart();
                }
            }
        }
    }
}
