/*
 * Wraps a name format mode as a bindable option labelled through the enum's ValueString extension.
 * CreateOptionModel returns a fresh Number default, and two factories build the general and
 * barcode lists of modes.
 */
using BrileRa.Enums;
using BrileRa.Extension;
using System.Collections.ObjectModel;

namespace BrileRa.Models
{
    public class NameFormatOptionModel : BaseOptionModel
    {
        private NameFormat mNameFormatMode;

        public NameFormat NameFormatMode
        {
            get { return mNameFormatMode; }
            set
            {
                mNameFormatMode = value;
                RaisePropertyChanged(() => NameFormatMode);
            }
        }

        /// <summary>
        /// Hides the base DisplayName and is recomputed from NameFormatMode on each read.
        /// </summary>
        public string DisplayName { get { return NameFormatMode.ValueString(); } }

        /// <summary>
        /// Number heads both lists, so the default has a matching mode in either one.
        /// </summary>
        public static NameFormatOptionModel CreateOptionModel()
        {
            return new NameFormatOptionModel() { NameFormatMode = NameFormat.Number };
        }
        /// <summary>
        /// Three modes, Number, DateTime and NoSuffix; NoSuffix sits at index 2 here but at index 3
        /// in the barcode list.
        /// </summary>
        public static ObservableCollection<NameFormatOptionModel> CreateOptionModels()
        {
            return new ObservableCollection<NameFormatOptionModel>() {
            new NameFormatOptionModel(){ NameFormatMode = NameFormat.Number},
            new NameFormatOptionModel(){ NameFormatMode = NameFormat.DateTime},
            new NameFormatOptionModel(){ NameFormatMode = NameFormat.NoSuffix}};
        }
        /// <summary>
        /// Adds BarCode between DateTime and NoSuffix, so code should pick entries by
        /// NameFormatMode rather than by position.
        /// </summary>
        public static ObservableCollection<NameFormatOptionModel> CreateBarcodeOptionModels()
        {
            return new ObservableCollection<NameFormatOptionModel>() {
            new NameFormatOptionModel(){ NameFormatMode = NameFormat.Number},
            new NameFormatOptionModel(){ NameFormatMode = NameFormat.DateTime},
            new NameFormatOptionModel(){ NameFormatMode = NameFormat.BarCode},
            new NameFormatOptionModel(){ NameFormatMode = NameFormat.NoSuffix}};
        }

    }
}
