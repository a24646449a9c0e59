/*
 * Hosts the calibration panel's map control and passes it to whichever view model becomes the data
 * context, after releasing it from the previous view model.
 */
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.RadiometricCalibration.ContentProviders
{
    /// <summary>
    /// Interaction logic for RadiometricCalibrationPanelView.xaml
    /// </summary>
    internal partial class RadiometricCalibrationPanelView : UserControl
    {
        public RadiometricCalibrationPanelView()
        {
            InitializeComponent();
            DataContextChanged += OnRadiometricCalibrationViewDataContextChanged;
        }
        ~RadiometricCalibrationPanelView()
        {
            DataContextChanged -= OnRadiometricCalibrationViewDataContextChanged;
        }

        private async void OnRadiometricCalibrationViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old view model is reset before the new one receives _mapControl; if either value
            // is null or not a RadiometricCalibrationPanelViewModel, its step is skipped.
            if (e.OldValue is RadiometricCalibrationPanelViewModel oldViewModel)
                oldViewModel.ResetMapViewer();

            if (e.NewValue is RadiometricCalibrationPanelViewModel newViewModel)
                await newViewModel.SetMapViewerAsync(_mapControl);
        }

    }
}
