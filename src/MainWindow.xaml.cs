/*
 * Hosts the main application window. When its content is first rendered, it binds the main view
 * model, installs the content view, maximizes, and publishes itself through the static Instance
 * property. If the parameter-modified flag is set, it warns the user, resets the settings to
 * defaults, saves them and shuts down. In standard working mode it also sets up an updater on a
 * background thread and starts a check only when auto-update is on. Before the window source is
 * initialized, software-only rendering is forced when GPU rendering is disabled.
 */
namespace BrileRa
{
	using System;
	using System.Threading.Tasks;
	using System.Timers;
	using System.Windows;
	using System.Windows.Interop;
	using System.Windows.Media;
	using FSLib.App.SimpleUpdater;
	using HandyControl.Controls;
	using HandyControl.Data;
	using HandyControl.Tools;
	using DorlanoScan.Core;
	using BrileRa.Consts;
	using BrileRa.Enums;
	using BrileRa.Properties.Languages;
	using BrileRa.ViewForms;
	using BrileRa.ViewModel;
	using BrileRa.ViewModel.Modular;
	using DialogHelper = HandyControl.Controls.Dialog;
	using MessageBoxButton = System.Windows.MessageBoxButton;
	using MessageBoxResult = System.Windows.MessageBoxResult;
	using WindowState = System.Windows.WindowState;

	/// <summary>
	/// MainWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MainWindow : HandyControl.Controls.Window
	{
		/// <summary>
		/// Backing field for Instance; it stays null until OnContentRendered stores this window, so
		/// any reader before the first render sees null.
		/// </summary>
		private static System.Windows.Window instance;

		public MainWindow()
		{
			InitializeComponent();
		}

		private MainWindowLoading CreateLoadingView()
		{
			return new MainWindowLoading();
		}

		private MainWindowContent CreateContentView()
		{
			return new MainWindowContent();
		}

		public static System.Windows.Window Instance
		{
			get { return MainWindow.instance; }
			set { MainWindow.instance = value; }
		}

		protected override void OnContentRendered(EventArgs e)
		{
			base.OnContentRendered(e);

			Title = KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-842152842 ^ -842153690);
			// Bindings in the window resolve against the shared main view model taken from the
			// locator.
			DataContext = ViewModelLocator.Instance.Main;
			NonClientAreaContent = new NonClientAreaContent();

			ControlMain.Content = CreateContentView();
			// Registers this window under the MainWindow token, so dialogs shown with that token
			// attach to it.
			DialogHelper.SetToken(this, MessageToken.MainWindow);
			// Alt+F4 is ignored on this window, so closing must go through other paths.
			WindowAttach.SetIgnoreAltF4(this, true);

			// Instance is assigned only after the content and the dialog token are in place.
			Instance = this;
			WindowState = WindowState.Maximized;
			// The flag is cleared before the prompt. On OK, the exception flag is set, a fresh
			// ApplicationConfig replaces the settings and is saved, and the application shuts
			// down.
			if (Constants.GetIsParameterModified())
			{
				Constants.SetIsParameterModified(false);
				if (System.Windows.MessageBox.Show(LangProvider.Instance.ParameterException, LangProvider.Instance.Warning, MessageBoxButton.OK) == MessageBoxResult.OK)
				{
					Constants.SetIsParameterException(true);
					App.Settings = new ApplicationConfig();
					App.Settings.Save();
					System.Windows.Application.Current.Shutdown();
				}
			}

			// 远程更新 initialize updater
			Task.Run(() =>
			{
				// This runs on a thread-pool thread, so updater setup does not block rendering.
				// Other working modes skip the updater entirely.
				if (Constants.GetWorkingMode() == WorkingMode.Standard)
				{
					var updateAddress = KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(unchecked(-(383534507)) ^ -383574657);
					Updater updater = Updater.CreateUpdaterInstance(updateAddress, KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(unchecked(-(-722231652)) ^ 722257434));
					// The Error handler logs the message of the context exception. The remaining
					// handlers only write a log line, except NoUpdatesFound, which also shows an
					// info growl.
					updater.Error += delegate(object o, EventArgs args) { DebugHelper.WriteLine(updater.Context.Exception.Message);};
					updater.MinmumVersionRequired += delegate(object o, EventArgs eventArgs)
					{
						DebugHelper.WriteLine(updater.Context.Exception?.Message);
					};
					updater.NoUpdatesFound += delegate(object o, EventArgs eventArgs)
					{
						DebugHelper.WriteLine(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(1000781709 ^ 1000738839 ));
						Growl.Info(LangProvider.Instance.NoUpdatesFound, "");
					};
					updater.UpdatesFound += delegate(object o, EventArgs eventArgs)
					{
						DebugHelper.WriteLine(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-405800866 ^ -405839904));
					};
					updater.InstallUpdates += delegate(object o, EventArgs eventArgs)
					{
						DebugHelper.WriteLine(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-1947108095 ^ -1947084067));
					};
					updater.UpdateFinished += delegate(object o, EventArgs eventArgs)
					{
						DebugHelper.WriteLine(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(629283970 << 6 ^ 1619495044));
					};

					// Handlers are attached before the check starts so that no event is missed.
					// With AutoUpdate off, the updater is created but never started.
					if (App.Settings.AutoUpdate)
					{
						updater.BeginCheckUpdateInProcess();
					}
				}
			});
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			// Software rendering is set both process-wide and on this window's composition target.
			// The cast yields null when the source is not an HwndSource, and then only the
			// process-wide setting applies.
			if (!App.Settings.UseGPURendering)
			{
				RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
				var hwndTarget = (PresentationSource.FromVisual(this) as HwndSource);
				if (hwndTarget != null)
				{
					hwndTarget.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
				}
			}
			base.OnSourceInitialized(e);
		}
	}
}
