/*
 * Backs a message dialog: Message holds the text to show, Result the string handed back through
 * IDialogResultable, and CloseCommand calls whatever CloseAction the caller has supplied, doing
 * nothing while it is null.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using HandyControl.Tools.Extension;
using System;

namespace BrileRa.ViewModel
{
    public class DialogViewModel : ViewModelBase, IDialogResultable<string>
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
            // Set raises PropertyChanged only when the value differs.
            set => Set(ref result, value);
        }

        private string message;
        public string Message
        {
            get => message;
            set => Set(ref message, value);
        }

        public RelayCommand CloseCommand => new Lazy<RelayCommand>(() => new RelayCommand(() => closeAction?.Invoke())).Value;

        public DialogViewModel()
        {

        }
    }
}
