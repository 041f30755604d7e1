using GalaSoft.MvvmLight.Messaging;
using BrileRa.Models;
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class CameraView : UserControl
    {
        /// <summary>
        /// Loads the XAML markup; choosing a secondary camera or size is handed to the camera model.
        /// </summary>
        public CameraView()
        {
            InitializeComponent();
        }

        private void Subcap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.ViewModelLocator.Instance.Camera.SelectSubcap();
        }

        private void SubResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a running secondary camera is restarted; filling the lists must not start it.
            if (SubCameraSwitch.IsChecked == true)
                ViewModel.ViewModelLocator.Instance.Camera.SelectSubResolution();
        }
    }
}
