/*
 * Backs a progress dialog that also acts as an IDialogResultable<string>: MaxCount and ProIndex
 * give the range and current step for a bound progress display, Message the text, and CloseCmd
 * runs the caller's CloseAction when one is set.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using HandyControl.Tools.Extension;
using System;

namespace BrileRa.ViewModel
{
    public class ProgressViewModel : ViewModelBase, IDialogResultable<string>
    {
        private Action closeAction;
        public Action CloseAction
        {
            get => closeAction;
            set => closeAction = value;
        }

        private string result;
        public string Result
        {
            get => result;
            set => Set(ref result, value);
        }

        private string message;
        public string Message
        {
            get => message;
            set => Set(ref message, value);
        }

        private double maxCount;
        public double MaxCount
        {
            get => maxCount;
            set => Set(ref maxCount, value);
        }

        /// <summary>
        /// Set notifies only on an actual change; nothing here keeps ProIndex within 0 to MaxCount.
        /// </summary>
        private double proIndex;
        public double ProIndex
        {
            get => proIndex;
            set => Set(ref proIndex, value);
        }

        public RelayCommand CloseCmd => new RelayCommand(() => closeAction?.Invoke());

        public ProgressViewModel()
        {

        }
    }
}
