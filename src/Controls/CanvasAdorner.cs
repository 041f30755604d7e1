/*
 * Adorns an element on a Canvas with eight round handles, on its edges and corners, that resize it
 * when dragged. The constructor builds the handles, places them in one Grid that is the adorner's
 * only visual child, and hooks each handle's DragDelta to item_DragDelta. ArrangeOverride sizes
 * that Grid slightly larger than the element, so each handle's alignment centres it on an edge or
 * corner. item_DragDelta reads the dragged handle's alignment to decide which edges move, then
 * writes Canvas.Left/Top, Width and Height on the element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;

namespace BrileRa.Controls {
    public class CanvasAdorner : Adorner {
        /// <summary>
        /// A handle's alignment does two jobs: it places the handle in the Grid and tells
        /// item_DragDelta which sides it moves. The cursor only shows the direction.
        /// </summary>
        Thumb leftThumb;
        Thumb topThumb;
        Thumb rightThumb;
        Thumb bottomThumb;
        Thumb topLeftThumb;
        Thumb topRightThumb;
        Thumb bottomRightThumb;
        Thumb bottomLeftThumb;
        Grid thumbPart;
        UIElement adornedElement;
        public CanvasAdorner(UIElement adornedElement) : base(adornedElement) {
            // Kept for item_DragDelta, which treats it as a FrameworkElement positioned by
            // Canvas.Left/Top.
            this.adornedElement = adornedElement;
            leftThumb = new Thumb();
            leftThumb.HorizontalAlignment = HorizontalAlignment.Left;
            leftThumb.VerticalAlignment = VerticalAlignment.Center;
            leftThumb.Cursor = Cursors.SizeWE;

            topThumb = new Thumb();
            topThumb.HorizontalAlignment = HorizontalAlignment.Center;
            topThumb.VerticalAlignment = VerticalAlignment.Top;
            topThumb.Cursor = Cursors.SizeNS;

            rightThumb = new Thumb();
            rightThumb.HorizontalAlignment = HorizontalAlignment.Right;
            rightThumb.VerticalAlignment = VerticalAlignment.Center;
            rightThumb.Cursor = Cursors.SizeWE;

            bottomThumb = new Thumb();
            bottomThumb.HorizontalAlignment = HorizontalAlignment.Center;
            bottomThumb.VerticalAlignment = VerticalAlignment.Bottom;
            bottomThumb.Cursor = Cursors.SizeNS;

            topLeftThumb = new Thumb();
            topLeftThumb.HorizontalAlignment = HorizontalAlignment.Left;
            topLeftThumb.VerticalAlignment = VerticalAlignment.Top;
            topLeftThumb.Cursor = Cursors.SizeNWSE;

            topRightThumb = new Thumb();
            topRightThumb.HorizontalAlignment = HorizontalAlignment.Right;
            topRightThumb.VerticalAlignment = VerticalAlignment.Top;
            topRightThumb.Cursor = Cursors.SizeNESW;

            bottomRightThumb = new Thumb();
            bottomRightThumb.HorizontalAlignment = HorizontalAlignment.Right;
            bottomRightThumb.VerticalAlignment = VerticalAlignment.Bottom;
            bottomRightThumb.Cursor = Cursors.SizeNWSE;

            bottomLeftThumb = new Thumb();
            bottomLeftThumb.HorizontalAlignment = HorizontalAlignment.Left;
            bottomLeftThumb.VerticalAlignment = VerticalAlignment.Bottom;
            bottomLeftThumb.Cursor = Cursors.SizeNESW;

            thumbPart = new Grid();
            thumbPart.Children.Add(leftThumb);
            thumbPart.Children.Add(topThumb);
            thumbPart.Children.Add(rightThumb);
            thumbPart.Children.Add(bottomThumb);
            thumbPart.Children.Add(topLeftThumb);
            thumbPart.Children.Add(topRightThumb);
            thumbPart.Children.Add(bottomRightThumb);
            thumbPart.Children.Add(bottomLeftThumb);
            // Registers the Grid as this adorner's visual child. GetVisualChild and
            // VisualChildrenCount report it so that it is rendered.
            AddVisualChild(thumbPart);

            // Every handle is 16 by 16, and its template draws an ellipse with a white fill.
            foreach (Thumb item in thumbPart.Children) {
                item.Width = 16;
                item.Height = 16;
                item.Background = Brushes.Green;
                item.Template = new ControlTemplate(typeof(Thumb)) {
                    VisualTree = GetEllipseFactory(new SolidColorBrush(Colors.White))
                };
                item.DragDelta += new DragDeltaEventHandler(item_DragDelta);
            }
        }

        protected override Visual GetVisualChild(int index) {
            // Returns the Grid for any index. VisualChildrenCount is 1, so only index 0 is
            // requested.
            return thumbPart;
        }

        //渲染子元素，子元素围绕在所装饰的UI元素周围  
        protected override Size ArrangeOverride(Size finalSize) {
            // Shifts the Grid up and left by half a handle and enlarges it by one handle, so
            // edge-aligned handles are centred on the element's border. For example, a 200x100
            // element gives a 216x116 Grid at (-8, -8), which puts the top-left handle over -8..8
            // on both axes.
            thumbPart.Arrange(new Rect(
                new Point(-leftThumb.Width / 2, -leftThumb.Height / 2),
                new Size(finalSize.Width + leftThumb.Width, finalSize.Height + leftThumb.Height)));

            return finalSize;
        }
        protected override int VisualChildrenCount {
            get {
                return 1;
            }
        }

        /// <summary>
        /// A left-aligned handle moves the left edge: left grows by HorizontalChange and the width
        /// shrinks by the same amount, so the right edge stays put. For example, left 100, width
        /// 200 and a change of +10 give left 110 and width 190, with the right edge still at 300.
        /// Other handles keep left and add the change to the width. Top works the same way
        /// vertically.
        /// </summary>
        void item_DragDelta(object sender, DragDeltaEventArgs e) {
            FrameworkElement designerItem = adornedElement as FrameworkElement;
            FrameworkElement thumb = sender as FrameworkElement;

            double left, top, wight, height;
            switch ((sender as FrameworkElement).HorizontalAlignment) {

                case HorizontalAlignment.Left:
                    // An unset Canvas.Left (NaN) is replaced by 0, and this step's
                    // HorizontalChange is not added to it.
                    left = Double.IsNaN(Canvas.GetLeft(designerItem)) ? 0 :
                        Canvas.GetLeft(designerItem) + e.HorizontalChange;
                    wight = designerItem.Width - e.HorizontalChange;
                    break;
                default:
                    left = Canvas.GetLeft(designerItem);
                    wight = designerItem.Width + e.HorizontalChange;
                    break;
            }

            switch (thumb.VerticalAlignment) {

                case VerticalAlignment.Top:
                    top = Double.IsNaN(Canvas.GetTop(designerItem)) ? 0 :
                        Canvas.GetTop(designerItem) + e.VerticalChange;
                    height = designerItem.Height - e.VerticalChange;
                    break;
                default:
                    top = Canvas.GetTop(designerItem);
                    height = designerItem.Height + e.VerticalChange;
                    break;

            }

            // Centre handles (top and bottom middle) leave the horizontal axis alone. A step that
            // would make the width negative is skipped whole, so left and width stay unchanged
            // together.
            if (thumb.HorizontalAlignment != HorizontalAlignment.Center && wight >= 0) {
                Canvas.SetLeft(designerItem, left);
                designerItem.Width = wight;
            }

            // The same rule applies vertically: the left and right middle handles never change top
            // or height.
            if (thumb.VerticalAlignment != VerticalAlignment.Center && height >= 0) {
                Canvas.SetTop(designerItem, top);
                designerItem.Height = height;
            }
        }

        FrameworkElementFactory GetEllipseFactory(Brush brush) {
            // Builds the handle template's visual tree as a single Ellipse that uses the given
            // fill and a fixed stroke colour 2 units thick.
            FrameworkElementFactory ellipseFactory = new FrameworkElementFactory(typeof(Ellipse));
            ellipseFactory.SetValue(Ellipse.FillProperty, brush);
            ellipseFactory.SetValue(Ellipse.StrokeProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#007ACC")));
            ellipseFactory.SetValue(Ellipse.StrokeThicknessProperty, 2d);
            return ellipseFactory;
        }
    }
}
