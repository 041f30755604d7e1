/*
 * Wraps an image effect mode as a bindable option labelled through the enum's ValueString
 * extension. CreateOptionModel returns a fresh BlackAndWhite default, and CreateOptionModels lists
 * Original, GrayColor, BlackAndWhite and FilterColor in that order, so the default matches the
 * third entry by mode value.
 */
using BrileRa.Enums;
using BrileRa.Extension;
using System.Collections.ObjectModel;

namespace BrileRa.Models
{
    public class ImageEffectOptionModel : BaseOptionModel
    {
        private ImageEffect mImageEffectMode;

        public ImageEffect ImageEffectMode
        {
            get { return mImageEffectMode; }
            set
            {
                mImageEffectMode = value;
                RaisePropertyChanged(() => ImageEffectMode);
            }
        }

        /// <summary>
        /// Hides the settable base DisplayName; reading through BaseOptionModel gives the empty
        /// base value.
        /// </summary>
        public string DisplayName { get { return ImageEffectMode.ValueString();  } }

        public static ImageEffectOptionModel CreateOptionModel()
        {
            return new ImageEffectOptionModel() { ImageEffectMode = ImageEffect.BlackAndWhite };
        }
        public static ObservableCollection<ImageEffectOptionModel> CreateOptionModels()
        {
            return new ObservableCollection<ImageEffectOptionModel>() {
            new ImageEffectOptionModel(){ ImageEffectMode = ImageEffect.Original},
            new ImageEffectOptionModel(){ ImageEffectMode = ImageEffect.GrayColor},
            new ImageEffectOptionModel(){ ImageEffectMode = ImageEffect.BlackAndWhite},
            new ImageEffectOptionModel(){ ImageEffectMode = ImageEffect.FilterColor}};
        }
    }
}
