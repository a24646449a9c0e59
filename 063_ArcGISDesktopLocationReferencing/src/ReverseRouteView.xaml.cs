namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for ReverseRouteView.xaml
  /// </summary>
  internal partial class ReverseRouteView : BaseRouteEditView<ReverseRouteViewModel>
  {
    public ReverseRouteView()
    {
      InitializeComponent();
      ViewModel.Init();
    }
  }
}
