/*
 * Full-screen window code-behind that turns toolbar input into drawing-parameter messages. Brush
 * thickness, font size and brush colour are each sent with the DrawingParameterChanged token to
 * any registered receiver. Thickness and capture settings open popups defined in XAML, while
 * colour is chosen in a popup window. When settings disable GPU rendering, the window's render
 * target is switched to software once its window handle exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using HandyControl.Controls;
using HandyControl.Data;
using HandyControl.Tools;
using DorlanoScan.Core;
using DorlanoScan.Kernel;
using BrileRa.Controls;
using BrileRa.Models;
using BrileRa.Properties.Languages;
using Application = System.Windows.Application;
using MessageBox = HandyControl.Controls.MessageBox;
using Point = System.Windows.Point;
using Window = HandyControl.Controls.Window;

namespace BrileRa.ViewForms.SubForms
{  
    /// <summary>
    /// FullScreenWindow.xaml
    /// </summary>
    public partial class FullScreenWindow : Window
    {
        public FullScreenWindow ()
        {
            InitializeComponent ();
 
        }


        private void ButtonThickness_OnClick(object sender, RoutedEventArgs e)
        {
            PopupThickness.IsOpen = true;
        }

        // Sent to both preview view models, as the colour is; the value a binding passes in while
        // the popup is closed is not sent.
        private void SliderThickness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (PopupThickness.IsOpen)
                Messenger.Default.Send(new DrawingBrushSizeChangedEventArg { DrawingBrushSize = e.NewValue }, MessageToken.DrawingParameterChanged);
        }

        private void SliderFontSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (PopupThickness.IsOpen)
                Messenger.Default.Send(new DrawingFontSizeChangedEventArg { DrawingFontSize = e.NewValue }, MessageToken.DrawingParameterChanged);
        }

        private void ButtonDrawColor_OnClick(object sender, RoutedEventArgs e)
        {
            // A new picker and popup are made on each click; the local handlers below capture
            // both, so confirming sends the picker's brush and then closes this popup.
            var picker = HandyControl.Tools.SingleOpenHelper.CreateControl<ColorPicker> ();
            var downViewer = new PopupWindow
            {
                PopupElement = picker,
            };

            void OnColorConfirmed(object sender1, FunctionEventArgs<Color> e1)
            {
                Messenger.Default.Send(new DrawingBrushChangedEventArg ()
                {
                    DrawingBrush = picker.SelectedBrush
                },MessageToken.DrawingParameterChanged);
                downViewer.Close();
            }

            void Picker_OnCanceled(object o, EventArgs eventArgs)
            {
                downViewer.Close();
            }

            picker.Confirmed += OnColorConfirmed;
            picker.Canceled += Picker_OnCanceled;
            // The popup is anchored to the colour button; cancelling closes it without sending
            // anything.
            downViewer.Show(ButtonDrawColor, false);
        }

        #region GPU渲染策略控制

        protected override void OnSourceInitialized(EventArgs e)
        {
            // OnSourceInitialized is the first point where the HwndSource exists, so the render
            // mode is set before the window is first shown; with GPU rendering enabled nothing
            // changes.
            if (!App.Settings.UseGPURendering)
            {
                var source = PresentationSource.FromVisual(this) as HwndSource;
                // Without an HwndSource the default rendering is left in place.
                if (source != null)
                {
                    source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
                }
            }

            base.OnSourceInitialized(e);
        }

        #endregion

        private void ButtonCapSetting_OnClick(object sender, RoutedEventArgs e)
        {
            PopupCapSetting.IsOpen = true;
        }
    }
}
