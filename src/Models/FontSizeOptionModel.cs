/*
 * Holds an integer font size as a bindable option, raising PropertyChanged whenever it is set.
 */
using GalaSoft.MvvmLight;

namespace BrileRa.Models
{
    public class FontSizeOptionModel : BaseOptionModel
    {
        private int mFontSize;

        public int FontSize
        {
            get { return mFontSize; }
            set
            {
                mFontSize = value;
                RaisePropertyChanged(() => FontSize);
            }
        }
    }
}
