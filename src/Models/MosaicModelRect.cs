/*
 * Stores the four corner points of a quadrilateral as plain public fields, without change
 * notification, plus a WPF Visibility for showing it.
 */
using System.Windows;

namespace BrileRa.Models
{
    public class MosaicModelRect
    {
        public double TopLeftX;
        public double TopLeftY;
        public double TopRightX;
        public double TopRightY;
        public double LeftBottomX;
        public double LeftBottomY;
        public double BottomRightX;
        public double BottomRightY;

        public Visibility RectVisible;

        public MosaicModelRect()
        {
            // Doubles already default to 0; RectVisible is not set and keeps default(Visibility),
            // which is Visible.
            TopRightX = TopRightY = TopLeftX = TopLeftY = LeftBottomX = LeftBottomY = BottomRightX = BottomRightY = 0; 

        }
    }
}
