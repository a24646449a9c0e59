using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for RepairDefaultView.xaml
  /// </summary>
  internal partial class RepairDefaultView :MetroWindow
  {
    /// <summary>
    /// Only loads the XAML; the data comes from the DataContext.
    /// </summary>
    public RepairDefaultView()
    {
      InitializeComponent();
    }
  }
}
