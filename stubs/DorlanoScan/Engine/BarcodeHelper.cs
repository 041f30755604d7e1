// Stands in for the engine's barcode reader; decoding is done by ZXing.Net (BarcodeReader on a
// System.Drawing bitmap, trying harder and turned images).
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZXing;

namespace DorlanoScan.Engine
{
    public static class BarcodeHelper
    {
        private static readonly BarcodeFormat[] OneD =
        {
            BarcodeFormat.CODE_128, BarcodeFormat.CODE_39, BarcodeFormat.CODE_93, BarcodeFormat.CODABAR, BarcodeFormat.EAN_8,
            BarcodeFormat.EAN_13, BarcodeFormat.ITF, BarcodeFormat.UPC_A, BarcodeFormat.UPC_E, BarcodeFormat.RSS_14, BarcodeFormat.RSS_EXPANDED
        };

        private static readonly BarcodeFormat[] TwoD = { BarcodeFormat.QR_CODE, BarcodeFormat.DATA_MATRIX, BarcodeFormat.PDF_417, BarcodeFormat.AZTEC };

        /// <summary>
        /// Texts of the one-dimensional (oneD) or two-dimensional codes found; all of them when
        /// multiple is set, else at most one.
        /// </summary>
        public static List<string> Decoding(Image image, bool multiple, bool oneD)
        {
            return Decode(image, multiple, oneD ? OneD : TwoD);
        }

        public static List<string> DecodingCode128(Image image, bool multiple)
        {
            return Decode(image, multiple, BarcodeFormat.CODE_128);
        }

        public static List<string> DecodingQRCode(Image image, bool multiple)
        {
            return Decode(image, multiple, BarcodeFormat.QR_CODE);
        }

        private static List<string> Decode(Image image, bool multiple, params BarcodeFormat[] formats)
        {
            var reader = new BarcodeReader { AutoRotate = true };
            reader.Options.TryHarder = true;
            reader.Options.PossibleFormats = formats;
            var bmp = image as Bitmap ?? new Bitmap(image);
            try
            {
                var results = multiple ? reader.DecodeMultiple(bmp) : new[] { reader.Decode(bmp) };
                return (results ?? new Result[0]).Where(r => r != null).Select(r => r.Text).ToList();
            }
            finally
            {
                if (!ReferenceEquals(bmp, image))
                {
                    bmp.Dispose();
                }
            }
        }
    }
}
