/*
 * A Button that adds four image sources for its normal, hover, pressed and disabled looks, each a
 * dependency property defaulting to null so styles and bindings can set them. Nothing in this
 * class chooses between them or reacts when they change; the code only stores the values for the
 * control's visual layer to read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BrileRa.Controls {
    /// <summary>
    /// TempFileItemButton.xaml 的交互逻辑
    /// </summary>
    public partial class TempFileItemButton : Button {

        /// <summary>
        /// Each registration uses plain null metadata with no change callback, so setting an image
        /// triggers no code in this class.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(TempFileItemButton), new PropertyMetadata(null));
        public static readonly DependencyProperty HoverSourceProperty = DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(TempFileItemButton), new PropertyMetadata(null));
        public static readonly DependencyProperty PressSourceProperty = DependencyProperty.Register("PressSource", typeof(ImageSource), typeof(TempFileItemButton), new PropertyMetadata(null));
        public static readonly DependencyProperty DisabledSourceProperty = DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(TempFileItemButton), new PropertyMetadata(null));

        public ImageSource Source {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        public ImageSource HoverSource {
            get { return (ImageSource)GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }
        public ImageSource PressSource {
            get { return (ImageSource)GetValue(PressSourceProperty); }
            set { SetValue(PressSourceProperty, value); }
        }
        public ImageSource DisabledSource {
            get { return (ImageSource)GetValue(DisabledSourceProperty); }
            set { SetValue(DisabledSourceProperty, value); }
        }

        public TempFileItemButton() {
            // Loads the companion XAML that defines the button's content.
            InitializeComponent();
        }
    }
}
