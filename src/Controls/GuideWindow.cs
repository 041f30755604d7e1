/*
 * Covers an owner window with a borderless, transparent window and draws guide hints over its
 * controls one at a time. The constructor gives this window the owner's size, position and state,
 * and passes this window's Close and ShowHint to a GuideControlBase as callbacks, together with
 * the guides list. After the template is applied, OnApplyTemplate hands over the border and canvas
 * parts and shows the hint at the current index. ShowHint adds a GuideHintControl whose next-hint
 * event is wired back to GuideControlBase.
 */
namespace BrileRa.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    [TemplatePart(Name = "PART_Border_Background", Type = typeof(Border))]
    [TemplatePart(Name = "PART_Canvas_Hint", Type = typeof(Canvas))]
    public class GuideWindow : Window
    {
        #region Constructors

        static GuideWindow()
        {
            // Makes WPF look up the default style keyed by this type, which is where the two named
            // template parts are expected to come from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GuideWindow), new FrameworkPropertyMetadata(typeof(GuideWindow)));
        }

        public GuideWindow(Window targetWindow, List<GuideInfo> guides)
        {
            this.guideControlBase = new GuideControlBase(this.Close, this.ShowHint, guides);
            this.WindowStyle = WindowStyle.None;
            this.AllowsTransparency = true;
            this.ShowInTaskbar = false;

            // ActualHeight and ActualWidth are the owner's laid-out size, so the owner should
            // already be rendered; before layout both are zero.
            this.Height = targetWindow.ActualHeight;
            this.Width = targetWindow.ActualWidth;
            this.WindowState = targetWindow.WindowState;
            this.Left = targetWindow.Left;
            this.Top = targetWindow.Top;
            this.Owner = targetWindow;
            this.Guides = guides;
        }

        #endregion

        #region Fields

        public List<GuideInfo> Guides;

        private readonly GuideControlBase guideControlBase;

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // 背景
            this.guideControlBase.BorderBackground = this.GetTemplateChild("PART_Border_Background") as Border;

            // 绘制提示的画布
            this.guideControlBase.CanvasHint = this.GetTemplateChild("PART_Canvas_Hint") as Canvas;

            // Returns early for an empty list or an index past the end, e.g. three guides and
            // index 3, so no hint is shown.
            if (this.Guides.Count <= this.guideControlBase.CurrentHintShowIndex)
            {
                return;
            }

            var currentGuideInfo = this.Guides[this.guideControlBase.CurrentHintShowIndex];
            if (currentGuideInfo.TargetControl == null)
            {
                return;
            }

            this.ShowHint(currentGuideInfo.TargetControl, currentGuideInfo);
        }

        private void ShowHint(FrameworkElement frameworkElement, GuideInfo guideInfo)
        {
            if (frameworkElement == null)
            {
                return;
            }

            // 获取相对于GuideWindow位置
            var position =
                frameworkElement.TransformToAncestor(Window.GetWindow(frameworkElement))
                                .Transform(new Point(0, 0));

            // 绘制提示背景
            var rectangleGeometry = new RectangleGeometry
            {
                Rect = new Rect(0, 0, this.Width, this.Height)
            };
            this.guideControlBase.CombineHint(rectangleGeometry, frameworkElement, position);

            // 绘制提示文本
            var guideHintControl = new GuideHintControl(this, position, frameworkElement, guideInfo, this.Close);
            // Removing before adding keeps the handler subscribed at most once; on a freshly
            // created control the removal has no effect.
            guideHintControl.NextHintEvent -= this.guideControlBase.ShowNextHint;
            guideHintControl.NextHintEvent += this.guideControlBase.ShowNextHint;
            // If the template has no canvas part, CanvasHint is null and the hint control is built
            // but never displayed.
            this.guideControlBase.CanvasHint?.Children.Add(guideHintControl);
        }

        #endregion
    }
}
