// Stands in for the engine's watermark settings enums; the watermark drawing itself is in
// DorlanoScan.Engine.BitmapProcessExtensions (InsertTextWatermark / InsertImageWatermark).
namespace DorlanoScan.Core
{
    public enum WatermarkStyle
    {
        Single,
        WSOblique,
        WSHorzontal,
        WSHorzontalDouble,
        WSHorzontalTriple
    }

    /// <summary>
    /// WPTL/WPNW/WPTR top left/centre/right, WPML/WPNH/WPMR middle row, WPBL/WPSW/WPBR bottom row,
    /// Center the middle, WPSH fills the image.
    /// </summary>
    public enum WatermarkPosition
    {
        Center,
        WPTL,
        WPNW,
        WPTR,
        WPML,
        WPNH,
        WPMR,
        WPBL,
        WPSW,
        WPSH,
        WPBR
    }
}
