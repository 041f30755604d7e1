/*
 * Declares a Button with dependency properties for two state background brushes, a corner radius
 * and three images, plus thin CLR wrappers over them. XAML, styles and bindings write these
 * values, and when the template is applied any background brush still left null receives a fixed
 * default colour.
 */
namespace BrileRa.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// ImageButton.xaml 的交互逻辑
    /// </summary>
    public partial class ImageButton : Button
    {
        #region Constructors

        public ImageButton()
        {
            // Builds the content declared in the matching XAML file; the property defaults are
            // filled in afterwards, in OnApplyTemplate.
            this.InitializeComponent();
        }

        #endregion

        #region Fields

        /// <summary>
        /// 鼠标划过时的背景色
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(ImageButton));

        /// <summary>
        /// 鼠标按下时的背景色
        /// </summary>
        public static readonly DependencyProperty MouseDownBackgroundProperty = DependencyProperty.Register("MouseDownBackground", typeof(Brush), typeof(ImageButton));

        /// <summary>
        /// With null metadata there is no property-changed callback, and the default is a
        /// CornerRadius of zero on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ImageButton), null);

        /// <summary>
        /// Image
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImageButton), null);

        /// <summary>
        /// HoverImage
        /// </summary>
        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(ImageButton), null);

        /// <summary>
        /// PressImage
        /// </summary>
        public static readonly DependencyProperty PressImageProperty = DependencyProperty.Register("PressImage", typeof(ImageSource), typeof(ImageButton), null);

        #endregion

        #region Properties

        /// <summary>
        /// 鼠标划过时的背景色
        /// </summary>
        public Brush MouseOverBackground
        {
            // The getter casts the stored object back to Brush; it returns null until a brush is
            // set or OnApplyTemplate fills in the default.
            get => (Brush)this.GetValue(MouseOverBackgroundProperty);
            set => this.SetValue(MouseOverBackgroundProperty, value);
        }

        /// <summary>
        /// 鼠标按下时的背景色
        /// </summary>
        public Brush MouseDownBackground
        {
            get => (Brush)this.GetValue(MouseDownBackgroundProperty);
            set => this.SetValue(MouseDownBackgroundProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)this.GetValue(CornerRadiusProperty);
            set => this.SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Image
        /// </summary>
        public ImageSource Image
        {
            get => (ImageSource)this.GetValue(ImageProperty);
            set => this.SetValue(ImageProperty, value);
        }

        /// <summary>
        /// HoverImage
        /// </summary>
        public ImageSource HoverImage
        {
            get => (ImageSource)this.GetValue(HoverImageProperty);
            set => this.SetValue(HoverImageProperty, value);
        }

        /// <summary>
        /// PressImage
        /// </summary>
        public ImageSource PressImage
        {
            get => (ImageSource)this.GetValue(PressImageProperty);
            set => this.SetValue(PressImageProperty, value);
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Runs after base.OnApplyTemplate, so the template exists when the defaults are
            // applied; a brush supplied in markup or by a style is never replaced.
            if (this.Background == null)
            {
                this.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }

            // 设置默认颜色
            if (this.MouseOverBackground == null)
            {
                // A null check rather than an unconditional assignment keeps a caller's brush, and
                // it also keeps repeated template applications from creating a new brush each
                // time.
                this.MouseOverBackground = new SolidColorBrush(Color.FromRgb(8, 84, 211));
            }

            if (this.MouseDownBackground == null)
            {
                // A pressed background set here is a local value and takes priority over any later
                // style setter for the same property.
                this.MouseDownBackground = new SolidColorBrush(Color.FromRgb(45, 138, 232));
            }
        }

        #endregion
    }
}
