/*
 * Lists every OCRLanguage enum value as a bindable option, exposing both the enum member name and
 * a readable label from the ValueString extension.
 */
using DorlanoScan.Engine;
using BrileRa.Extension;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace BrileRa.Models
{
    public class LanguageOptionModel : BaseOptionModel
    {
        private OCRLanguage mLanguage;

        public OCRLanguage Language
        {
            get { return mLanguage; }
            set
            {
                mLanguage = value;
                RaisePropertyChanged(() => Language);
            }
        }

        /// <summary>
        /// The enum member name from ToString, an identifier kept apart from the readable label.
        /// </summary>
        public string InternalName { get { return Language.ToString(); } }

        public string DisplayName { get { return Language.ValueString(); } }

        public static ObservableCollection<LanguageOptionModel> CreateOptionModels()
        {
            // Enum.GetValues returns the values sorted by their underlying numbers, which sets the
            // collection order.
            var ocrlangs = Enum.GetValues(typeof(OCRLanguage)).OfType<OCRLanguage>().ToArray();
            var collection = new ObservableCollection<LanguageOptionModel>();
            foreach (var ocrlang in ocrlangs)
            {
                // Writes the backing field directly, so no PropertyChanged fires; no handler can
                // be attached to a new object yet.
                collection.Add(new LanguageOptionModel() { mLanguage = ocrlang });
            }
            return collection;
        }
    }
}
