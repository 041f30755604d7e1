/*
 * Wraps a barcode scan mode as a bindable option labelled through the enum's ValueString
 * extension. CreateOptionModel returns a fresh SingleBarcode default, and CreateOptionModels
 * builds three choices in the order SingleBarcode, MultiBarcode, URLAccess.
 */
using BrileRa.Enums;
using BrileRa.Extension;
using System.Collections.ObjectModel;

namespace BrileRa.Models
{
    public class BarcodeScanOptionModel : BaseOptionModel
    {
        private BarcodeScan mScanMode;

        public BarcodeScan ScanMode
        {
            get { return mScanMode; }
            set
            {
                mScanMode = value;
                RaisePropertyChanged(() => ScanMode);
            }
        }

        /// <summary>
        /// Derived from ScanMode on every read; it hides the base DisplayName, which stays empty,
        /// so read the label through this type.
        /// </summary>
        public string DisplayName { get { return ScanMode.ValueString(); } }

        public static BarcodeScanOptionModel CreateOptionModel()
        {
            return new BarcodeScanOptionModel() { ScanMode = BarcodeScan.SingleBarcode };
        }

        public static ObservableCollection<BarcodeScanOptionModel> CreateOptionModels()
        {
            return new ObservableCollection<BarcodeScanOptionModel>() {
            new BarcodeScanOptionModel() { ScanMode = BarcodeScan.SingleBarcode },
            new BarcodeScanOptionModel() { ScanMode = BarcodeScan.MultiBarcode },
            new BarcodeScanOptionModel() { ScanMode = BarcodeScan.URLAccess } };
        }
    }
}
