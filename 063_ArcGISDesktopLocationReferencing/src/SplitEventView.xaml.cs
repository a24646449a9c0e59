namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for SplitEventView.xaml
  /// </summary>
  internal partial class SplitEventView : BaseRouteEditView<SplitEventViewModel>
  {
    public SplitEventView()
    {
      InitializeComponent();
    }
  }
}
