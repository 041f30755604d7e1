// Stand-in for the HandyControl control library: a WPF window whose NonClientAreaContent is shown
// in a strip above the content. Its template is in Themes/Generic.xaml.
using System.Windows;

namespace HandyControl.Controls
{
    public class Window : System.Windows.Window
    {
        public static readonly DependencyProperty NonClientAreaContentProperty =
            DependencyProperty.Register(nameof(NonClientAreaContent), typeof(object), typeof(Window));

        static Window()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata(typeof(Window)));
        }

        public object NonClientAreaContent
        {
            get => GetValue(NonClientAreaContentProperty);
            set => SetValue(NonClientAreaContentProperty, value);
        }
    }
}
