// Stands in for the engine's image file extension constants (compared with FileInfo.Extension).
namespace DorlanoScan.Core
{
    public static class ImageType
    {
        public const string JPG = ".jpg";
    }
}
