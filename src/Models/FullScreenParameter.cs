/*
 * Holds the visibility of five controls that a WPF view binds to. Each setter stores the value and
 * raises PropertyChanged through MvvmLight's ObservableObject on every assignment, and the
 * constructor fixes the starting state.
 */
using System.Windows;
using GalaSoft.MvvmLight;

namespace BrileRa.Models
{
    public class FullScreenParameter : ObservableObject
    {
        private Visibility _rotateVisibility;
        public Visibility RotateVisibility
        {
            get { return _rotateVisibility; }
            set
            {
                _rotateVisibility = value;
                RaisePropertyChanged(() => RotateVisibility);
            }
        }
        private Visibility _originalVisibility;
        public Visibility OriginalVisibility
        {
            get { return _originalVisibility; }
            set
            {
                _originalVisibility = value;
                RaisePropertyChanged(() => OriginalVisibility);
            }
        }

        private Visibility _fitScreenVisibility;
        public Visibility FitScreenVisibility
        {
            get { return _fitScreenVisibility; }
            set
            {
                _fitScreenVisibility = value;
                RaisePropertyChanged(() => FitScreenVisibility);
            }
        }

        private Visibility _captureVisibility;

        public Visibility CaptureVisibility
        {
            get { return _captureVisibility; }
            set
            {
                _captureVisibility = value;
                RaisePropertyChanged(() => CaptureVisibility);
            }
        }
        private Visibility _videoButtonVisibility;
        public Visibility VideoButtonVisibility
        {
            get { return _videoButtonVisibility; }
            set
            {
                _videoButtonVisibility = value;
                RaisePropertyChanged(() => VideoButtonVisibility);
            }
        }

        /// <summary>
        /// Rotate, original-size and capture start Visible, while fit-screen starts Collapsed. The
        /// video button is Hidden, which in WPF keeps its layout space while not drawn, whereas
        /// Collapsed gives that space up.
        /// </summary>
        public FullScreenParameter()
        {
            RotateVisibility = Visibility.Visible;
            OriginalVisibility = Visibility.Visible;
            FitScreenVisibility = Visibility.Collapsed;
            CaptureVisibility = Visibility.Visible;
            VideoButtonVisibility = Visibility.Hidden;
        }
    }
}
