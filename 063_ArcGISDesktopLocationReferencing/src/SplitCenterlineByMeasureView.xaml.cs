/*
 * Builds the split-by-measure edit view, then hands the given centerline split model to its view
 * model.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for SplitCenterlineByMeasureView.xaml
  /// </summary>
  internal partial class SplitCenterlineByMeasureView : BaseRouteEditView<SplitCenterlineByMeasureViewModel>
  {
    public SplitCenterlineByMeasureView(CenterlineSplitModel centerlineSplitModel)
    {
      InitializeComponent();
      ViewModel.SetModel(centerlineSplitModel);
    }
  }
}
