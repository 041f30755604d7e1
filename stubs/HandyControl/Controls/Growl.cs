// Stand-in for the HandyControl control library: short notices. Each is a small borderless window
// at the top right of the window registered under the token (see Dialog.SetToken; an unknown or
// empty token means the main window), or of the screen for WarningGlobal. Notices stack and close
// after five seconds or on a click. Callable from any thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace HandyControl.Controls
{
    public static class Growl
    {
        private static readonly List<System.Windows.Window> Open = new List<System.Windows.Window>();

        public static void Info(string message, string token = "") => Show(message, token, false);

        public static void Warning(string message, string token = "") => Show(message, token, true);

        public static void WarningGlobal(string message) => Show(message, null, true);

        private static void Show(string message, string token, bool warning)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                var owner = token != null && Dialog.Host(token) is DependencyObject host
                    && System.Windows.Window.GetWindow(host) is { IsVisible: true } window ? window : null;
                var area = owner == null || owner.WindowState == WindowState.Maximized
                    ? SystemParameters.WorkArea
                    : new Rect(owner.Left, owner.Top, owner.ActualWidth, owner.ActualHeight);
                var toast = new System.Windows.Window
                {
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    SizeToContent = SizeToContent.Height,
                    Width = 300,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Owner = owner,
                    Topmost = owner == null,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Left = area.Right - 310,
                    Top = area.Top + 10 + Open.Sum(w => w.ActualHeight + 10),
                    Background = warning ? Brushes.DarkOrange : Brushes.SteelBlue,
                    Foreground = Brushes.White,
                    Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12) }
                };
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
                timer.Tick += (s, e) => toast.Close();
                toast.MouseLeftButtonUp += (s, e) => toast.Close();
                toast.Closed += (s, e) =>
                {
                    timer.Stop();
                    Open.Remove(toast);
                };
                Open.Add(toast);
                toast.Show();
                timer.Start();
            }));
        }
    }
}
