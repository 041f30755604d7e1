using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrileRa.Controls
{
    /// <summary>
    /// The preview surface of the main and full-screen windows: a scroll viewer that zooms its
    /// content (a centred panel holding the picture, so the picture keeps its own rotation). It
    /// starts fitted; each change of ScaleFlag once loaded is one press, scaling by a fixed step
    /// in the direction of its sign, and each change of OriginalFlag switches between 1:1 and fit.
    /// The scale is written back to CurrentScale and, as a percentage, to ScaleText.
    /// </summary>
    public class DisplayHandle : ScrollViewer
    {
        private const double ScaleStep = 1.25;
        private double scale = 1;
        private bool fit = true;

        public int ScaleFlag
        {
            get => (int)this.GetValue(ScaleFlagProperty);
            set => this.SetValue(ScaleFlagProperty, value);
        }

        public bool OriginalFlag
        {
            get => (bool)this.GetValue(OriginalFlagProperty);
            set => this.SetValue(OriginalFlagProperty, value);
        }

        public double CurrentScale
        {
            get => (double)this.GetValue(CurrentScaleProperty);
            set => this.SetValue(CurrentScaleProperty, value);
        }

        public string ScaleText
        {
            get => (string)this.GetValue(ScaleTextProperty);
            set => this.SetValue(ScaleTextProperty, value);
        }

        public static readonly DependencyProperty ScaleFlagProperty = DependencyProperty.Register(
            nameof(ScaleFlag), typeof(int), typeof(DisplayHandle), new PropertyMetadata(0, (d, e) => ((DisplayHandle)d).Zoom((int)e.NewValue)));

        public static readonly DependencyProperty OriginalFlagProperty = DependencyProperty.Register(
            nameof(OriginalFlag), typeof(bool), typeof(DisplayHandle), new PropertyMetadata(false, (d, e) => ((DisplayHandle)d).SwitchOriginal()));

        public static readonly DependencyProperty CurrentScaleProperty = DependencyProperty.Register(
            nameof(CurrentScale), typeof(double), typeof(DisplayHandle), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ScaleTextProperty = DependencyProperty.Register(
            nameof(ScaleText), typeof(string), typeof(DisplayHandle), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public DisplayHandle()
        {
            this.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.SizeChanged += (s, e) => this.Refit();
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // The content's own size (before the zoom) changes with the resolution and a turn.
            if (newContent is FrameworkElement element)
                element.SizeChanged += (s, e) => this.Refit();
        }

        // Flags passed on by the bindings before the view is loaded are old values, not presses.
        private void Zoom(int flag)
        {
            if (this.IsLoaded && flag != 0)
            {
                this.fit = false;
                this.Apply(flag > 0 ? this.scale * ScaleStep : this.scale / ScaleStep);
            }
        }

        private void SwitchOriginal()
        {
            if (!this.IsLoaded)
                return;
            this.fit = !this.fit;
            if (this.fit)
                this.Refit();
            else
                this.Apply(1);
        }

        private void Refit()
        {
            if (this.fit && this.Content is FrameworkElement element && element.ActualWidth > 0 && element.ActualHeight > 0)
                this.Apply(Math.Min(this.ActualWidth / element.ActualWidth, this.ActualHeight / element.ActualHeight));
        }

        private void Apply(double value)
        {
            this.scale = value;
            ((FrameworkElement)this.Content).LayoutTransform = new ScaleTransform(value, value);
            this.SetCurrentValue(CurrentScaleProperty, value);
            this.SetCurrentValue(ScaleTextProperty, Math.Round(value * 100) + "%");
        }
    }
}
