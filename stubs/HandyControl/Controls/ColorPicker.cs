// Stand-in for the HandyControl control library: a colour picker. A click on a swatch of its
// palette makes that colour the SelectedBrush (shown in the strip below); OK raises Confirmed with
// the colour, Cancel raises Canceled.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using HandyControl.Data;
using HandyControl.Tools;

namespace HandyControl.Controls
{
    public class ColorPicker : ContentControl
    {
        /// <summary>
        /// Only these twelve colours can be picked here; HandyControl's picker also offers a free
        /// colour area.
        /// </summary>
        private static readonly Color[] Palette =
        {
            Colors.Black, Colors.White, Colors.Gray, Colors.Brown, Colors.Red, Colors.Orange,
            Colors.Yellow, Colors.Green, Colors.Cyan, Colors.Blue, Colors.Purple, Colors.Magenta
        };

        public ColorPicker()
        {
            var swatches = new WrapPanel { Width = 168 };
            var preview = new Border { Height = 24, Margin = new Thickness(2) };
            foreach (var color in Palette)
            {
                var swatch = new Button { Width = 24, Height = 24, Margin = new Thickness(2), Background = new SolidColorBrush(color) };
                swatch.Click += (s, e) => preview.Background = SelectedBrush = new SolidColorBrush(color);
                swatches.Children.Add(swatch);
            }
            preview.Background = SelectedBrush = new SolidColorBrush(Palette[4]);

            var ok = new Button { Content = ConfigHelper.Instance.Text("OK", "确定"), MinWidth = 60, Margin = new Thickness(2) };
            ok.Click += (s, e) => Confirmed?.Invoke(this, new FunctionEventArgs<Color>(SelectedBrush.Color));
            var cancel = new Button { Content = ConfigHelper.Instance.Text("Cancel", "取消"), MinWidth = 60, Margin = new Thickness(2) };
            cancel.Click += (s, e) => Canceled?.Invoke(this, EventArgs.Empty);

            Content = new StackPanel
            {
                Margin = new Thickness(4),
                Children = { swatches, preview, new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } } }
            };
        }

        public event EventHandler<FunctionEventArgs<Color>> Confirmed;

        public event EventHandler Canceled;

        /// <summary>
        /// Only a swatch click sets this here; in HandyControl it is a settable dependency
        /// property.
        /// </summary>
        public SolidColorBrush SelectedBrush { get; private set; }
    }
}
