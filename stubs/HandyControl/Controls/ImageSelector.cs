// Stand-in for the HandyControl control library: a button that lets the user pick an image file.
// After a file is chosen it shows the image, holds its file Uri and raises ImageSelected.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using HandyControl.Tools;
using Microsoft.Win32;

namespace HandyControl.Controls
{
    public class ImageSelector : Button
    {
        public static readonly RoutedEvent ImageSelectedEvent =
            EventManager.RegisterRoutedEvent(nameof(ImageSelected), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImageSelector));

        public ImageSelector()
        {
            Content = ConfigHelper.Instance.Text("Select image", "选择图片");
        }

        public event RoutedEventHandler ImageSelected
        {
            add => AddHandler(ImageSelectedEvent, value);
            remove => RemoveHandler(ImageSelectedEvent, value);
        }

        public Uri Uri { get; private set; }

        protected override void OnClick()
        {
            base.OnClick();
            var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff" };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            Uri = new Uri(dialog.FileName);
            Content = new Image { Source = new BitmapImage(Uri), Stretch = Stretch.Uniform };
            RaiseEvent(new RoutedEventArgs(ImageSelectedEvent, this));
        }
    }
}
