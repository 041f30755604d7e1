// Stand-in for the maker's ink-canvas helpers (ListHelper, ConstHelper), written from the drawing
// board's calls: ChangeViewBoxValue rescales what is drawn on an InkCanvas by a factor (strokes,
// pen sizes, and the children's places, sizes and font sizes), e.g. when the board is resized.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DorlanoScan.Core
{
    public static class ConstHelper
    {
        public const double CONST_DOUBLE_ZERO = 0d;
    }

    public static class ListHelper
    {
        public static void ChangeViewBoxValue(InkCanvas canvas, double scale)
        {
            canvas.Strokes.Transform(new Matrix(scale, 0, 0, scale, 0, 0), true);
            foreach (UIElement child in canvas.Children)
            {
                InkCanvas.SetLeft(child, InkCanvas.GetLeft(child) * scale);
                InkCanvas.SetTop(child, InkCanvas.GetTop(child) * scale);
                if (child is FrameworkElement element)
                {
                    element.Width *= scale;
                    element.Height *= scale;
                }
                if (child is TextBlock textBlock)
                    textBlock.FontSize *= scale;
                else if (child is Control control)
                    control.FontSize *= scale;
            }
        }
    }
}
