// Stand-in for the HandyControl control library: sets up a dialog's view model. Initialize gives
// the dialog's content a new TContext as DataContext unless it already has one, lets an
// IDialogResultable close the dialog, and hands the view model to configure.
using System;
using System.Linq;
using System.Windows;
using HandyControl.Controls;

namespace HandyControl.Tools.Extension
{
    public static class DialogExtension
    {
        public static Dialog Initialize<TContext>(this Dialog dialog, Action<TContext> configure) where TContext : new()
        {
            var content = dialog.Content as FrameworkElement ?? dialog;
            if (!(content.DataContext is TContext context))
            {
                context = new TContext();
                content.DataContext = context;
            }
            var resultable = typeof(TContext).GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDialogResultable<>));
            resultable?.GetProperty(nameof(IDialogResultable<object>.CloseAction)).SetValue(context, new Action(dialog.Close));
            configure(context);
            return dialog;
        }
    }
}
