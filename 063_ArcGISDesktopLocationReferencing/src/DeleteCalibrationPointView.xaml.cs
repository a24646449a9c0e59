/*
 * Builds the delete calibration point view and passes the chosen point to its view model's
 * SetModelAsync, which the constructor does not await.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for DeleteCalibrationPointView.xaml
  /// </summary>
  internal partial class DeleteCalibrationPointView : BaseRouteEditView<DeleteCalibrationPointViewModel>
  {
    public DeleteCalibrationPointView(Models.CalibrationPointModel calibrationPointModel)
    {
      InitializeComponent();
      ViewModel.SetModelAsync(calibrationPointModel);
    }
  }
}
