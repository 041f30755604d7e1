/*
 * Declares an OCR screen view model with no state or commands.
 */
using GalaSoft.MvvmLight;

namespace BrileRa.ViewModel.SubForms
{
    /// <summary>
    /// OCR识别界面视图模型
    /// </summary>
    public class OCRProcessingViewModel : ViewModelBase
    {
        public OCRProcessingViewModel()
        {

        }
    }
}
