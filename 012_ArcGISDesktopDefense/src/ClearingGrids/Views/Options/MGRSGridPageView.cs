#nullable enable
namespace ArcGIS.Desktop.Defense.ClearingGrids.Views.Options
{
  /// <summary>
  /// Interaction logic for MGRSGridPageView.xaml
  /// </summary>
  public partial class MGRSGridPageView
  {
    public MGRSGridPageView()
    {
      // Builds the page from its markup; named controls stay null until this runs.
      InitializeComponent();
    }
  }
}
