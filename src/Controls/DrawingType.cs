/*
 * Names the drawing modes, from None and Select through the pen, text and shape tools to Erase and
 * Clear.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BrileRa.Controls
{
    public enum DrawingType
    {
        None,
        Select,
        Pen,
        Text,
        Line,
        Arrow,
        Rectangle,
        Circle,
        Ray,
        Erase,
        Clear
    }
}
