// Stand-in for the HandyControl control library: a borderless window that shows PopupElement just
// below an anchor element, owned by the anchor's window; Close (the Window's own) removes it.
using System.Windows;

namespace HandyControl.Controls
{
    public class PopupWindow : System.Windows.Window
    {
        public PopupWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.Manual;
        }

        public FrameworkElement PopupElement { get; set; }

        /// <summary>Shows PopupElement below anchor; with isDialog the call waits until the window is closed.</summary>
        public void Show(FrameworkElement anchor, bool isDialog)
        {
            Content = PopupElement;
            Owner = GetWindow(anchor);
            var corner = anchor.PointToScreen(new Point(0, anchor.ActualHeight));
            var source = PresentationSource.FromVisual(anchor);
            if (source?.CompositionTarget != null)
            {
                corner = source.CompositionTarget.TransformFromDevice.Transform(corner);
            }
            Left = corner.X;
            Top = corner.Y;
            if (isDialog)
            {
                ShowDialog();
            }
            else
            {
                Show();
            }
        }
    }
}
