using System.Windows.Controls;

namespace BrileRa.Controls
{
    /// <summary>
    /// The full-screen window's video surface: an image that shows the preview frame bound to it.
    /// </summary>
    public class DisplayHandle : Image
    {
    }
}
