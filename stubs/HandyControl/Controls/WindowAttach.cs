// Stand-in for the HandyControl control library: window options set on an element. IgnoreAltF4
// marks Alt+F4 handled as it reaches the element, so the window does not close on it.
using System.Windows;
using System.Windows.Input;

namespace HandyControl.Controls
{
    public static class WindowAttach
    {
        private static readonly DependencyProperty IgnoreAltF4Property = DependencyProperty.RegisterAttached(
            "IgnoreAltF4", typeof(bool), typeof(WindowAttach), new PropertyMetadata(false, OnIgnoreAltF4Changed));

        public static void SetIgnoreAltF4(DependencyObject element, bool value) => element.SetValue(IgnoreAltF4Property, value);

        private static void OnIgnoreAltF4Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                element.PreviewKeyDown -= SwallowAltF4;
                if ((bool)e.NewValue)
                {
                    element.PreviewKeyDown += SwallowAltF4;
                }
            }
        }

        private static void SwallowAltF4(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }
    }
}
