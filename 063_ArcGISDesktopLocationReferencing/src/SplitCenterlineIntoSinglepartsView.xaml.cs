/*
 * Builds the split-into-singleparts edit view; building it also makes its view model look up the
 * centerline layer to edit.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for SplitCenterlineIntoSinglepartsView.xaml
  /// </summary>
  internal partial class SplitCenterlineIntoSinglepartsView : BaseRouteEditView<SplitCenterlineIntoSinglepartsViewModel>
  {
    public SplitCenterlineIntoSinglepartsView()
    {
      InitializeComponent();
      ViewModel.Init();
    }
  }
}
