/*
 * Describes one camera as a bindable option: index, series, vendor and product identifiers,
 * dots-per-inch and image-format numbers, plus the DirectShow device entry it stands for. Every
 * setter stores the value and raises PropertyChanged with the name taken from the lambda, so bound
 * views refresh field by field.
 */
using DirectShowLib;
using GalaSoft.MvvmLight;

namespace BrileRa.Models
{
    public class CameraOptionModel : BaseOptionModel
    {
        private int mIndex;
        private string mSeries;
        private string mVenderId;
        private string mProductId;
        private int mDotsPerInch;
        private int mImageFormat;
        private DsDevice mDevice;

        /// <summary>
        /// No constructor here sets these fields, so the strings start null and the ints at 0 until
        /// assigned; only the inherited DisplayName and DisplayKey start empty.
        /// </summary>
        public int Index {
            get { return mIndex; }
            set
            {
                mIndex = value;
                RaisePropertyChanged(() => Index);
            }
        }

        public string Series
        {
            get { return mSeries; }
            set
            {
                mSeries = value;
                RaisePropertyChanged(() => Series);
            }
        }

        public string VenderId
        {
            get { return mVenderId; }
            set
            {
                mVenderId = value;
                RaisePropertyChanged(() => VenderId);
            }
        }

        public string ProductId
        {
            get { return mProductId; }
            set
            {
                mProductId = value;
                RaisePropertyChanged(() => ProductId);
            }
        }

        public int DotsPerInch
        {
            get { return mDotsPerInch; }
            set
            {
                mDotsPerInch = value;
                RaisePropertyChanged(() => DotsPerInch);
            }
        }

        public int ImageFormat
        {
            get { return mImageFormat; }
            set
            {
                mImageFormat = value;
                RaisePropertyChanged(() => ImageFormat);
            }
        }

        /// <summary>
        /// Only keeps the reference to the DirectShow device entry; nothing in this class creates,
        /// opens or releases it.
        /// </summary>
        public DsDevice Device
        {
            get { return mDevice; }
            set
            {
                mDevice = value;
                RaisePropertyChanged(() => Device);
            }
        }
    }
}
