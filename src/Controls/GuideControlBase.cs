namespace BrileRa.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Steps a guide window through its hints: the background is dimmed everywhere but over the
    /// current hint's target, and each Next moves on until the last hint closes the window.
    /// </summary>
    public class GuideControlBase
    {
        private readonly Action close;

        private readonly Action<FrameworkElement, GuideInfo> showHint;

        private readonly List<GuideInfo> guides;

        public GuideControlBase(Action close, Action<FrameworkElement, GuideInfo> showHint, List<GuideInfo> guides)
        {
            this.close = close;
            this.showHint = showHint;
            this.guides = guides;
        }

        public Border BorderBackground { get; set; }

        public Canvas CanvasHint { get; set; }

        public int CurrentHintShowIndex { get; private set; }

        /// <summary>
        /// Cuts the target's rectangle, at its position in the window, out of the dimmed background.
        /// </summary>
        public void CombineHint(RectangleGeometry background, FrameworkElement target, Point position)
        {
            if (this.BorderBackground == null)
            {
                return;
            }

            var hole = new RectangleGeometry(new Rect(position, new Size(target.ActualWidth, target.ActualHeight)));
            this.BorderBackground.Clip = new CombinedGeometry(GeometryCombineMode.Exclude, background, hole);
        }

        /// <summary>
        /// Removes the current hint and shows the next one that has a target; after the last the
        /// window closes.
        /// </summary>
        public void ShowNextHint(object sender, EventArgs e)
        {
            this.CanvasHint?.Children.Clear();
            while (++this.CurrentHintShowIndex < this.guides.Count)
            {
                var guide = this.guides[this.CurrentHintShowIndex];
                if (guide?.TargetControl != null)
                {
                    this.showHint(guide.TargetControl, guide);
                    return;
                }
            }

            this.close();
        }
    }
}
