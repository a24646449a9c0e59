#nullable enable
namespace ArcGIS.Desktop.Defense.ClearingGrids.Views.Options
{
  /// <summary>
  /// Interaction logic for ResetPageView.xaml
  /// </summary>
  public partial class ResetPageView
  {
    public ResetPageView()
    {
      // Loads this page's layout from markup before any named control is used.
      InitializeComponent();
    }
  }
}
