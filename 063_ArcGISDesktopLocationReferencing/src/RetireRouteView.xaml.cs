namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for RetireRouteView.xaml
  /// </summary>
  internal partial class RetireRouteView : BaseRouteEditView<RetireRouteViewModel>
  {
    public RetireRouteView()
    {
      InitializeComponent();
      ViewModel.Init();
    }
  }
}
