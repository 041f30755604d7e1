/*
 * Hosts a preview rectangle, GridPreview with ImagePreview inside, that the user can move by
 * dragging and resize with corner or edge thumbs. The PreviewSource, position and size dependency
 * properties push their values onto the rectangle through change callbacks. A mouse-up writes the
 * rectangle's current position and size back into those properties. Moving relies on shared state:
 * the cursor must first be switched to SizeAll by a left click on the image, and the point field
 * carries the last pointer position between move events. MouseLeave and SetPoint() read the grid
 * field, so a MouseMove or MouseUp must have set it first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BrileRa.Controls {
    /// <summary>
    /// SecondaryCameraCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class SecondaryCameraCanvas : Canvas {

        public SecondaryCameraCanvas() {
            InitializeComponent();
            // Passing true means the handler still runs when a child has already marked the event
            // handled.
            ImagePreview.AddHandler(Image.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.GridPreview_MouseOver), true);
            GridPreview.AddHandler(Grid.MouseMoveEvent, new MouseEventHandler(this.GridPreview_MouseMove), true);
        }

        /// <summary>
        /// Last Grid taken from an event sender, read later by MouseLeave and SetPoint().
        /// </summary>
        Grid grid;
        /// <summary>
        /// Last pointer position relative to MovePanel, starting at (0,0); each move step is
        /// measured from it.
        /// </summary>
        private Point point;

        public ImageSource PreviewSource {
            get { return (ImageSource)GetValue(PreviewSourceProperty); }
            set { SetValue(PreviewSourceProperty, value); }
        }
        /// <summary>
        /// Only a non-null ImageSource is copied to the image, so setting the property to null
        /// leaves the previously shown image in place.
        /// </summary>
        public static readonly DependencyProperty PreviewSourceProperty = DependencyProperty.Register("PreviewSource", typeof(ImageSource), typeof(SecondaryCameraCanvas), new PropertyMetadata(null, (c, d) => {
                SecondaryCameraCanvas control = c as SecondaryCameraCanvas;
                if (control != null) {
                    if (d.NewValue is ImageSource value) {
                        control.ImagePreview.Source = value;
                    }
                }
            }));

        public double PositionPointX {
            get { return (double)GetValue(PositionPointXProperty); }
            set { SetValue(PositionPointXProperty, value); }
        }
        /// <summary>
        /// Sets Canvas.Left of the rectangle; the mouse-up feedback writes back the value already
        /// applied, so no extra movement occurs.
        /// </summary>
        public static readonly DependencyProperty PositionPointXProperty = DependencyProperty.Register("PositionPointX", typeof(double), typeof(SecondaryCameraCanvas), new PropertyMetadata(0.0, (c, d) => {
                SecondaryCameraCanvas control = c as SecondaryCameraCanvas;
                if (control != null) {
                    if (d.NewValue is Double value) {
                        SetLeft(control.GridPreview, value);
                    }
                }
            }));

        public double PositionPointY {
            get { return (double)GetValue(PositionPointYProperty); }
            set { SetValue(PositionPointYProperty, value); }
        }
        public static readonly DependencyProperty PositionPointYProperty = DependencyProperty.Register("PositionPointY", typeof(double), typeof(SecondaryCameraCanvas), new PropertyMetadata(0.0, (c, d) => {
                SecondaryCameraCanvas control = c as SecondaryCameraCanvas;
                if (control != null) {
                    if (d.NewValue is Double value) {
                        SetTop(control.GridPreview, value);
                    }
                }
            }));

        public double PreviewWidth {
            get { return (double)GetValue(PreviewWidthProperty); }
            set { SetValue(PreviewWidthProperty, value); }
        }
        /// <summary>
        /// The width and height callbacks set the rectangle's explicit size, which the resize and
        /// move handlers then read.
        /// </summary>
        public static readonly DependencyProperty PreviewWidthProperty = DependencyProperty.Register("PreviewWidth", typeof(double), typeof(SecondaryCameraCanvas), new PropertyMetadata(0.0, (c, d) => {
                SecondaryCameraCanvas control = c as SecondaryCameraCanvas;
                if (control != null) {
                    if (d.NewValue is Double value) {
                        control.GridPreview.Width = value;
                    }
                }
            }));

        public double PreviewHeight {
            get { return (double)GetValue(PreviewHeightProperty); }
            set { SetValue(PreviewHeightProperty, value); }
        }
        public static readonly DependencyProperty PreviewHeightProperty = DependencyProperty.Register("PreviewHeight", typeof(double), typeof(SecondaryCameraCanvas), new PropertyMetadata(0.0, (c, d) => {
                SecondaryCameraCanvas control = c as SecondaryCameraCanvas;
                if (control != null) {
                    if (d.NewValue is Double value) {
                        control.GridPreview.Height = value;
                    }
                }
            }));

        /// <summary>
        /// Each direct Thumb child of the rectangle becomes a 10x10 handle drawn as a white ellipse
        /// and gets the resize handler.
        /// </summary>
        private void MovePanel_Loaded(object sender, RoutedEventArgs e) {
            foreach (var item in GridPreview.Children) {
                if (item is Thumb thumb) {
                    thumb.Width = 10;
                    thumb.Height = 10;
                    thumb.Background = Brushes.Green;

                    thumb.Template = new ControlTemplate(typeof(Thumb)) { VisualTree = CreateElementFactory(new SolidColorBrush(Colors.White)) };
                    thumb.DragDelta += Thumb_DragDelta;
                }
            }
        }
        /// <summary>
        /// The template's visual tree is a single ellipse filled with the given brush and outlined
        /// in grey, 2 units thick.
        /// </summary>
        private FrameworkElementFactory CreateElementFactory(Brush color) {
            FrameworkElementFactory ellipseFactory = new FrameworkElementFactory(typeof(Ellipse));
            ellipseFactory.SetValue(Ellipse.FillProperty, color);
            ellipseFactory.SetValue(Ellipse.StrokeProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF7A7A7A")));
            ellipseFactory.SetValue(Ellipse.StrokeThicknessProperty, 2d);

            return ellipseFactory;
        }

        /// <summary>
        /// A thumb's alignment picks the edge it drags. Left-aligned: with Left 100, width 200 and
        /// a change of +10, Left becomes 110 and width 190, so the right edge stays fixed.
        /// Right-aligned: Left stays 100 and width becomes 210. Horizontal width comes from
        /// ActualWidth, vertical height from Height.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e) {
            FrameworkElement element = GridPreview;
            FrameworkElement thumb = sender as FrameworkElement;

            double xOffset, width;

            if ((sender as FrameworkElement).HorizontalAlignment == HorizontalAlignment.Left) {
                // If Canvas.Left was never set it reads NaN; the offset then becomes 0 and this
                // step's change is not added.
                xOffset = Double.IsNaN(Canvas.GetLeft(element)) ? 0 : Canvas.GetLeft(element) + e.HorizontalChange;
                width = element.ActualWidth - e.HorizontalChange;
            } else {
                xOffset = Canvas.GetLeft(element);
                width = element.ActualWidth + e.HorizontalChange;
            }

            double yOffset, height;

            if (thumb.VerticalAlignment == VerticalAlignment.Top) {
                yOffset = Double.IsNaN(Canvas.GetTop(element)) ? 0 : Canvas.GetTop(element) + e.VerticalChange;
                height = element.Height - e.VerticalChange;
            } else {
                yOffset = Canvas.GetTop(element);
                height = element.Height + e.VerticalChange;
            }

            // Centre-aligned thumbs leave that axis unchanged, and a negative size skips the
            // update so the rectangle cannot be turned inside out.
            if (thumb.HorizontalAlignment != HorizontalAlignment.Center && width >= 0) {
                Canvas.SetLeft(element, xOffset);
                element.Width = width;
            }
            if (thumb.VerticalAlignment != VerticalAlignment.Center && height >= 0) {
                Canvas.SetTop(element, yOffset);
                element.Height = height;
            }
        }

        /// <summary>
        /// Runs on a left-button press on the image and only switches Arrow to SizeAll, which is
        /// the condition MouseMove checks before moving.
        /// </summary>
        private void GridPreview_MouseOver(object sender, MouseEventArgs e) {
            if (GridPreview.Cursor == Cursors.Arrow) {
                GridPreview.Cursor = Cursors.SizeAll;
            }
        }
        /// <summary>
        /// The grid moves only while the cursor is SizeAll, the left button is down and no resize
        /// thumb holds the mouse. Each step adds the pointer movement since the previous event.
        /// </summary>
        private void GridPreview_MouseMove(object sender, MouseEventArgs e) {
            grid = sender as Grid;
            double left = Canvas.GetLeft(grid);
            double top = Canvas.GetTop(grid);
            Point point = e.GetPosition(this.MovePanel);
            double height = grid.Height;
            double width = grid.Width;
            // Movement is the pointer delta since the last event: last point (10,10), pointer now
            // (15,12) and Left 100, Top 50 give Left 105, Top 52. Captured thumbs are excluded so
            // a resize drag does not also move the rectangle.
            if (grid.Cursor == Cursors.SizeAll && e.LeftButton == MouseButtonState.Pressed && !(Mouse.Captured is Thumb)) {
                SetPoint(grid, new Point(left + point.X - this.point.X, top + point.Y - this.point.Y));
            }
            // Updated on every move, even when not dragging, so the first drag step starts from
            // the latest hover position and does not jump.
            this.point.X = point.X;
            this.point.Y = point.Y;

            // The minimum size of 50 by 40 is applied on each mouse move over the rectangle, not
            // only during a resize.
            if (width < 50) {
                width = 50;
            }
            if (height < 40) {
                height = 40;
            }
            grid.Width = width;
            grid.Height = height;
        }
        private void GridPreview_MouseLeave(object sender, MouseEventArgs e) {
            // Returning to Arrow stops moving until the image is clicked again.
            grid.Cursor = Cursors.Arrow;
        }
        private void GridPreview_MouseUp(object sender, MouseButtonEventArgs e) {
            grid = sender as Grid;
            // Publishes the final rectangle into the dependency properties, so bindings see it
            // only once the button is released.
            SetPoint();
        }
        private void SetPoint() {
            PositionPointX = Canvas.GetLeft(grid);
            PositionPointY = Canvas.GetTop(grid);
            PreviewWidth = grid.Width;
            PreviewHeight = grid.Height;
        }
        /// <summary>
        /// Moves the rectangle on the canvas without touching the dependency properties.
        /// </summary>
        private void SetPoint(Grid grid, Point point) {
            Canvas.SetLeft(grid, point.X);
            Canvas.SetTop(grid, point.Y);
        }
    }
}
