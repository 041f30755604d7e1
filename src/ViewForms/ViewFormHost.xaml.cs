/*
 * Hosts the camera display and answers two messenger requests with the display's on-screen bounds:
 * one saves a screenshot of that area to the path it is given, the other stores the area as the
 * recorder's region. Its buttons open a colour picker, whose confirmed brush is broadcast as a
 * drawing-parameter change, or open popups for line thickness and capture settings.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using HandyControl.Controls;
using HandyControl.Tools;
using DorlanoScan.Core;
using BrileRa.Models;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Window = System.Windows.Window;

namespace BrileRa.ViewForms
{
    public partial class DisplayView : UserControl
    {
        public DisplayView()
        {
            InitializeComponent();
            // Invoke runs synchronously on the UI thread, so layout and screen positions are read
            // there, and the sender waits until the file has been saved.
            Messenger.Default.Register<string>(this, MessageToken.WhiteboardCapture, path =>
            {
                DispatcherHelper.UIDispatcher.Invoke(() =>
                {
                    var topLeft= CameraDisplay.PointToScreen(new System.Windows.Point(0, 0));
                    var bottomRight = CameraDisplay.PointToScreen(new System.Windows.Point(CameraDisplay.ActualWidth, CameraDisplay.ActualHeight));
                    // PointToScreen gives device pixels, so for corners (100,50) and (740,530) the
                    // rectangle becomes 100,50 with size 640x480; the int casts drop any
                    // fractional part.
                    System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle((int)topLeft.X, (int)topLeft.Y, (int)(bottomRight.X - topLeft.X), (int)(bottomRight.Y - topLeft.Y));
                    Screenshot screenshot = new DorlanoScan.Core.Screenshot();
                    var captured= screenshot.CaptureRectangle(rectangle);
                    captured.Save(path);
                });
            });
            // Unlike the capture handler, this one reads the bounds on whatever thread sends the
            // message.
            Messenger.Default.Register<object>(this, MessageToken.WhiteboardRectangle, a =>
            {
                var topLeft = CameraDisplay.PointToScreen(new System.Windows.Point(0, 0));
                var bottomRight = CameraDisplay.PointToScreen(new System.Windows.Point(CameraDisplay.ActualWidth, CameraDisplay.ActualHeight));
                RecordManager.RegionRectangle= new System.Drawing.Rectangle((int)topLeft.X, (int)topLeft.Y, (int)(bottomRight.X - topLeft.X), (int)(bottomRight.Y - topLeft.Y));
            });
        }

        private void ButtonDrawColor_OnClick(object sender, RoutedEventArgs e)
        {
            var colorPicker = SingleOpenHelper.CreateControl<ColorPicker>();
            var win = new PopupWindow
            {
                PopupElement = colorPicker
            };
            // Confirming sends the chosen brush to drawing listeners and then closes the popup.
            colorPicker.Confirmed += (sender1, e1) =>
            {
                Messenger.Default.Send<DrawingBrushChangedEventArg>(new DrawingBrushChangedEventArg(){DrawingBrush = colorPicker.SelectedBrush},MessageToken.DrawingParameterChanged);
                win.Close();
            };
            // Cancelling closes the popup and sends nothing.
            colorPicker.Canceled += (c, d) => win.Close();
            win.Show(ButtonDrawColor, false);
        }

        private void ButtonDrawThickness_Click(object sender, RoutedEventArgs e)
        {
            // The popup stays open until it is closed elsewhere.
            PopupThickness.IsOpen = true;
        }

        private void ButtonCapSetting_Click(object sender, RoutedEventArgs e)
        {
            PopupCapSetting.IsOpen = true;
        }
    }
}
