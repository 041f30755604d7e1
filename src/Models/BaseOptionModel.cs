/*
 * Base for selectable options, holding a label, a key string and an enabled flag. Each setter
 * raises PropertyChanged through MvvmLight's ObservableObject on every set, even when the value is
 * unchanged.
 */
using GalaSoft.MvvmLight;

namespace BrileRa.Models
{
    public class BaseOptionModel : ObservableObject
    {
        private string mDisplayName;
        private string mDisplayKey;
        private bool mItemIsEnable;

        public string DisplayName
        {
            get { return mDisplayName; }
            set
            {
                mDisplayName = value;
                RaisePropertyChanged(() => DisplayName);
            }
        }
        public string DisplayKey
        {
            get { return mDisplayKey; }
            set
            {
                mDisplayKey = value;
                RaisePropertyChanged(() => DisplayKey);
            }
        }
        public bool ItemIsEnable
        {
            get { return mItemIsEnable; }
            set
            {
                mItemIsEnable = value;
                RaisePropertyChanged(() => ItemIsEnable);
            }
        }

        public BaseOptionModel() : base()
        {
            // Only the two strings get defaults; ItemIsEnable keeps the bool default of false
            // until a caller sets it.
            mDisplayName = mDisplayKey = string.Empty;
        }
    }
}
