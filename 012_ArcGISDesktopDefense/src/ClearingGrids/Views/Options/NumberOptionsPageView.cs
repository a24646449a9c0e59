#nullable enable
namespace ArcGIS.Desktop.Defense.ClearingGrids.Views.Options
{
  /// <summary>
  /// Interaction logic for NumberOptionsPageView.xaml
  /// </summary>
  public partial class NumberOptionsPageView
  {
    public NumberOptionsPageView()
    {
      // Loads the markup layout; code touching named controls must follow this call.
      InitializeComponent();
    }
  }
}
