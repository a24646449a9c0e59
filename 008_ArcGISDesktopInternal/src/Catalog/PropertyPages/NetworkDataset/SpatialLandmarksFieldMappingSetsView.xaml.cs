/*
 * Code-behind for a Metro-styled window; the class adds nothing beyond loading its XAML layout.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Interaction logic for SpatialLandmarksFieldMappingSetsView.xaml
  /// </summary>
  public sealed partial class ManageSpatialLandmarksFieldMappingSetsView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    public ManageSpatialLandmarksFieldMappingSetsView()
    {
      // Loads the XAML markup; named elements from the markup stay null until this call runs.
      InitializeComponent();
    }
  }
}
