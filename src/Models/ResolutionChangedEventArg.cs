using System;

namespace BrileRa.Models
{
    /// <summary>
    /// Sent when a frame size takes effect; HandleViewModel lays the previews out by the new frame
    /// size in PreWidth and PreHeight.
    /// </summary>
    public class ResolutionChangedEventArg : EventArgs
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double PreWidth { get; set; }
        public double PreHeight { get; set; }
    }
}
