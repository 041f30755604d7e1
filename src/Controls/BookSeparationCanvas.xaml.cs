/*
 * Hosts the XAML-defined CenterLine inside CanvasPanel and mirrors its two endpoints, Points[0]
 * and Points[1], in four dependency properties. Setting TopPointX/Y or BottomPointX/Y moves the
 * first or second point. Dragging the line with the left mouse button shifts both points together,
 * and OnPointChanged writes the result back through those same properties, so their callbacks run
 * again. When the control is resized, the thickness and both endpoints are scaled by the ratio of
 * new to old width. Rotate only picks which resize cursor the line shows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace BrileRa.Controls {
    /// <summary>
    /// BookSeparationCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class BookSeparationCanvas {

        public BookSeparationCanvas() {
            InitializeComponent();
        }

        // 整体画布的宽度
        double lastWidth = 0;
        // 线的旋转角度
        public double Rotate {
            get { return (double)GetValue(RotateProperty); }
            set { SetValue(RotateProperty, value); }
        }
        /// <summary>
        /// The cursor follows the angle. -180, 0 and 180 give a west-east cursor, and ±90 and ±270
        /// give north-south. Any other value, such as 45 or 90.5, matches no case because the
        /// comparison is exact, and the current cursor stays.
        /// </summary>
        public static readonly DependencyProperty RotateProperty =
            DependencyProperty.Register("Rotate", typeof(double), typeof(BookSeparationCanvas),
                new PropertyMetadata((double)0, (c, d) => {
                    var canvas = c as BookSeparationCanvas;
                    if (canvas != null) {
                        if (d.NewValue is double) {
                            // 值变化时重新调整光标形状
                            switch ((double)d.NewValue) {
                                case -180:
                                case 0:
                                case 180:
                                    canvas.ToWELine();
                                    break;

                                case -270:
                                case -90:
                                case 90:
                                case 270:
                                    canvas.ToNSLine();
                                    break;
                            }
                        }
                    }
                }));

        // 线条宽度
        public double LineWidth {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }
        public static readonly DependencyProperty LineWidthProperty =
            DependencyProperty.Register("LineWidth", typeof(double), typeof(BookSeparationCanvas),
                new PropertyMetadata((double)0, (c, d) => {
                    var canvas = c as BookSeparationCanvas;
                    if (canvas != null) {
                        if (d.NewValue is double) {
                            var width = (double)d.NewValue;

                            // SizeChanged also scales this value, so the line's thickness grows
                            // and shrinks with the control.
                            canvas.CenterLine.StrokeThickness = width;
                        }
                    }
                }));

        // 起点X轴坐标
        public double TopPointX {
            get { return (double)GetValue(TopPointXProperty); }
            set { SetValue(TopPointXProperty, value); }
        }
        public static readonly DependencyProperty TopPointXProperty =
            DependencyProperty.Register("TopPointX", typeof(double), typeof(BookSeparationCanvas),
                new PropertyMetadata((double)0, (c, d) => {
                    var canvas = c as BookSeparationCanvas;
                    if (canvas != null) {
                        if (d.NewValue is double) {
                            var x = (double)d.NewValue;
                            // Point is a struct, so the element is replaced rather than edited.
                            // Inside the callback the getter already returns the new value, so
                            // TopPointX here equals x. The first point's Y is kept.
                            canvas.CenterLine.Points[0] = new Point(canvas.TopPointX, canvas.CenterLine.Points[0].Y);
                        }
                    }
                }));

        // 起点Y轴坐标
        public double TopPointY {
            get { return (double)GetValue(TopPointYProperty); }
            set { SetValue(TopPointYProperty, value); }
        }
        public static readonly DependencyProperty TopPointYProperty =
            DependencyProperty.Register("TopPointY", typeof(double), typeof(BookSeparationCanvas),
                new PropertyMetadata((double)0, (c, d) => {
                    var canvas = c as BookSeparationCanvas;
                    if (canvas != null) {
                        if (d.NewValue is double) {
                            var y = (double)d.NewValue;
                            // Only the first point's Y changes; its X is kept.
                            canvas.CenterLine.Points[0] = new Point(canvas.CenterLine.Points[0].X, y);
                        }
                    }
                }));

        // 终点X轴坐标
        public double BottomPointX {
            get { return (double)GetValue(BottomPointXProperty); }
            set { SetValue(BottomPointXProperty, value); }
        }
        public static readonly DependencyProperty BottomPointXProperty =
            DependencyProperty.Register("BottomPointX", typeof(double), typeof(BookSeparationCanvas),
                new PropertyMetadata((double)0, (c, d) => {
                    var canvas = c as BookSeparationCanvas;
                    if (canvas != null) {
                        if (d.NewValue is double) {
                            var x = (double)d.NewValue;
                            // The Bottom properties drive Points[1], the line's second point, in
                            // the same way as the Top properties drive the first.
                            canvas.CenterLine.Points[1] = new Point(x, canvas.CenterLine.Points[1].Y);
                        }
                    }
                }));

        // 终点Y轴坐标
        public double BottomPointY {
            get { return (double)GetValue(BottomPointYProperty); }
            set { SetValue(BottomPointYProperty, value); }
        }
        public static readonly DependencyProperty BottomPointYProperty =
            DependencyProperty.Register("BottomPointY", typeof(double), typeof(BookSeparationCanvas),
                new PropertyMetadata((double)0, (c, d) => {
                    var canvas = c as BookSeparationCanvas;
                    if (canvas != null) {
                        if (d.NewValue is double) {
                            var y = (double)d.NewValue;
                            canvas.CenterLine.Points[1] = new Point(canvas.CenterLine.Points[1].X, y);
                        }
                    }
                }));

        // 鼠标相对于Canvas的坐标
        Point StartPoint { get; set; }
        /// <summary>
        /// True only between a left press on the line and its release. MouseMove does nothing
        /// otherwise.
        /// </summary>
        bool isDragging = false;
        /// <summary>
        /// Attaches the drag handlers and starts with the west-east cursor, which matches Rotate's
        /// default of 0. ActualWidth becomes the baseline for later scaling.
        /// </summary>
        private void CanvasPanel_Loaded(object sender, RoutedEventArgs e) {
            // 绑定拖动线条事件
            CenterLine.MouseLeftButtonDown += CenterLine_MouseLeftButtonDown;
            CenterLine.MouseLeftButtonUp += CenterLine_MouseLeftButtonUp;
            CenterLine.MouseMove += CenterLine_MouseMove;

            // 设置线条光标
            CenterLine.Cursor = Cursors.SizeWE;

            // 记录画布宽度
            lastWidth = ActualWidth;
        }
        /// <summary>
        /// Scales the thickness and every coordinate by the new Width over the old one. For
        /// example, going from 400 to 600 gives a factor of 1.5, so a top point at (200, 0) becomes
        /// (300, 0). Each assignment runs its callback, which moves the matching point. The
        /// baseline is then updated, so the next resize is measured from this size.
        /// </summary>
        private void CanvasPanel_SizeChanged(object sender, SizeChangedEventArgs e) {
            if (lastWidth != 0) {
                // 计算新的宽度比例
                var factor = Width / lastWidth;

                // 调整线条比例
                LineWidth *= factor;
                TopPointX *= factor;
                TopPointY *= factor;
                BottomPointX *= factor;
                BottomPointY *= factor;
            }
            lastWidth = Width;
        }
        private void CenterLine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            StartPoint = e.GetPosition(CanvasPanel);
            // Capturing the mouse keeps MouseMove and MouseLeftButtonUp reaching the line even
            // when the pointer leaves it mid-drag. Setting Handled stops the press from bubbling
            // up to parent elements.
            CenterLine.CaptureMouse();
            isDragging = true;
            e.Handled = true;
        }
        private void CenterLine_MouseMove(object sender, MouseEventArgs e) {
            if (isDragging) {
                var NowPoint = e.GetPosition(CanvasPanel);

                double offsetX = NowPoint.X - StartPoint.X;
                double offsetY = NowPoint.Y - StartPoint.Y;

                // X轴拖动边界修正
                if ((minPointX + offsetX) < 0 || (maxPointX + offsetX) > ActualWidth) {
                    offsetX = 0;
                }

                // Y轴拖动边界修正
                if ((minPointY + offsetY) < 0 || (maxPointY + offsetY) > ActualHeight) {
                    offsetY = 0;
                }

                // Both points move by the same offset, so the line keeps its length and angle
                // while dragged.
                CenterLine.Points[0] = new Point(
                    CenterLine.Points[0].X + offsetX,
                    CenterLine.Points[0].Y + offsetY);
                CenterLine.Points[1] = new Point(
                    CenterLine.Points[1].X + offsetX,
                    CenterLine.Points[1].Y + offsetY);

                // The start point advances even when an offset was zeroed at a boundary, so that
                // part of the motion is discarded, not carried over to the next step.
                StartPoint = NowPoint;
                e.Handled = true;

                // 拖动移动中同步更新中心线坐标
                OnPointChanged();
            }
        }
        private void CenterLine_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Releasing capture ends the drag. The final position is then pushed to the properties
            // once more.
            CenterLine.ReleaseMouseCapture();
            isDragging = false;
            e.Handled = true;

            // 拖动结束后更新中心线坐标
            OnPointChanged();
        }

        /// <summary>
        /// 重置线条到中心
        /// </summary>
        public void ResetPosition() {
            // Runs the line vertically through the middle, using Width and Height rather than the
            // actual size. For example, Width 300 and Height 200 give (150, 0) to (150, 199).
            CenterLine.Points[0] = new Point(Width / 2, 0);
            CenterLine.Points[1] = new Point(Width / 2, Height - 1);

            // 更新中心线坐标
            OnPointChanged();
        }

        /// <summary>
        /// 根据线条坐标更新DependencyProperty
        /// </summary>
        void OnPointChanged() {
            // Each assignment triggers its callback, which writes the same value back into the
            // point. After this call, Points and the properties agree.
            TopPointX = CenterLine.Points[0].X;
            TopPointY = CenterLine.Points[0].Y;
            BottomPointX = CenterLine.Points[1].X;
            BottomPointY = CenterLine.Points[1].Y;
        }

        /// <summary>
        /// 横向中心线
        /// </summary>
        void ToWELine() {
            CenterLine.Cursor = Cursors.SizeWE;
        }

        /// <summary>
        /// 纵向中心线
        /// </summary>
        void ToNSLine() {
            CenterLine.Cursor = Cursors.SizeNS;
        }

        // 线条最大最小坐标
        double minPointX { get { return Math.Min(CenterLine.Points[0].X, CenterLine.Points[1].X); } }
        /// <summary>
        /// These give the endpoints' bounding box, which MouseMove uses to test whether an offset
        /// keeps the whole line inside the canvas.
        /// </summary>
        double minPointY { get { return Math.Min(CenterLine.Points[0].Y, CenterLine.Points[1].Y); } }
        double maxPointX { get { return Math.Max(CenterLine.Points[0].X, CenterLine.Points[1].X); } }
        double maxPointY { get { return Math.Max(CenterLine.Points[0].Y, CenterLine.Points[1].Y); } }

    }
}
