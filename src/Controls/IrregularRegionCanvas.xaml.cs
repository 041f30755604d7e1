/*
 * Lets the user edit a four-cornered region drawn as CentPolygon on a canvas, either by dragging
 * the whole shape or by dragging any of four ellipse handles centred on its vertices. Vertices 0
 * to 3 run left-top, right-top, right-bottom, left-bottom. Dependency properties bring in the
 * corner coordinates, handle size, stroke width, rotation and a linked-edge mode, and their
 * callbacks write straight into the polygon points and handle positions. During a drag the mouse
 * handlers change the polygon points directly and keep the handles aligned; only at button release
 * does ToPoints copy the points back into the corner properties. Loaded_Function must run before
 * any drag, because it attaches the handlers, and a size change rescales every coordinate by the
 * ratio of new to old width.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using BrileRa.Enums;

namespace BrileRa.Controls
{
    /// <summary>
    /// IrregularRegionCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class IrregularRegionCanvas : Canvas
    {
        #region 初始化参数
        //端点原来大小存储  
        private double thumbSize;

        private double topBLength;
        private double leftBLength;
        /// <summary>
        /// Width recorded at the previous size change or at load. CropPanel_SizeChanged divides the
        /// new ActualWidth by it, and while it is still 0 no scaling is done.
        /// </summary>
        private double lastWidth;

        /// <summary>
        /// Pointer position, relative to CropPanel, at the last handled handle event. Each move
        /// measures its delta from here and then replaces it, so deltas are step by step rather
        /// than measured from the press.
        /// </summary>
        private Point StartPointWithEllipse;
        /// <summary>
        /// True between a left-button press and release on a handle; Ellipse_MouseMove ignores
        /// movement while it is false.
        /// </summary>
        private bool EllipseStarted;

        #endregion
        #region 动态依赖属性
        /// <summary>
        /// When true, dragging a corner also moves its two neighbours, so the edges through that
        /// corner stay horizontal and vertical. It is read on every handle move, so it can be
        /// switched during use.
        /// </summary>
        public static readonly DependencyProperty SynchroProperty = DependencyProperty.Register(
            "Synchro", typeof(bool), typeof(IrregularRegionCanvas), new PropertyMetadata(false));

        public bool Synchro
        {
            get { return (bool)GetValue(SynchroProperty); }
            set { SetValue(SynchroProperty, value); }
        }

        /// <summary>
        /// Rotation in degrees. Its only effect here is to choose which diagonal resize cursors the
        /// handles show.
        /// </summary>
        public static readonly DependencyProperty RotateProperty = DependencyProperty.Register(
            "Rotate", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, OnRotatePropertyChanged));

        public double Rotate
        {
            get { return (double)GetValue(RotateProperty); }
            set { SetValue(RotateProperty, value); }
        }

        /// <summary>
        /// Uses exact comparisons: 0 and ±180 pick the upright set, and ±90 and ±270 pick the
        /// turned set. Any other value, such as 45 or 360, leaves the cursors unchanged.
        /// </summary>
        private static void OnRotatePropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    if (val == -180 || val == 0 || val == 180)
                    {
                        irc.SetUprightCursors();
                    }
                    else if (val == -270 || val == -90 || val == 90 || val == 270)
                    {
                        irc.SetTurnedCursors();
                    }
                }
        }

        /// <summary>
        /// Diameter shared by all four handles and, through thumbSize, by every calculation that
        /// centres a handle on its vertex.
        /// </summary>
        public static readonly DependencyProperty ThumbWidthProperty = DependencyProperty.Register(
            "ThumbWidth", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, OnThumbWidthPropertyChanged));

        public double ThumbWidth
        {
            get { return (double)GetValue(ThumbWidthProperty); }
            set { SetValue(ThumbWidthProperty, value); }
        }

        private static void OnThumbWidthPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    // The size is kept in thumbSize because every later positioning call
                    // centres ellipses with thumbSize / 2.
                    irc.thumbSize = val;
                    irc.LeftTopEllipse.Width = val;
                    irc.LeftTopEllipse.Height = val;

                    irc.RightTopEllipse.Width = val;
                    irc.RightTopEllipse.Height = val;

                    irc.RightBottomEllipse.Width = val;
                    irc.RightBottomEllipse.Height = val;

                    irc.LeftBottomEllipse.Width = val;
                    irc.LeftBottomEllipse.Height = val;

                    // Resizing alone would shift each handle, because Canvas.Left and Top place
                    // its top-left edge. Re-centring it on its vertex with half the new size keeps
                    // it centred. Example: vertex (100, 50) with size 10 gives left 95 and top 45.
                    Canvas.SetLeft(irc.LeftTopEllipse, irc.CentPolygon.Points[0].X - val / 2);
                    Canvas.SetTop(irc.LeftTopEllipse, irc.CentPolygon.Points[0].Y - val / 2);

                    Canvas.SetLeft(irc.RightTopEllipse, irc.CentPolygon.Points[1].X - val / 2);
                    Canvas.SetTop(irc.RightTopEllipse, irc.CentPolygon.Points[1].Y - val / 2);

                    Canvas.SetLeft(irc.RightBottomEllipse, irc.CentPolygon.Points[2].X - val / 2);
                    Canvas.SetTop(irc.RightBottomEllipse, irc.CentPolygon.Points[2].Y - val / 2);

                    Canvas.SetLeft(irc.LeftBottomEllipse, irc.CentPolygon.Points[3].X - val / 2);
                    Canvas.SetTop(irc.LeftBottomEllipse, irc.CentPolygon.Points[3].Y - val / 2);
                }
        }

        /// <summary>
        /// Stroke thickness of the polygon outline; it is scaled by the width ratio on resize.
        /// </summary>
        public static readonly DependencyProperty LineWidthProperty = DependencyProperty.Register(
            "LineWidth", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, OnLineWidthPropertyChanged));

        public double LineWidth
        {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        private static void OnLineWidthPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.StrokeThickness = val;
                }
        }

        /// <summary>
        /// Each of the eight corner properties below drives one coordinate of one polygon vertex.
        /// They default to 0 and are never read from the polygon; ToPoints writes them from it when
        /// a drag ends. Until then they hold whatever was set, not the drawn shape's coordinates.
        /// </summary>
        public static readonly DependencyProperty LeftTopPointXProperty = DependencyProperty.Register(
            "LeftTopPointX", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, LeftTopPointXPropertyChanged));

        public double LeftTopPointX
        {
            get { return (double)GetValue(LeftTopPointXProperty); }
            set { SetValue(LeftTopPointXProperty, value); }
        }

        /// <summary>
        /// Replaces vertex 0 with a new Point that keeps its Y, because Point is a value type and
        /// the collection holds copies. It then moves only the handle's left edge. The polygon must
        /// already hold at least four points, as every indexer here assumes.
        /// </summary>
        private static void LeftTopPointXPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.Points[0] = new Point(irc.LeftTopPointX, irc.CentPolygon.Points[0].Y);
                    Canvas.SetLeft(irc.LeftTopEllipse, irc.LeftTopPointX - irc.thumbSize / 2);
                }
        }

        public static readonly DependencyProperty LeftTopPointYProperty = DependencyProperty.Register(
            "LeftTopPointY", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, LeftTopPointYPropertyChanged));

        public double LeftTopPointY
        {
            get { return (double)GetValue(LeftTopPointYProperty); }
            set { SetValue(LeftTopPointYProperty, value); }
        }

        private static void LeftTopPointYPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.Points[0] = new Point(irc.CentPolygon.Points[0].X, irc.LeftTopPointY);
                    Canvas.SetTop(irc.LeftTopEllipse, irc.LeftTopPointY - irc.thumbSize / 2);
                }
        }

        public static readonly DependencyProperty LeftBottomPointXProperty = DependencyProperty.Register(
            "LeftBottomPointX", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, LeftBottomPointXPropertyChanged));

        public double LeftBottomPointX
        {
            get { return (double)GetValue(LeftBottomPointXProperty); }
            set { SetValue(LeftBottomPointXProperty, value); }
        }

        /// <summary>
        /// Vertex 3 is the left-bottom corner, matching the handle whose Tag is 3.
        /// </summary>
        private static void LeftBottomPointXPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.Points[3] = new Point(irc.LeftBottomPointX, irc.CentPolygon.Points[3].Y);
                    // Every ellipse is centred with the same thumbSize, because all four share
                    // the one ThumbWidth.
                    Canvas.SetLeft(irc.LeftBottomEllipse, irc.LeftBottomPointX - irc.thumbSize / 2);
                }
        }

        public static readonly DependencyProperty LeftBottomPointYProperty = DependencyProperty.Register(
            "LeftBottomPointY", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, LeftBottomPointYPropertyChanged));

        public double LeftBottomPointY
        {
            get { return (double)GetValue(LeftBottomPointYProperty); }
            set { SetValue(LeftBottomPointYProperty, value); }
        }

        private static void LeftBottomPointYPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.Points[3] = new Point(irc.CentPolygon.Points[3].X, irc.LeftBottomPointY);
                    Canvas.SetTop(irc.LeftBottomEllipse, irc.LeftBottomPointY - irc.thumbSize / 2);
                }
        }

        public static readonly DependencyProperty RightTopPointXProperty = DependencyProperty.Register(
            "RightTopPointX", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, RightTopPointXPropertyChanged));

        public double RightTopPointX
        {
            get { return (double)GetValue(RightTopPointXProperty); }
            set { SetValue(RightTopPointXProperty, value); }
        }

        /// <summary>
        /// Vertex 1 is the right-top corner, matching the handle whose Tag is 1.
        /// </summary>
        private static void RightTopPointXPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.Points[1] = new Point(irc.RightTopPointX, irc.CentPolygon.Points[1].Y);
                    Canvas.SetLeft(irc.RightTopEllipse, irc.RightTopPointX - irc.thumbSize / 2);
                }
        }

        public static readonly DependencyProperty RightTopPointYProperty = DependencyProperty.Register(
            "RightTopPointY", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, RightTopPointYPropertyChanged));

        public double RightTopPointY
        {
            get { return (double)GetValue(RightTopPointYProperty); }
            set { SetValue(RightTopPointYProperty, value); }
        }

        private static void RightTopPointYPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.Points[1] = new Point(irc.CentPolygon.Points[1].X, irc.RightTopPointY);
                    Canvas.SetTop(irc.RightTopEllipse, irc.RightTopPointY - irc.thumbSize / 2);
                }
        }

        public static readonly DependencyProperty RightBottomPointXProperty = DependencyProperty.Register(
            "RightBottomPointX", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, RightBottomPointXPropertyChanged));

        public double RightBottomPointX
        {
            get { return (double)GetValue(RightBottomPointXProperty); }
            set { SetValue(RightBottomPointXProperty, value); }
        }

        /// <summary>
        /// Vertex 2 is the right-bottom corner, matching the handle whose Tag is 2.
        /// </summary>
        private static void RightBottomPointXPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.Points[2] = new Point(irc.RightBottomPointX, irc.CentPolygon.Points[2].Y);
                    Canvas.SetLeft(irc.RightBottomEllipse, irc.RightBottomPointX - irc.thumbSize / 2);
                }
        }

        public static readonly DependencyProperty RightBottomPointYProperty = DependencyProperty.Register(
            "RightBottomPointY", typeof(double), typeof(IrregularRegionCanvas),
            new PropertyMetadata(0.0, RightBottomPointYPropertyChanged));

        public double RightBottomPointY
        {
            get { return (double)GetValue(RightBottomPointYProperty); }
            set { SetValue(RightBottomPointYProperty, value); }
        }

        private static void RightBottomPointYPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            if (c is IrregularRegionCanvas irc)
                if (d.NewValue is double val)
                {
                    irc.CentPolygon.Points[2] = new Point(irc.CentPolygon.Points[2].X, irc.RightBottomPointY);
                    Canvas.SetTop(irc.RightBottomEllipse, irc.RightBottomPointY - irc.thumbSize / 2);
                }
        }

        #endregion
        #region 范围属性

        /// <summary>
        /// Chooses which handles get drag handlers. It is read only in Loaded_Function, so changing
        /// it after load has no effect, and a value not named by its three cases attaches no handle
        /// handlers.
        /// </summary>
        public PointEnableType PointEnable { get; set; }

        /// <summary>
        /// Whether the whole polygon can be dragged; like PointEnable, it is consulted only at
        /// load.
        /// </summary>
        public bool CanMove { get; set; } = true;

        /// <summary>
        /// Pointer position, relative to CropPanel, at the last handled polygon event; each move
        /// takes its delta from here.
        /// </summary>
        private Point StartPoint { get; set; }
        /// <summary>
        /// True while the polygon holds mouse capture; handle moves are ignored while it is set.
        /// </summary>
        private bool IsCaptured { get; set; } = false;
        #endregion

        /// <summary>
        /// Builds the visual tree from markup. No mouse handlers are attached until Loaded_Function
        /// runs.
        /// </summary>
        public IrregularRegionCanvas()
        {
            InitializeComponent();
        }

        bool isCaptured()
        {
            return IsCaptured;
        }

        void setIsCaptured(bool c)
        {
            this.IsCaptured = c;
        }

        /// <summary>
        /// The four getters give the bounding box of the polygon's vertices. Polygon_MouseMove
        /// tests a proposed shift against it so that no vertex leaves the canvas.
        /// </summary>
        private double getMinX()
        {
            double aX = this.CentPolygon.Points[0].X;
            double bX = this.CentPolygon.Points[1].X;
            double cX = this.CentPolygon.Points[2].X;
            double dX = this.CentPolygon.Points[3].X;
            double ab = Math.Min(aX, bX);
            double cd = Math.Min(cX, dX);
            return Math.Min(ab, cd);
        }

        private double getMinY()
        {
            double aY = this.CentPolygon.Points[0].Y;
            double bY = this.CentPolygon.Points[1].Y;
            double cY = this.CentPolygon.Points[2].Y;
            double dY = this.CentPolygon.Points[3].Y;
            double ab = Math.Min(aY, bY);
            double cd = Math.Min(cY, dY);
            return Math.Min(ab, cd);
        }

        private double getMaxX()
        {
            double aX = this.CentPolygon.Points[0].X;
            double bX = this.CentPolygon.Points[1].X;
            double cX = this.CentPolygon.Points[2].X;
            double dX = this.CentPolygon.Points[3].X;
            double ab = Math.Max(aX, bX);
            double cd = Math.Max(cX, dX);
            return Math.Max(ab, cd);
        }

        private double getMaxY()
        {
            double aY = this.CentPolygon.Points[0].Y;
            double bY = this.CentPolygon.Points[1].Y;
            double cY = this.CentPolygon.Points[2].Y;
            double dY = this.CentPolygon.Points[3].Y;
            double ab = Math.Max(aY, bY);
            double cd = Math.Max(cY, dY);
            return Math.Max(ab, cd);
        }

        private void Loaded_Function(object o, RoutedEventArgs e)
        {
            // Picks which corner handles respond to the mouse; each side option enables only the
            // two handles on that side.
            switch (this.PointEnable)
            {
                case PointEnableType.AllCan:
                    {
                        this.LeftTopPointEnable();
                        this.RightTopPointEnable();
                        this.RightBottomPointEnable();
                        this.LeftBottomPointEnable();
                        break;
                    }
                case PointEnableType.LeftCan:
                    {
                        this.LeftTopPointEnable();
                        this.LeftBottomPointEnable();
                        break;
                    }
                case PointEnableType.RightCan:
                    {
                        this.RightTopPointEnable();
                        this.RightBottomPointEnable();
                        break;
                    }
            }
            // Polygon dragging is wired only when CanMove was true at load, and the SizeAll cursor
            // marks the polygon as movable.
            if (this.CanMove)
            {
                //绑定事件    
                CentPolygon.MouseLeftButtonDown += Polygon_MouseLeftButtonDown;
                CentPolygon.MouseLeftButtonUp += Polygon_MouseLeftButtonUp;
                CentPolygon.MouseMove += Polygon_MouseMove;
                CentPolygon.Cursor = Cursors.SizeAll;
            }

            //初始化参数  
            leftBLength = this.ActualHeight;
            topBLength = this.ActualWidth;
            // Seeds the width ratio for the next size change; any size change that ran earlier,
            // while lastWidth was 0, scaled nothing.
            lastWidth = this.ActualWidth;

            // Runs last, so its diagonal resize cursors replace the SizeAll cursors the enable
            // helpers just set. Handles that were not enabled get these cursors too.
            SetUprightCursors();
        }

        /// <summary>
        /// Keeps the region in the same relative place when the control is resized. It scales every
        /// corner, the handle size and the line width by the width ratio alone, so a change in
        /// height alone never rescales. Example: width 400 to 600 gives rate 1.5, moving corner
        /// (100, 80) to (150, 120).
        /// </summary>
        private void CropPanel_SizeChanged(object o, SizeChangedEventArgs e)
        {
            //当Crop大小变化时，改变端点的大小  
            if (lastWidth != 0)
            {
                // This runs only when lastWidth is non-zero, so no division by zero occurs. A rate
                // of 1 leaves every property equal, and an unchanged dependency property raises no
                // callback.
                double rate = this.ActualWidth / lastWidth;
                // ThumbWidth is scaled before the corner properties so that thumbSize already
                // holds the new size when each corner callback re-centres its ellipse.
                this.ThumbWidth *= rate;
                this.LineWidth *= rate;
                // Each corner setter fires its own callback, which moves one vertex coordinate and
                // one handle edge at a time.
                this.LeftTopPointX *= rate;
                this.LeftTopPointY *= rate;
                this.LeftBottomPointX *= rate;
                this.LeftBottomPointY *= rate;
                this.RightTopPointX *= rate;
                this.RightTopPointY *= rate;
                this.RightBottomPointX *= rate;
                this.RightBottomPointY *= rate;
            }

            //重置参数  
            lastWidth = this.ActualWidth;
        }


        /// <summary>
        /// Each of the four enable helpers makes one handle draggable. All four share the same
        /// three handlers, which tell the handles apart by their Tag.
        /// </summary>
        private void LeftBottomPointEnable()
        {

            LeftBottomEllipse.MouseLeftButtonDown += Ellipse_MouseLeftButtonDown;
            LeftBottomEllipse.MouseLeftButtonUp += Ellipse_MouseLeftButtonUp;
            LeftBottomEllipse.MouseMove += Ellipse_MouseMove;
            LeftBottomEllipse.Cursor = Cursors.SizeAll;
        }

        private void RightBottomPointEnable()
        {
            RightBottomEllipse.MouseLeftButtonDown += Ellipse_MouseLeftButtonDown;
            RightBottomEllipse.MouseLeftButtonUp += Ellipse_MouseLeftButtonUp;
            RightBottomEllipse.MouseMove += Ellipse_MouseMove;
            RightBottomEllipse.Cursor = Cursors.SizeAll;
        }

        private void RightTopPointEnable()
        {
            RightTopEllipse.MouseLeftButtonDown += Ellipse_MouseLeftButtonDown;
            RightTopEllipse.MouseLeftButtonUp += Ellipse_MouseLeftButtonUp;
            RightTopEllipse.MouseMove += Ellipse_MouseMove;
            RightTopEllipse.Cursor = Cursors.SizeAll;
        }

        private void LeftTopPointEnable()
        {
            LeftTopEllipse.MouseLeftButtonDown += Ellipse_MouseLeftButtonDown;
            LeftTopEllipse.MouseLeftButtonUp += Ellipse_MouseLeftButtonUp;
            LeftTopEllipse.MouseMove += Ellipse_MouseMove;
            LeftTopEllipse.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Starts a whole-shape drag. Capture keeps move and release events coming to the polygon
        /// even after the pointer leaves it, and marking the event handled stops it reaching parent
        /// elements.
        /// </summary>
        private void Polygon_MouseLeftButtonDown(object o, MouseButtonEventArgs e)
        {
            StartPoint = e.GetPosition(CropPanel);
            CentPolygon.CaptureMouse();
            this.setIsCaptured(true);
            e.Handled = true;
        }

        /// <summary>
        /// Translates all four vertices by the pointer delta since the last move, checking each
        /// axis against the canvas separately.
        /// </summary>
        private void Polygon_MouseMove(object o, MouseEventArgs e)
        {
            if (this.isCaptured())
            {
                Point position = e.GetPosition(CropPanel);
                var xForRect = position.X - StartPoint.X;
                var yForRect = position.Y - StartPoint.Y;
                // A step that would push any vertex past an edge is dropped for that axis rather
                // than clamped. Example: leftmost X 5 with delta -10 gives -5, so the X step
                // becomes 0 while the Y step can still apply, letting the shape slide along the
                // edge.
                if (this.getMinX() + xForRect < 0 || this.getMaxX() + xForRect > this.ActualWidth) { xForRect = 0; }
                if (this.getMinY() + yForRect < 0 || this.getMaxY() + yForRect > this.ActualHeight) { yForRect = 0; }
                CentPolygon.Points[0] = new Point(CentPolygon.Points[0].X + xForRect, CentPolygon.Points[0].Y + yForRect);
                CentPolygon.Points[1] = new Point(CentPolygon.Points[1].X + xForRect, CentPolygon.Points[1].Y + yForRect);
                CentPolygon.Points[2] = new Point(CentPolygon.Points[2].X + xForRect, CentPolygon.Points[2].Y + yForRect);
                CentPolygon.Points[3] = new Point(CentPolygon.Points[3].X + xForRect, CentPolygon.Points[3].Y + yForRect);
                // StartPoint moves to the pointer even when a step was dropped, so after a dropped
                // step the pointer and the shape no longer line up, and later steps don't make up
                // the difference.
                StartPoint = position;
                // The handles follow the vertices here, but the corner properties wait until the
                // button is released.
                this.CentPolygonSetEllipse();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends the drag and copies the new vertices into the corner properties. This is the only
        /// point at which bindings see the moved shape.
        /// </summary>
        private void Polygon_MouseLeftButtonUp(object o, MouseButtonEventArgs e)
        {
            CentPolygon.ReleaseMouseCapture();
            this.setIsCaptured(false);
            e.Handled = true;
            ToPoints();
        }

        /// <summary>
        /// Begins a handle drag. The Tag, compared as 0 to 3, picks which handle takes capture and
        /// later serves as its vertex index.
        /// </summary>
        private void Ellipse_MouseLeftButtonDown(object o, MouseButtonEventArgs e)
        {
            StartPointWithEllipse = e.GetPosition(CropPanel);
            switch ((o as Ellipse).Tag.ToString())
            {
                case "0":
                    {
                        LeftTopEllipse.CaptureMouse();
                        break;
                    }
                case "1":
                    {
                        RightTopEllipse.CaptureMouse();
                        break;
                    }
                case "2":
                    {
                        RightBottomEllipse.CaptureMouse();
                        break;
                    }
                case "3":
                    {
                        LeftBottomEllipse.CaptureMouse();
                        break;
                    }
            }
            EllipseStarted = true;
            e.Handled = true;
        }

        /// <summary>
        /// Moves the dragged corner by the pointer delta and, in Synchro mode, also moves the
        /// neighbours that share its edges.
        /// </summary>
        private void Ellipse_MouseMove(object o, MouseEventArgs e)
        {
            if (EllipseStarted)
            {
                // No handle moves while the polygon itself is captured.
                if (!this.isCaptured())
                {
                    Point position = e.GetPosition(CropPanel);
                    var x = position.X - StartPointWithEllipse.X;
                    var y = position.Y - StartPointWithEllipse.Y;
                    Ellipse ellipse = o as Ellipse;
                    // The handle's Tag becomes the vertex index MoveControl works on, so the Tag
                    // and the vertex order must match.
                    this.MoveControl(o, x, y, Convert.ToInt32(ellipse.Tag));

                    // Linked edges: the neighbour on the shared vertical edge takes only the X
                    // delta, and the neighbour on the shared horizontal edge takes only the Y
                    // delta. Example: dragging left-top by (5, -3) moves left-bottom X by 5 and
                    // right-top Y by -3. Each call checks its own limits, so one corner can move
                    // while another is held back.
                    if (Synchro)
                    {
                        switch (ellipse.Tag.ToString())
                        {
                            case "0":
                                {
                                    this.MoveControl(this.LeftBottomEllipse, x, 0, Convert.ToInt32(this.LeftBottomEllipse.Tag));
                                    this.MoveControl(this.RightTopEllipse, 0, y, Convert.ToInt32(this.RightTopEllipse.Tag));
                                    break;
                                }
                            case "1":
                                {
                                    this.MoveControl(this.RightBottomEllipse, x, 0, Convert.ToInt32(this.RightBottomEllipse.Tag));
                                    this.MoveControl(this.LeftTopEllipse, 0, y, Convert.ToInt32(this.LeftTopEllipse.Tag));
                                    break;
                                }
                            case "2":
                                {
                                    this.MoveControl(this.RightTopEllipse, x, 0, Convert.ToInt32(this.RightTopEllipse.Tag));
                                    this.MoveControl(this.LeftBottomEllipse, 0, y, Convert.ToInt32(this.LeftBottomEllipse.Tag));
                                    break;
                                }
                            case "3":
                                {
                                    this.MoveControl(this.LeftTopEllipse, x, 0, Convert.ToInt32(this.LeftTopEllipse.Tag));
                                    this.MoveControl(this.RightBottomEllipse, 0, y, Convert.ToInt32(this.RightBottomEllipse.Tag));
                                    break;
                                }
                        }
                    }
                    // Reset whether or not any corner moved, so each delta covers only the latest
                    // step.
                    StartPointWithEllipse = position;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Releases capture on the handle named by Tag, clears the drag flag and pushes the
        /// vertices into the corner properties.
        /// </summary>
        private void Ellipse_MouseLeftButtonUp(object o, MouseButtonEventArgs e)
        {
            switch ((o as Ellipse).Tag.ToString())
            {
                case "0":
                    {
                        LeftTopEllipse.ReleaseMouseCapture();
                        break;
                    }
                case "1":
                    {
                        RightTopEllipse.ReleaseMouseCapture();
                        break;
                    }
                case "2":
                    {
                        RightBottomEllipse.ReleaseMouseCapture();
                        break;
                    }
                case "3":
                    {
                        LeftBottomEllipse.ReleaseMouseCapture();
                        break;
                    }
            }
            EllipseStarted = false;
            e.Handled = true;
            ToPoints();
        }

        /// <summary>  
        /// 矩形拖动时，改变端点的位置  
        /// </summary>  
        private void CentPolygonSetEllipse()
        {
            // Centres each handle on its vertex; the half-size offset is needed because
            // Canvas.Left and Top place the ellipse's top-left.
            Canvas.SetLeft(LeftTopEllipse, CentPolygon.Points[0].X - thumbSize / 2);
            Canvas.SetTop(LeftTopEllipse, CentPolygon.Points[0].Y - thumbSize / 2);

            Canvas.SetLeft(RightTopEllipse, CentPolygon.Points[1].X - thumbSize / 2);
            Canvas.SetTop(RightTopEllipse, CentPolygon.Points[1].Y - thumbSize / 2);

            Canvas.SetLeft(RightBottomEllipse, CentPolygon.Points[2].X - thumbSize / 2);
            Canvas.SetTop(RightBottomEllipse, CentPolygon.Points[2].Y - thumbSize / 2);

            Canvas.SetLeft(LeftBottomEllipse, CentPolygon.Points[3].X - thumbSize / 2);
            Canvas.SetTop(LeftBottomEllipse, CentPolygon.Points[3].Y - thumbSize / 2);
        }

        /// <summary>
        /// Copies each vertex into its X and Y properties. Each setter triggers a callback that
        /// rewrites the vertex with its own values and re-centres its handle, so the shape stays
        /// put while bindings receive the new coordinates.
        /// </summary>
        private void ToPoints()
        {
            this.LeftTopPointX = CentPolygon.Points[0].X;
            this.LeftTopPointY = CentPolygon.Points[0].Y;

            this.RightTopPointX = CentPolygon.Points[1].X;
            this.RightTopPointY = CentPolygon.Points[1].Y;

            this.RightBottomPointX = CentPolygon.Points[2].X;
            this.RightBottomPointY = CentPolygon.Points[2].Y;

            this.LeftBottomPointX = CentPolygon.Points[3].X;
            this.LeftBottomPointY = CentPolygon.Points[3].Y;
        }

        /// <summary>  
        /// 移动控件  
        /// </summary>  
        /// <param name="o">对象</param>  
        /// <param name="x">X方向偏移量</param>  
        /// <param name="y">Y方向偏移量</param>  
        /// <param name="i">控件中心点的索引值</param>  
        private void MoveControl(object o, double x, double y, int i = 0)
        {
            // Indexes above 3 return without moving anything.
            if (i > 3) { return; }
            Point point = CentPolygon.Points[i];

            // Neighbours are found by wrapping the index: point1 is the next vertex, point2 the
            // opposite one and point3 the previous one. Example: i = 2 gives point1 = 3, point2 =
            // 0 and point3 = 1.
            Point point1 = CentPolygon.Points[i + 1 > 3 ? i - 3 : i + 1];
            Point point2 = CentPolygon.Points[i + 2 > 3 ? i - 2 : i + 2];
            Point point3 = CentPolygon.Points[i + 3 > 3 ? i - 1 : i + 3];

            // Each axis step is applied whole or not at all. The new coordinate must stay within
            // the canvas and must not cross the opposite side, or the step is dropped for that
            // axis. Example: X 3 with x -5 gives -2, so X stays 3.
            if (point.X + x >= 0 && point.X + x <= this.ActualWidth)
            {
                switch (i)
                {
                    // Left corners keep X at or below the smaller X of the two right vertices, and
                    // right corners keep X at or above the larger X of the two left vertices.
                    // Equality is allowed, so the width can shrink to zero.
                    case 0:
                        {
                            var leftTopX = Math.Min(point1.X, point2.X);
                            if (point.X + x <= leftTopX) { point.X += x; }
                            break;
                        }
                    case 1:
                        {
                            var rightTopX = Math.Max(point2.X, point3.X);
                            if (point.X + x >= rightTopX) { point.X += x; }
                            break;
                        }
                    case 2:
                        {
                            var rightBottomX = Math.Max(point1.X, point2.X);
                            if (point.X + x >= rightBottomX) { point.X += x; }
                            break;
                        }
                    case 3:
                        {
                            var leftBottomX = Math.Min(point2.X, point3.X);
                            if (point.X + x <= leftBottomX) { point.X += x; }
                            break;
                        }
                }
            }
            // Likewise, with Y growing downward, top corners stay at or above the smaller Y of the
            // two bottom vertices, and bottom corners stay at or below the larger Y of the two top
            // vertices.
            if (point.Y + y >= 0 && point.Y + y <= this.ActualHeight)
            {
                switch (i)
                {
                    case 0:
                        {
                            var leftTopY = Math.Min(point2.Y, point3.Y);
                            if (point.Y + y <= leftTopY) { point.Y += y; }
                            break;
                        }
                    case 1:
                        {
                            var rightTopY = Math.Min(point1.Y, point2.Y);
                            if (point.Y + y <= rightTopY) { point.Y += y; }
                            break;
                        }
                    case 2:
                        {
                            var rightBottomY = Math.Max(point2.Y, point3.Y);
                            if (point.Y + y >= rightBottomY) { point.Y += y; }
                            break;
                        }
                    case 3:
                        {
                            var leftBottomY = Math.Max(point1.Y, point2.Y);
                            if (point.Y + y >= leftBottomY) { point.Y += y; }
                            break;
                        }
                }
            }
            // Positions the given handle, which must be an Ellipse, at the resulting point even
            // when neither step applied.
            Canvas.SetLeft(o as Ellipse, point.X - thumbSize / 2);
            Canvas.SetTop(o as Ellipse, point.Y - thumbSize / 2);
            // Point is a value type, so the local copy must be written back for the polygon to
            // change. The corner properties keep their old values until ToPoints runs.
            CentPolygon.Points[i] = point;
        }

        /// <summary>  
        /// 向镜形状转换时，调用的函数  
        /// </summary>  
        private void SetUprightCursors()
        {
            // In the upright orientation the left-top and right-bottom handles lie on one diagonal
            // and the other two on the other, so each handle shows the resize arrow along its own
            // diagonal.
            LeftTopEllipse.Cursor = Cursors.SizeNWSE;
            LeftBottomEllipse.Cursor = Cursors.SizeNESW;
            RightBottomEllipse.Cursor = Cursors.SizeNWSE;
            RightTopEllipse.Cursor = Cursors.SizeNESW;
        }

        /// <summary>  
        /// 反向形状转换时，调用的函数  
        /// </summary>  
        private void SetTurnedCursors()
        {
            // Odd multiples of 90: after a quarter turn the diagonals are swapped relative to
            // SetUprightCursors.
            LeftTopEllipse.Cursor = Cursors.SizeNESW;
            LeftBottomEllipse.Cursor = Cursors.SizeNWSE;
            RightBottomEllipse.Cursor = Cursors.SizeNESW;
            RightTopEllipse.Cursor = Cursors.SizeNWSE;
        }
    }
}
