using System.Drawing;

namespace BrileRa.Models
{
    /// <summary>
    /// A captured image with its source and destination file names, carried in a CaptureImage
    /// message.
    /// </summary>
    public class HandleSelModel
    {
        public Bitmap SrcImage { get; set; }

        public string SrcFilName { get; set; }

        public string DesFilName { get; set; }
    }
}
