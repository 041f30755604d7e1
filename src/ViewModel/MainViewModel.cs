using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;
using BrileRa.Properties;
using System.Windows;

namespace BrileRa.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields are seeded in the constructor without raising change notifications, since
        /// no binding exists yet.
        /// </summary>
        private Key captureHotkeys;

        public Key CaptureHotkeys
        {
            get => captureHotkeys;
            set
            {
                captureHotkeys = value;
                RaisePropertyChanged(() => CaptureHotkeys);
            }
        }

        private ModifierKeys captureModifier;
        public ModifierKeys CaptureModifier
        {
            get => captureModifier;
            set
            {
                captureModifier = value;
                RaisePropertyChanged(() => CaptureModifier);
            }
        }

        /// <summary>
        /// Builds a new command per read; bindings keep whichever instance they first receive.
        /// </summary>
        public RelayCommand FastActionCommand => new RelayCommand(FastAction);
        private void FastAction()
        {
            // Sends a null payload; receivers registered on the ModuleHandleCapture token act on
            // the token alone.
            Messenger.Default.Send<object>(null, MessageToken.ModuleHandleCapture);
        }

        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
            // The stored hotkey is a Win32 virtual-key code, so it is converted to a WPF Key
            // before binding.
            captureHotkeys = KeyInterop.KeyFromVirtualKey((int)App.Settings.CaptureHotKey.Key);
            captureModifier = (ModifierKeys)App.Settings.CaptureHotKey.Modifiers;
        }
    }
}
