// Stand-in for the HandyControl control library: message boxes, handed on to WPF's own
// System.Windows.MessageBox.
using System.Windows;

namespace HandyControl.Controls
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => System.Windows.MessageBox.Show(messageBoxText);

        public static MessageBoxResult Ask(string messageBoxText, string caption = null) =>
            System.Windows.MessageBox.Show(messageBoxText, caption ?? string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question);

        public static MessageBoxResult Info(string messageBoxText, string caption) =>
            System.Windows.MessageBox.Show(messageBoxText, caption ?? string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
    }
}
