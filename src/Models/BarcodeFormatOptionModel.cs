/*
 * Wraps a barcode format enum value as a bindable option whose label is read from the enum's
 * ValueString extension. CreateOptionModel returns a fresh D1Barcode default, and
 * CreateOptionModels builds the fixed two-entry list, D1Barcode then D2Barcode, for a selector.
 */
using BrileRa.Enums;
using BrileRa.Extension;
using System.Collections.ObjectModel;

namespace BrileRa.Models
{
    public class BarcodeFormatOptionModel : BaseOptionModel
    {
        private BarcodeFormat mBarCodeFormat;

        public BarcodeFormat BarCodeFormat
        {
            get { return mBarCodeFormat; }
            set
            {
                mBarCodeFormat = value;
                RaisePropertyChanged(() => BarCodeFormat);
            }
        }

        /// <summary>
        /// Computed on each read, and it hides the base DisplayName, so code holding this object as
        /// BaseOptionModel reads the empty base value instead.
        /// </summary>
        public string DisplayName { get { return BarCodeFormat.ValueString(); } }

        public static BarcodeFormatOptionModel CreateOptionModel()
        {
            return new BarcodeFormatOptionModel() { BarCodeFormat = BarcodeFormat.D1Barcode };
        }

        public static ObservableCollection<BarcodeFormatOptionModel> CreateOptionModels()
        {
            return new ObservableCollection<BarcodeFormatOptionModel>() {
            new BarcodeFormatOptionModel() { BarCodeFormat = BarcodeFormat.D1Barcode },
            new BarcodeFormatOptionModel() { BarCodeFormat = BarcodeFormat.D2Barcode } };
        }
    }
}
