/*
 * Builds the edit calibration point view and loads the chosen point's measure and dates into its
 * view model.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for EditCalibrationPointView.xaml
  /// </summary>
  internal partial class EditCalibrationPointView : BaseRouteEditView<EditCalibrationPointViewModel>
  {
    public EditCalibrationPointView(Models.CalibrationPointModel calibrationPointModel)
    {
      InitializeComponent();
      ViewModel.SetModel(calibrationPointModel);
    }
  }
}
