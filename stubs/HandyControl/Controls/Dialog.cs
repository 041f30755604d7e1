// Stand-in for the HandyControl control library: a dialog laid over a window. SetToken registers
// a window (or element) under a token; Show<T> puts a new T, centred on a dimmed background, in
// the adorner layer of that window's content until Close removes it. The look is in
// Themes/Generic.xaml.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace HandyControl.Controls
{
    public class Dialog : ContentControl
    {
        private static readonly Dictionary<string, WeakReference> Hosts = new Dictionary<string, WeakReference>();

        private AdornerLayer layer;
        private Adorner adorner;

        static Dialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Dialog), new FrameworkPropertyMetadata(typeof(Dialog)));
        }

        public static void SetToken(DependencyObject element, string token) => Hosts[token] = new WeakReference(element);

        /// <summary>The element registered under token, else the main window.</summary>
        internal static DependencyObject Host(string token) =>
            (token != null && Hosts.TryGetValue(token, out var host) ? host.Target as DependencyObject : null) ?? Application.Current?.MainWindow;

        public static Dialog Show<T>(string token) where T : new()
        {
            var dialog = new Dialog { Content = new T() };
            var host = Host(token);
            var element = (host as System.Windows.Window)?.Content as UIElement ?? host as UIElement;
            dialog.layer = element == null ? null : AdornerLayer.GetAdornerLayer(element);
            if (dialog.layer != null)
            {
                dialog.adorner = new DialogAdorner(element, dialog);
                dialog.layer.Add(dialog.adorner);
            }
            return dialog;
        }

        public void Close()
        {
            layer?.Remove(adorner);
            layer = null;
        }

        private class DialogAdorner : Adorner
        {
            private readonly Dialog dialog;

            public DialogAdorner(UIElement adornedElement, Dialog dialog) : base(adornedElement)
            {
                this.dialog = dialog;
                AddVisualChild(dialog);
            }

            protected override int VisualChildrenCount => 1;

            protected override Visual GetVisualChild(int index) => dialog;

            protected override Size MeasureOverride(Size constraint)
            {
                dialog.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                dialog.Arrange(new Rect(finalSize));
                return finalSize;
            }
        }
    }
}
