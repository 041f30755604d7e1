using System;

namespace BrileRa.Models
{
    /// <summary>
    /// Pairs the new size with the previous size (PreWidth, PreHeight) so handlers can compute the
    /// scale.
    /// </summary>
    public class ResolutionChangedEventArg : EventArgs
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double PreWidth { get; set; }
        public double PreHeight { get; set; }
    }
}
