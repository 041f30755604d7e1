// Stand-in for the HandyControl control library: a dialog's view model, with the result it gives
// back and the action that closes the dialog (set by DialogExtension.Initialize).
using System;

namespace HandyControl.Tools.Extension
{
    public interface IDialogResultable<T>
    {
        T Result { get; set; }

        Action CloseAction { get; set; }
    }
}
