/*
 * Holds a font family name as a bindable option and treats two options as equal when their family
 * strings match.
 */
using GalaSoft.MvvmLight;

namespace BrileRa.Models
{
    public class FontOptionModel : BaseOptionModel
    {
        private string mFontFamily;

        public string FontFamily
        {
            get { return mFontFamily; }
            set
            {
                mFontFamily = value;
                RaisePropertyChanged(() => FontFamily);
            }
        }

        /// <summary>
        /// Comparison is ordinal and case-sensitive; a null FontFamily on the other model throws
        /// NullReferenceException, while a null one on this instance only yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (null == obj) return false;
            return (obj is FontOptionModel) && ((obj as FontOptionModel).FontFamily.Equals(FontFamily));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
