/*
 * Wraps a compression setting as a bindable option whose label comes from the enum's ValueString
 * extension, with a factory that builds the list of choices.
 */
using BrileRa.Enums;
using BrileRa.Extension;
using System.Collections.ObjectModel;

namespace BrileRa.Models
{
    public class CompressionOptionModel : BaseOptionModel
    {
        private Compression mCompressionType;

        public Compression CompressionType
        {
            get { return mCompressionType; }
            set
            {
                mCompressionType = value;
                RaisePropertyChanged(() => CompressionType);
            }
        }

        /// <summary>
        /// Hides the base DisplayName and follows CompressionType on each read.
        /// </summary>
        public string DisplayName { get { return CompressionType.ValueString();  } }

        /// <summary>
        /// Returns four new items, Standard first, then Low, High and Disable_IHQC; the trailing
        /// comma in the initializer adds no fifth item.
        /// </summary>
        public static ObservableCollection<CompressionOptionModel> CreateOptionModels()
        {
            return new ObservableCollection<CompressionOptionModel>() {
            new CompressionOptionModel(){ CompressionType = Compression.Standard},
            new CompressionOptionModel(){ CompressionType = Compression.Low},
            new CompressionOptionModel(){ CompressionType = Compression.High},
            new CompressionOptionModel(){ CompressionType = Compression.Disable_IHQC},};
        }
    }
}
