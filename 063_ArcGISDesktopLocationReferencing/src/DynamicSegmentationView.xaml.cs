/*
 * Builds the dynamic segmentation view and has its view model load the networks, routes and event
 * layers at once.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for DynamicSegmentationView.xaml
  /// </summary>
  internal partial class DynamicSegmentationView : BaseRouteEditView<DynamicSegmentationViewModel>
  {
    public DynamicSegmentationView()
    {
      InitializeComponent();
      ViewModel.Init();
    }
  }
}
