#nullable enable
namespace ArcGIS.Desktop.Defense.ClearingGrids.Views.Options
{
  /// <summary>
  /// Interaction logic for ReferenceGridPageView.xaml
  /// </summary>
  public partial class ReferenceGridPageView
  {
    public ReferenceGridPageView()
    {
      // Creates the page's controls from markup; nothing in the layout exists before this.
      InitializeComponent();
    }
  }
}
