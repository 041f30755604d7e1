/*
 * Implements an annotation layer on an InkCanvas. Besides freehand ink, selection and point
 * erasing, it draws lines, highlighter rays, arrows, rectangles, ellipses and text boxes from a
 * press, drag and release gesture made by touch or the left mouse button. A down handler records
 * startPoint and sets isDown. Each move rebuilds a preview stroke and swaps it for oldStroke.
 * Release either keeps the preview and pushes it onto undoList, or removes it.
 * Strokes_StrokesChanged records every other stroke change as history, unless InkCanvasChangeing
 * is set by a gesture or by an Undo/Redo replay. The dependency properties reach the private
 * Change* and MakeDrawingType methods through static change callbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using DorlanoScan.Core;
using BrileRa.Extensions;
using BrileRa.History;



namespace BrileRa.Controls
{
	/// <summary>
	/// 自定义绘图板
	/// </summary>
	public partial class CustomInkCanvas : InkCanvas
	{
		#region Field

		/// <summary>
		/// Press position in MainInkCanvas coordinates. It is the fixed anchor that every preview
		/// shape is built from.
		/// </summary>
		private Point startPoint;
		/// <summary>
		/// The preview stroke now on the canvas, or null. Each move removes it and replaces it. On
		/// release it is kept and recorded, or removed for Ray and Text.
		/// </summary>
		private Stroke oldStroke;
		/// <summary>
		/// True between a down handler that accepted the gesture and the matching up handler. Move
		/// handlers do nothing while it is false.
		/// </summary>
		private bool isDown;
		/// <summary>
		/// False only after MakeDrawingType(None). It gates the down handlers and chooses the
		/// background resource.
		/// </summary>
		private bool isDrawing;
		/// <summary>
		/// While true, Strokes_StrokesChanged records nothing. This keeps drag previews and
		/// Undo/Redo replays out of the history.
		/// </summary>
		private bool InkCanvasChangeing;
		/// <summary>
		/// Canvas width seen at the previous size change. It stays zero until the first change, so
		/// that first change only records the width.
		/// </summary>
		private double oldWidth;
		/// <summary>
		/// Mode that the handlers read. It is set only by MakeDrawingType, so it can differ from
		/// the DrawingType dependency property.
		/// </summary>
		private DrawingType drawingType;
		/// <summary>
		/// Single reusable text box. It is added to the canvas children for a text gesture and
		/// removed again when the text is committed.
		/// </summary>
		private readonly TextBox TextEditor = new TextBox();
		/// <summary>
		/// Each entry holds a stroke collection and whether it was inserted or deleted. Undo pops
		/// from here and Redo pushes back here.
		/// </summary>
		private readonly Stack<InkHistoryEntry> undoList = new Stack<InkHistoryEntry>();
		private readonly Stack<InkHistoryEntry> redoList = new Stack<InkHistoryEntry>();

		#endregion
		
		/// <summary>
		/// 实例化
		/// </summary>
		public CustomInkCanvas()
		{
			
			this.InitializeComponent();
			this.IsManipulationEnabled = true;
            // The initial red is applied directly, not through DrawingBrush, so the DrawingBrush
            // property keeps its null default until it is assigned.
            this.ChangeDrawingBrush(new SolidColorBrush(System.Windows.Media.Color.FromRgb(223, 40, 40)));

					
			// 绘制类型
			this.MakeDrawingType(this.drawingType);
			//设置绘制线条的粗细。
			this.ChangeDrawingSize(4);
			
			//绑定事件
			this.MainInkCanvas.Strokes.StrokesChanged += this.Strokes_StrokesChanged;
			// The touch and mouse handlers come in matching sets: down starts a gesture, move
			// rebuilds the preview, and up finalizes it.
			this.MainInkCanvas.TouchDown += this.MainCanvas_TouchDown;
			this.MainInkCanvas.TouchMove += this.MainCanvas_TouchMove;
			this.MainInkCanvas.TouchUp += this.MainCanvas_TouchUp;
			this.MainInkCanvas.MouseLeftButtonDown += this.MainCanvas_MouseLeftButtonDown;
			this.MainInkCanvas.MouseLeftButtonUp += this.MainCanvas_MouseLeftButtonUp;
			this.MainInkCanvas.MouseRightButtonUp += this.MainCanvas_MouseRightButtonUp;
			this.MainInkCanvas.MouseMove += this.MainCanvas_MouseMove;
			this.MainInkCanvas.SizeChanged += this.MainCanvas_SizeChanged;
			this.MainInkCanvas.StrokeErasing += this.MainCanvas_StrokeErasing;

			// Editor settings are applied once here. ChangeDrawingFont later overrides FontSize,
			// and ChangeDrawingBrush sets Foreground.
			this.TextEditor.FontSize = 24;
			this.TextEditor.Background = Application.Current.Resources["ThemeWindowBackgroundBrush"] as Brush;
			this.TextEditor.AcceptsReturn = true;
			this.TextEditor.TextWrapping = TextWrapping.Wrap;
			// Losing either focus or touch capture commits the typed text as a TextBlock.
			this.TextEditor.LostFocus += this.TextEditor_LostFocus;
			this.TextEditor.LostTouchCapture += this.TextEditor_LostTouchCapture;
		}

		/// <summary>
		/// Text annotations are a TextBlock whose Tag holds an invisible outline stroke. Erasing
		/// that stroke must remove the TextBlock too.
		/// </summary>
		private void MainCanvas_StrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
		{
			
			Stroke erasedStroke = e.Stroke;//被擦除的Stroke
			
			for (int i = 0; i < this.MainInkCanvas.Children.Count; i++)
			{
				if (this.MainInkCanvas.Children[i] is TextBlock)
				{
                    Stroke textStroke = ((TextBlock)this.MainInkCanvas.Children[i]).Tag as Stroke;
					// Only a TextBlock tagged with a Stroke that equals the erased one matches.
					// Other children and untagged blocks are skipped.
					if (textStroke!=null&&erasedStroke.Equals(textStroke))
					{
						this.MainInkCanvas.Strokes.Remove(erasedStroke);
						this.MainInkCanvas.Children.RemoveAt(i);
						// The stroke is already removed here, so the default erase is cancelled.
						// Returning at once matters because RemoveAt(i) shifts the remaining
						// indices.
						e.Cancel = true;
						return;
					}
				}
			}
		}

		#region Property

		/// <summary>
		/// 绘图笔刷
		/// </summary>
		public SolidColorBrush DrawingBrush
		{
			get => (SolidColorBrush)this.GetValue(DrawingBrushProperty);
			set => this.SetValue(DrawingBrushProperty, value);
		}

		/// <summary>
		/// 绘图类型
		/// </summary>
		public DrawingType DrawingType
		{
			get => (DrawingType)this.GetValue(DrawingTypeProperty);
			set => this.SetValue(DrawingTypeProperty, value);
		}

		/// <summary>
		/// 笔刷的大小
		/// </summary>
		public double DrawingBrushSize
		{
			get => (double)this.GetValue(DrawingBrushSizeProperty);
			set => this.SetValue(DrawingBrushSizeProperty, value);
		}

		/// <summary>
		/// 文字绘图大小
		/// </summary>
		public double DrawingFontSize
		{
			get => (double)this.GetValue(DrawingFontSizeProperty);
			set => this.SetValue(DrawingFontSizeProperty, value);
		}

		#endregion

		#region 依赖属性

		/// <summary>
		/// 绘图笔刷 依赖属性
		/// </summary>
		public static readonly DependencyProperty DrawingBrushProperty = DependencyProperty.Register(
			nameof(DrawingBrush), typeof(SolidColorBrush), typeof(CustomInkCanvas), new PropertyMetadata(null, OnDrawingBrushChanged));

		/// <summary>
		/// 绘图类型 依赖属性
		/// </summary>
		public static readonly DependencyProperty DrawingTypeProperty = DependencyProperty.Register(
			nameof(DrawingType), typeof(DrawingType), typeof(CustomInkCanvas), new PropertyMetadata(DrawingType.None, OnDrawingTypeChanged));

		/// <summary>
		/// 笔刷的大小 依赖属性
		/// </summary>
		internal static readonly DependencyProperty DrawingBrushSizeProperty = DependencyProperty.Register(
			nameof(DrawingBrushSize), typeof(double), typeof(CustomInkCanvas), new PropertyMetadata(ConstHelper.CONST_DOUBLE_ZERO, OnDrawingBrushSizeChanged));

		/// <summary>
		/// 文字绘图大小 依赖属性
		/// </summary>
		internal static readonly DependencyProperty DrawingFontSizeProperty = DependencyProperty.Register(
			nameof(DrawingFontSize), typeof(double), typeof(CustomInkCanvas), new PropertyMetadata(ConstHelper.CONST_DOUBLE_ZERO, OnDrawingFontSizeChanged));

		#endregion

		#region Event

		#region 依赖属性

		/// <summary>
		/// 绘图笔刷 修改回调
		/// </summary>
		private static void OnDrawingBrushChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// WPF calls this only when the value actually changes. A null or non-SolidColorBrush
			// value is ignored.
			if (sender is CustomInkCanvas target)
			{
				if (e.NewValue is SolidColorBrush value)
					target.ChangeDrawingBrush(value);
			}
		}

		/// <summary>
		/// 绘图类型 修改回调
		/// </summary>
		private static void OnDrawingTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// Setting the same DrawingType again raises no callback, so MakeDrawingType runs only
			// on a real change.
			if (sender is CustomInkCanvas target)
			{
				if (e.NewValue is DrawingType value)
					target.MakeDrawingType(value);
			}
		}

		/// <summary>
		/// 修改回调
		/// </summary>
		private static void OnDrawingBrushSizeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			if (sender is CustomInkCanvas target)
			{
				// Passes the new size to ChangeDrawingSize, which sets both width and height of
				// the default drawing attributes.
				if (e.NewValue is double value)
					target.ChangeDrawingSize(value);
			}
		}

		/// <summary>
		/// 文字绘图大小 修改回调
		/// </summary>
		private static void OnDrawingFontSizeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			if (sender is CustomInkCanvas target)
			{
				// The raw value is clamped inside ChangeDrawingFont, not here.
				if (e.NewValue is double value)
					target.ChangeDrawingFont(value);
			}
		}


		#endregion

		/// <summary>
		/// 失去焦点 此时保存文字
		/// </summary>
		private void TextEditor_LostFocus(object sender, RoutedEventArgs e)
		{
			// Empty text creates nothing; the editor is still removed at the end.
			string text = this.TextEditor.Text;
			if (text.Length > 0)
			{
				TextBlock textBlock = new TextBlock { Text = text };
				System.Collections.Generic.List<Point> pointlist = new System.Collections.Generic.List<Point>();
				// Five points trace the editor's bounds clockwise and return to the start, giving
				// a closed rectangle that matches the text area.
				pointlist.Add(new Point { X = InkCanvas.GetLeft(this.TextEditor), Y = InkCanvas.GetTop(this.TextEditor) });
				pointlist.Add(new Point { X = InkCanvas.GetLeft(this.TextEditor) + this.TextEditor.Width, Y = InkCanvas.GetTop(this.TextEditor) });
				pointlist.Add(new Point { X = InkCanvas.GetLeft(this.TextEditor) + this.TextEditor.Width, Y = InkCanvas.GetTop(this.TextEditor) + this.TextEditor.Height });
				pointlist.Add(new Point { X = InkCanvas.GetLeft(this.TextEditor), Y = InkCanvas.GetTop(this.TextEditor) + this.TextEditor.Height });
				pointlist.Add(new Point { X = InkCanvas.GetLeft(this.TextEditor), Y = InkCanvas.GetTop(this.TextEditor) });
				Stroke stroke = new Stroke(new StylusPointCollection(pointlist));
				// A transparent 1-pixel stroke is invisible but still counts as ink. The Tag link
				// lets MainCanvas_StrokeErasing find the TextBlock from the stroke.
				stroke.DrawingAttributes = new DrawingAttributes { Color = Brushes.Transparent.Color, Width = 1, Height = 1 };
				textBlock.Tag = stroke;
				// This addition goes through Strokes_StrokesChanged, which records it as an Insert
				// entry unless InkCanvasChangeing is set.
				this.MainInkCanvas.Strokes.Add(stroke);
				this.MainInkCanvas.Children.Add(textBlock);
				textBlock.Visibility = Visibility.Visible;
				textBlock.Foreground = this.TextEditor.Foreground;
				textBlock.FontSize = this.TextEditor.FontSize;
				textBlock.TextWrapping = this.TextEditor.TextWrapping;
				// The TextBlock takes the editor's position, color, size and wrapping, so the
				// committed text stays where it was typed.
				InkCanvas.SetLeft(textBlock, InkCanvas.GetLeft(this.TextEditor));
				InkCanvas.SetTop(textBlock, InkCanvas.GetTop(this.TextEditor));
			}
			// The editor is always detached, so the next text gesture can add it again.
			this.MainInkCanvas.Children.Remove(this.TextEditor);
		}

		private void TextEditor_LostTouchCapture(object sender, TouchEventArgs e)
		{

			// Same commit as TextEditor_LostFocus, triggered when touch capture on the editor is
			// lost.
			string text = this.TextEditor.Text;
			if (text.Length > 0)
			{
				TextBlock textBlock = new TextBlock { Text = text };
				System.Collections.Generic.List<System.Windows.Point> pointlist = new System.Collections.Generic.List<System.Windows.Point>();
				pointlist.Add(new System.Windows.Point { X = InkCanvas.GetLeft(this.TextEditor), Y = InkCanvas.GetTop(this.TextEditor) });
				pointlist.Add(new System.Windows.Point { X = InkCanvas.GetLeft(this.TextEditor) + this.TextEditor.Width, Y = InkCanvas.GetTop(this.TextEditor) });
				pointlist.Add(new System.Windows.Point { X = InkCanvas.GetLeft(this.TextEditor) + this.TextEditor.Width, Y = InkCanvas.GetTop(this.TextEditor) + this.TextEditor.Height });
				pointlist.Add(new System.Windows.Point { X = InkCanvas.GetLeft(this.TextEditor), Y = InkCanvas.GetTop(this.TextEditor) + this.TextEditor.Height });
				pointlist.Add(new System.Windows.Point { X = InkCanvas.GetLeft(this.TextEditor), Y = InkCanvas.GetTop(this.TextEditor) });
				Stroke stroke = new Stroke(new StylusPointCollection(pointlist));
				stroke.DrawingAttributes = new DrawingAttributes { Color = System.Windows.Media.Brushes.Transparent.Color, Width = 1, Height = 1 };
				textBlock.Tag = stroke;
				this.MainInkCanvas.Strokes.Add(stroke);
				this.MainInkCanvas.Children.Add(textBlock);
				textBlock.Visibility = Visibility.Visible;
				textBlock.Foreground = this.TextEditor.Foreground;
				textBlock.FontSize = this.TextEditor.FontSize;
				textBlock.TextWrapping = this.TextEditor.TextWrapping;
				InkCanvas.SetLeft(textBlock, InkCanvas.GetLeft(this.TextEditor));
				InkCanvas.SetTop(textBlock, InkCanvas.GetTop(this.TextEditor));
			}
			this.MainInkCanvas.Children.Remove(this.TextEditor);
		}

		#endregion

		#region Canvas

		#region 屏幕事件

		private void MainCanvas_TouchDown(object sender, TouchEventArgs e){
			// Select, Pen and None are left to InkCanvas itself or to no drawing. Any other mode
			// starts a custom gesture here.
			if (this.isDrawing && this.drawingType != DrawingType.Select && this.drawingType != DrawingType.Pen && this.drawingType != DrawingType.None)
			{
				// Set before any preview stroke is added, so that the preview strokes are not
				// recorded as separate history entries.
				this.InkCanvasChangeing = true;
				this.isDown = true;
				this.startPoint = e.GetTouchPoint(this.MainInkCanvas).Position;
				// Cleared so the first move does not remove the stroke kept from the previous
				// gesture.
				this.oldStroke = null;
				// 处理文本编辑点击的事件
				if (this.drawingType == DrawingType.Text)
				{
					this.TextEditor.Text = "";
					this.TextEditor.Visibility = Visibility.Visible;
					InkCanvas.SetLeft(this.TextEditor, this.startPoint.X);
					InkCanvas.SetTop(this.TextEditor, this.startPoint.Y);
					// Zero size until release, where the drag extents set the real size.
					this.TextEditor.Width = 0;
					this.TextEditor.Height = 0;
					// The editor may still be a child if it was never committed. Adding the same
					// element twice is rejected by WPF.
					if (!this.MainInkCanvas.Children.Contains(this.TextEditor))
					{
						this.MainInkCanvas.Children.Add(this.TextEditor);
					}
				}
			}
		}

		private void MainCanvas_TouchMove(object sender, TouchEventArgs e)
		{
			
			if (this.isDown)
			{
				// A clone carries the current color and size without changing the defaults that
				// Pen mode uses.
				DrawingAttributes attribul = this.MainInkCanvas.DefaultDrawingAttributes.Clone();
				Stroke shape = null;
				attribul.StylusTip = StylusTip.Ellipse;

				// Uniform width regardless of stylus pressure.
				attribul.IgnorePressure = true;

				// 当前点
				Point newPoint = e.GetTouchPoint(this.MainInkCanvas).Position;
				#region 文本编辑
				if (this.drawingType == DrawingType.Text)
				{
					// Rectangle outline spanning the drag, shown only as a guide; it is removed on
					// release.
					List<Point> pointlist = new List<Point>();
					pointlist.Add(new Point(this.startPoint.X, this.startPoint.Y));
					pointlist.Add(new Point(this.startPoint.X, newPoint.Y));
					pointlist.Add(new Point(newPoint.X, newPoint.Y));
					pointlist.Add(new Point(newPoint.X, this.startPoint.Y));
					pointlist.Add(new Point(this.startPoint.X, this.startPoint.Y));
					// A fixed 2-pixel outline, independent of the brush size.
					attribul.Width = 2;
					attribul.Height = 2;
					attribul.FitToCurve = false;
					shape = new Stroke(new StylusPointCollection(pointlist))
					{
						DrawingAttributes = attribul
					};
				}
				#endregion
				#region 射线
				else if (this.drawingType == DrawingType.Ray)
				{
					// Highlighter ink renders translucent. Ray strokes are removed on release, so
					// they act as a temporary pointer.
					attribul.IsHighlighter = true;

					Stroke strk = new Stroke(new StylusPointCollection(
													new System.Collections.Generic.List<Point>
													{
														new Point(this.startPoint.X, this.startPoint.Y),
														new Point(newPoint.X, newPoint.Y)
													}
													));
					strk.DrawingAttributes = attribul;
					shape = strk;
				}
				#endregion
				#region 直线
				else if (this.drawingType == DrawingType.Line)
				{
					Stroke strk = new Stroke(new StylusPointCollection(
													new System.Collections.Generic.List<Point>
													{
														new Point(this.startPoint.X, this.startPoint.Y),
														new Point(newPoint.X, newPoint.Y)
													}
													));
					strk.DrawingAttributes = attribul;
					shape = strk;
				}
				#endregion
				#region 箭头
				else if (this.drawingType == DrawingType.Arrow)
				{
					// Both deltas must be nonzero: exactly horizontal or vertical drags leave
					// shape null, and the preview disappears.
					if (newPoint.Y != this.startPoint.Y)
					{
						if (newPoint.X != this.startPoint.X)
						{
							double ARROW_ANGLE = 15 * Math.PI / 180;//箭头角度
							double TRAPEZOID_WIDTH = attribul.Width * 4;//箭头外侧宽度

							//计算直线与Ｘ正向夹角的弧度
							double value = Math.Atan((newPoint.Y - this.startPoint.Y) / (newPoint.X - this.startPoint.X));
							// Atan yields the shaft angle in (-π/2, π/2). The two barbs sit 15
							// degrees on either side of it.
							double angle1 = value - ARROW_ANGLE, angle2 = value + ARROW_ANGLE;//箭头两边线段与Ｘ正向夹角的弧度

							// Atan loses the direction, so symbol points the barbs back toward
							// startPoint. Example: start (0,0), tip (100,100), width 4 gives
							// length 16, value π/4, symbol -1, so X1≈86.1, Y1=92 and X2=92,
							// Y2≈86.1.
							int symbol = newPoint.X > this.startPoint.X ? -1 : 1;
							//算箭头另外连个点的坐标
							double X1 = newPoint.X + symbol * TRAPEZOID_WIDTH * Math.Cos(angle1);
							double Y1 = newPoint.Y + symbol * TRAPEZOID_WIDTH * Math.Sin(angle1);
							double X2 = newPoint.X + symbol * TRAPEZOID_WIDTH * Math.Cos(angle2);
							double Y2 = newPoint.Y + symbol * TRAPEZOID_WIDTH * Math.Sin(angle2);
							// The polyline goes start, tip, barb1, tip, barb2, so one stroke draws
							// the shaft and both barbs.
							StylusPointCollection arrowPolygon = new StylusPointCollection(new System.Collections.Generic.List<Point>{
																							new Point(this.startPoint.X, this.startPoint.Y),
																							new Point(newPoint.X, newPoint.Y),
																							new Point(X1, Y1),
																							new Point(newPoint.X, newPoint.Y),
																							new Point(X2, Y2),
																			});
							attribul.FitToCurve = false;
							shape = new Stroke(arrowPolygon)
							{
								DrawingAttributes = attribul
							};
						}
					}
				}
				#endregion 箭头
				#region 矩形
				else if (this.drawingType == DrawingType.Rectangle)
				{
					List<Point> pointlist = new List<Point>();
					pointlist.Add(new Point(this.startPoint.X, this.startPoint.Y));
					pointlist.Add(new Point(this.startPoint.X, newPoint.Y));
					pointlist.Add(new Point(newPoint.X, newPoint.Y));
					pointlist.Add(new Point(newPoint.X, this.startPoint.Y));
					pointlist.Add(new Point(this.startPoint.X, this.startPoint.Y));
					// FitToCurve off keeps the corners sharp instead of smoothing the outline into
					// curves.
					attribul.FitToCurve = false;
					shape = new Stroke(new StylusPointCollection(pointlist))
					{
						DrawingAttributes = attribul
					};
				}
				#endregion 矩形
				#region 圆
				else if (this.drawingType == DrawingType.Circle)
				{
					// An ellipse inscribed in the box spanned by startPoint and newPoint.
					shape = new Stroke(new StylusPointCollection(this.CreateCirclePoints(this.startPoint, newPoint)))
					{
						DrawingAttributes = attribul
					};
				}
				#endregion 圆

				// Replacing the preview on every move leaves exactly one shape for this gesture on
				// the canvas.
				if (this.oldStroke != null)
				{
					this.MainInkCanvas.Strokes.Remove(this.oldStroke);
				}
				if (shape != null)
				{
					this.MainInkCanvas.Strokes.Add(shape);
				}
				// It may be null, for example an axis-aligned arrow; the next move then has
				// nothing to remove.
				this.oldStroke = shape;
			}
		}

		private void MainCanvas_TouchUp(object sender, TouchEventArgs e)
		{
			if (this.isDown)
			{
				Point newPoint = e.GetTouchPoint(this.MainInkCanvas).Position;
				// Only kept shapes get an Insert entry. Ray and Text previews are discarded below,
				// so they leave no history.
				if (this.oldStroke != null && this.drawingType != DrawingType.Ray && this.drawingType != DrawingType.Text)
				{
					StrokeCollection strCol = new StrokeCollection();
					strCol.Add(this.oldStroke);
					this.undoList.Push(new InkHistoryEntry(strCol, Operation.Insert));
				}
				if (this.oldStroke != null)
				{
					// Ray and Text previews exist only while dragging.
					if (this.drawingType == DrawingType.Ray || this.drawingType == DrawingType.Text)
					{
						this.MainInkCanvas.Strokes.Remove(this.oldStroke);
					}
				}
				if (this.drawingType == DrawingType.Text)
				{
					this.TextEditor.Width = Math.Abs(newPoint.X - this.startPoint.X);
					this.TextEditor.Height = Math.Abs(newPoint.Y - this.startPoint.Y);
					// If either side is too small, both are reset. Example: a 300×20 drag becomes
					// 100×40, while 150×60 stays.
					if (this.TextEditor.Width <= 100 || this.TextEditor.Height <= 40)
					{
						this.TextEditor.Width = 100;
						this.TextEditor.Height = 40;
					}
					// Math.Min picks the top-left corner whichever way the drag went.
					InkCanvas.SetLeft(this.TextEditor, Math.Min(this.startPoint.X, newPoint.X));
					InkCanvas.SetTop(this.TextEditor, Math.Min(this.startPoint.Y, newPoint.Y));
					// Text is committed later, when the editor loses focus or touch capture.
					this.TextEditor.Focus();
				}
				this.isDown = false;
				// Cleared last, so later changes such as the text commit are recorded again.
				this.InkCanvasChangeing = false;
			}
		}

		private void MainCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			
			// Mouse counterpart of MainCanvas_TouchDown, which also requires the left button to be
			// pressed.
			if (this.isDrawing && this.drawingType != DrawingType.Select && this.drawingType != DrawingType.Pen && this.drawingType != DrawingType.None && e.LeftButton == MouseButtonState.Pressed)
			{
				this.InkCanvasChangeing = true;
				this.isDown = true;
				this.startPoint = e.GetPosition(this.MainInkCanvas);
				// Cleared so the first move does not remove the stroke kept from the previous
				// gesture.
				this.oldStroke = null;
				#region 文本编辑
				// 处理文本编辑点击的事件
				if (this.drawingType == DrawingType.Text)
				{
					this.TextEditor.Text = "";
					this.TextEditor.Visibility = Visibility.Visible;
					InkCanvas.SetLeft(this.TextEditor, this.startPoint.X);
					InkCanvas.SetTop(this.TextEditor, this.startPoint.Y);
					this.TextEditor.Width = 0;
					this.TextEditor.Height = 0;
					if (!this.MainInkCanvas.Children.Contains(this.TextEditor))
					{
						this.MainInkCanvas.Children.Add(this.TextEditor);
					}
				}
				#endregion 文本编辑
			}
		}

		/// <summary>
		/// Mouse counterpart of MainCanvas_TouchMove. Each move rebuilds the whole shape from
		/// startPoint.
		/// </summary>
		private void MainCanvas_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.isDown)
			{
				DrawingAttributes attribul = this.MainInkCanvas.DefaultDrawingAttributes.Clone();
				Stroke shape = null;
				attribul.StylusTip = StylusTip.Ellipse;

				attribul.IgnorePressure = true;

				// 当前点
				Point newPoint = e.GetPosition(this.MainInkCanvas);
				#region 文本编辑
				if (this.drawingType == DrawingType.Text)
				{
					List<Point> pointlist = new List<Point>();
					pointlist.Add(new Point(this.startPoint.X, this.startPoint.Y));
					pointlist.Add(new Point(this.startPoint.X, newPoint.Y));
					pointlist.Add(new Point(newPoint.X, newPoint.Y));
					pointlist.Add(new Point(newPoint.X, this.startPoint.Y));
					pointlist.Add(new Point(this.startPoint.X, this.startPoint.Y));
					// A fixed 2-pixel outline, independent of the brush size.
					attribul.Width = 2;
					attribul.Height = 2;
					attribul.FitToCurve = false;
					shape = new Stroke(new StylusPointCollection(pointlist))
					{
						DrawingAttributes = attribul
					};
				}
				#endregion
				#region 射线
				else if (this.drawingType == DrawingType.Ray)
				{
					attribul.IsHighlighter = true;

					Stroke strk = new Stroke(new StylusPointCollection(
													new System.Collections.Generic.List<Point>
													{
														new Point(this.startPoint.X, this.startPoint.Y),
														new Point(newPoint.X, newPoint.Y)
													}
													));
					strk.DrawingAttributes = attribul;
					shape = strk;
				}
				#endregion
				#region 直线
				else if (this.drawingType == DrawingType.Line)
				{
					Stroke strk = new Stroke(new StylusPointCollection(
													new System.Collections.Generic.List<Point>
													{
														new Point(this.startPoint.X, this.startPoint.Y),
														new Point(newPoint.X, newPoint.Y)
													}
													));
					strk.DrawingAttributes = attribul;
					shape = strk;
				}
				#endregion
				#region 箭头
				else if (this.drawingType == DrawingType.Arrow)
				{
					// Both deltas must be nonzero, which also avoids dividing by zero in the Atan
					// argument.
					if (newPoint.Y != this.startPoint.Y)
					{
						if (newPoint.X != this.startPoint.X)
						{
							double ARROW_ANGLE = 15 * Math.PI / 180;//箭头角度
							double TRAPEZOID_WIDTH = attribul.Width * 4;//箭头外侧宽度

							//计算直线与Ｘ正向夹角的弧度
							double value = Math.Atan((newPoint.Y - this.startPoint.Y) / (newPoint.X - this.startPoint.X));
							double angle1 = value - ARROW_ANGLE, angle2 = value + ARROW_ANGLE;//箭头两边线段与Ｘ正向夹角的弧度

							// Flips the barbs back toward startPoint when the drag goes right,
							// because Atan alone loses the direction.
							int symbol = newPoint.X > this.startPoint.X ? -1 : 1;
							//算箭头另外连个点的坐标
							double X1 = newPoint.X + symbol * TRAPEZOID_WIDTH * Math.Cos(angle1);
							double Y1 = newPoint.Y + symbol * TRAPEZOID_WIDTH * Math.Sin(angle1);
							double X2 = newPoint.X + symbol * TRAPEZOID_WIDTH * Math.Cos(angle2);
							double Y2 = newPoint.Y + symbol * TRAPEZOID_WIDTH * Math.Sin(angle2);
							StylusPointCollection arrowPolygon = new StylusPointCollection(new System.Collections.Generic.List<Point>{
																							new Point(this.startPoint.X, this.startPoint.Y),
																							new Point(newPoint.X, newPoint.Y),
																							new Point(X1, Y1),
																							new Point(newPoint.X, newPoint.Y),
																							new Point(X2, Y2),
																			});
							attribul.FitToCurve = false;
							shape = new Stroke(arrowPolygon)
							{
								DrawingAttributes = attribul
							};
						}
					}
				}
				#endregion 箭头
				#region 矩形
				else if (this.drawingType == DrawingType.Rectangle)
				{
					List<Point> pointlist = new List<Point>();
					pointlist.Add(new Point(this.startPoint.X, this.startPoint.Y));
					pointlist.Add(new Point(this.startPoint.X, newPoint.Y));
					pointlist.Add(new Point(newPoint.X, newPoint.Y));
					pointlist.Add(new Point(newPoint.X, this.startPoint.Y));
					pointlist.Add(new Point(this.startPoint.X, this.startPoint.Y));
					attribul.FitToCurve = false;
					shape = new Stroke(new StylusPointCollection(pointlist))
					{
						DrawingAttributes = attribul
					};
				}
				#endregion 矩形
				#region 圆
				else if (this.drawingType == DrawingType.Circle)
				{
					shape = new Stroke(new StylusPointCollection(this.CreateCirclePoints(this.startPoint, newPoint)))
					{
						DrawingAttributes = attribul
					};
				}
				#endregion 圆

				// Swaps the preview so only the latest shape remains.
				if (this.oldStroke != null)
				{
					this.MainInkCanvas.Strokes.Remove(this.oldStroke);
				}
				if (shape != null)
				{
					this.MainInkCanvas.Strokes.Add(shape);
				}
				this.oldStroke = shape;
			}
		}

		/// <summary>
		/// Mouse counterpart of MainCanvas_TouchUp.
		/// </summary>
		private void MainCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (this.isDown)
			{
				Point newPoint = e.GetPosition(this.MainInkCanvas);
				// Kept shapes become one Insert entry. It is pushed here because
				// InkCanvasChangeing stopped Strokes_StrokesChanged from seeing them.
				if (this.oldStroke != null && this.drawingType != DrawingType.Ray && this.drawingType != DrawingType.Text)
				{
					StrokeCollection strCol = new StrokeCollection();
					strCol.Add(this.oldStroke);
					this.undoList.Push(new InkHistoryEntry(strCol, Operation.Insert));
				}
				if (this.oldStroke != null)
				{
					if (this.drawingType == DrawingType.Ray || this.drawingType == DrawingType.Text)
					{
						this.MainInkCanvas.Strokes.Remove(this.oldStroke);
					}
				}
				if (this.drawingType == DrawingType.Text)
				{
					this.TextEditor.Width = Math.Abs(newPoint.X - this.startPoint.X);
					this.TextEditor.Height = Math.Abs(newPoint.Y - this.startPoint.Y);
					// The same 100×40 minimum applies as for touch: either side too small resets
					// both.
					if (this.TextEditor.Width <= 100 || this.TextEditor.Height <= 40)
					{
						this.TextEditor.Width = 100;
						this.TextEditor.Height = 40;
					}
					InkCanvas.SetLeft(this.TextEditor, Math.Min(this.startPoint.X, newPoint.X));
					InkCanvas.SetTop(this.TextEditor, Math.Min(this.startPoint.Y, newPoint.Y));
					this.TextEditor.Focus();
				}
				this.isDown = false;
				this.InkCanvasChangeing = false;
			}
		}

		/// <summary>
		/// Right-click leaves drawing mode through MakeDrawingType, without changing the
		/// DrawingType property.
		/// </summary>
		private void MainCanvas_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.MakeDrawingType(DrawingType.None);
		}

		private void MainCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The ratio of new to previous width is passed to ListHelper.ChangeViewBoxValue.
			// Example: 800 to 1200 gives 1.5.
			if (this.oldWidth != 0)
			{
				double valu = e.NewSize.Width / this.oldWidth;
				ListHelper.ChangeViewBoxValue(this.MainInkCanvas, valu);
			}
			this.oldWidth = e.NewSize.Width;
		}

		/// <summary>
		/// Records changes made outside the custom gestures, such as Pen ink, selection edits,
		/// erasing and text commits.
		/// </summary>
		private void Strokes_StrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
		{
			if (this.InkCanvasChangeing)
				return;
			if (e.Added.Count != 0)
				this.undoList.Push(new InkHistoryEntry(e.Added, Operation.Insert));
			if (e.Removed.Count != 0)
				this.undoList.Push(new InkHistoryEntry(e.Removed, Operation.Delete));

			// Any newly recorded change empties the redo history.
			this.redoList.ClearEntries();
		}

		/// <summary>
		/// Samples an ellipse centred between the two points, with half-width w and half-height h.
		/// Negative w or h only changes the direction of travel.
		/// </summary>
		private List<Point> CreateCirclePoints(Point startPoint, Point endPoint)
		{
			double w = 0.5 * (endPoint.X - startPoint.X),
				h = 0.5 * (endPoint.Y - startPoint.Y);
			List<Point> returnValue = new List<Point>();
			// The angle steps by 0.01 from 0 to about 6.28, giving roughly 629 points; the last
			// point lands just short of the first.
			for (double a = 0; a <= 2 * Math.PI; a += 0.01)
				returnValue.Add(new Point(0.5 * (startPoint.X + endPoint.X) + w * Math.Cos(a),
					0.5 * (startPoint.Y + endPoint.Y) + h * Math.Sin(a)));
			return returnValue;
		}
		#endregion

		#endregion

		#region 画图方法

		/// <summary>
		/// 切换绘图类型
		/// </summary>
		private void MakeDrawingType(DrawingType type)
		{
			// Every mode first gets a cross cursor, isDrawing true and EditingMode None, so the
			// custom handlers draw the shape modes. The switch then adjusts this.
			this.drawingType = type;
			this.isDrawing = true;
			this.MainInkCanvas.Cursor = Cursors.Cross;
			this.MainInkCanvas.UseCustomCursor = true;
			this.MainInkCanvas.EditingMode = InkCanvasEditingMode.None;
			switch (this.drawingType)
			{
				case DrawingType.None:
					// None also turns off the custom gestures through isDrawing.
					this.isDrawing = false;
					this.MainInkCanvas.Cursor = Cursors.Arrow;
					this.MainInkCanvas.EditingMode = InkCanvasEditingMode.None;

					break;
				case DrawingType.Select:
					// Select and Pen hand input to InkCanvas's own editing. Their strokes are
					// recorded through Strokes_StrokesChanged.
					this.MainInkCanvas.EditingMode = InkCanvasEditingMode.Select;
					break;
				case DrawingType.Pen:
					this.MainInkCanvas.Cursor = Cursors.Pen;
					this.MainInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
					break;
				case DrawingType.Ray:
					// The Ray cursor is loaded from an application resource stream.
					System.Windows.Resources.StreamResourceInfo cursorResource = Application.GetResourceStream(new Uri("Assets/Cursor/cursor.cur", UriKind.Relative));
					this.MainInkCanvas.Cursor = new Cursor(cursorResource.Stream);
					this.MainInkCanvas.UseCustomCursor = true;
					break;
				case DrawingType.Erase:
					this.MainInkCanvas.UseCustomCursor = false;
					// A 30×30 elliptical eraser removes ink point by point.
					this.MainInkCanvas.EraserShape = new EllipseStylusShape(30, 30);
					this.MainInkCanvas.EditingMode = InkCanvasEditingMode.EraseByPoint;
					break;
				case DrawingType.Clear:
					// Clear empties the canvas and the history but keeps isDrawing true.
					this.Clear();
					break;
				
			}
			// The background brush comes from application resources, keyed by whether drawing is
			// active.
			this.Background = Application.Current.Resources[this.isDrawing? "isDrawing" : "isNotDrawing"] as Brush;
		}

		/// <summary>
		/// 修改绘图的笔刷，使用传入的画刷进行渲染
		/// </summary>
		private void ChangeDrawingBrush(SolidColorBrush brush)
		{
			if (brush == null)
				return;
			// Later pen ink and cloned preview attributes use this color. Text takes the brush
			// through the editor's Foreground, which is copied to each TextBlock.
			this.MainInkCanvas.DefaultDrawingAttributes.Color = brush.Color;
			this.TextEditor.Foreground = brush;
		}

		/// <summary>
		/// 修改绘图的大小
		/// </summary>
		private void ChangeDrawingSize(double size = 4)
		{
			// Width and height are set equal, so the tip stays round.
			this.MainInkCanvas.DefaultDrawingAttributes.Height = size;
			this.MainInkCanvas.DefaultDrawingAttributes.Width = size;
		}

		/// <summary>
		/// 修改绘图大小
		/// </summary>
		private void ChangeDrawingFont(double number)
		{
			// 减2是为了统一缩放的起点
			this.TextEditor.FontSize = number - 2;
			// Together with the lines around it, this clamps the font size to [16, 60]. Example:
			// 10 gives 8, then 14, then 16; 70 gives 68, then 70, then 60; 30 stays 30.
			this.TextEditor.FontSize = Math.Max(14, this.TextEditor.FontSize);
			// 加2还原正常的值
			this.TextEditor.FontSize += 2;
			this.TextEditor.FontSize = Math.Min(60, this.TextEditor.FontSize);
		}

		#endregion

		#region 绘图缓存操作

		/// <summary>
		/// 清除画布
		/// </summary>
		private void Clear()
		{
			// Removes the TextBlocks and the text editor together with all strokes.
			this.MainInkCanvas.Children.Clear();
			this.MainInkCanvas.Strokes.Clear();
			// The history is emptied after the strokes, so stale entries cannot restore cleared
			// strokes.
			this.ClearAllOperationList();
		}

		/// <summary>
		/// 清除所有操作步骤
		/// </summary>
		private void ClearAllOperationList()
		{
			this.undoList.ClearEntries();
			this.redoList.ClearEntries();
		}
		#endregion

		#region 重做撤销

		/// <summary>
		/// Pops the latest entry and applies its inverse: an Insert is removed and a Delete is
		/// added back.
		/// </summary>
		private void Undo()
		{
			if (!this.CanUndo())
			{
				return;
			}
			InkHistoryEntry undo = this.undoList.Pop();
			// Set while the entry is replayed, so Strokes_StrokesChanged neither records it again
			// nor clears redoList.
			this.InkCanvasChangeing = true;
			if (undo.ChangeType == Operation.Insert)
			{
				this.MainInkCanvas.Strokes.Remove(undo.Strokes);
			}
			else
			{
				this.MainInkCanvas.Strokes.Add(undo.Strokes);
			}
			this.InkCanvasChangeing = false;
			// The entry moves to redoList unchanged; Redo applies it forward.
			this.redoList.Push(undo);
		}

		/// <summary>
		/// Pops the latest undone entry and applies it again: a Delete is removed and an Insert is
		/// added back.
		/// </summary>
		private void Redo()
		{
			if (!this.CanRedo())
			{
				return;
			}
			InkHistoryEntry redo = this.redoList.Pop();
			this.InkCanvasChangeing = true;
			if (redo.ChangeType == Operation.Delete)
			{
				this.MainInkCanvas.Strokes.Remove(redo.Strokes);
			}
			else
			{
				this.MainInkCanvas.Strokes.Add(redo.Strokes);
			}
			this.InkCanvasChangeing = false;
			// Pushing onto undoList directly keeps the redo stack intact for further Redo calls.
			this.undoList.Push(redo);
		}

		private bool CanUndo()
		{
			// Undo is possible whenever undoList has at least one entry.
			return this.undoList.Count != 0;
		}

		private bool CanRedo()
		{
			return this.redoList.Count != 0;
		}

		#endregion
	}
}
