namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for ExtendRouteView.xaml
  /// </summary>
  internal partial class ExtendRouteView : BaseRouteEditView<ExtendRouteViewModel>
  {
    public ExtendRouteView()
    {
      InitializeComponent();
      ViewModel.Init();
    }
  }
}
