/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout through
 * InitializeComponent; it holds no state or behaviour of its own.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for MetadataDataStoreView.xaml
  /// </summary>
  public partial class MetadataDataStoreView : UserControl
  {
    public MetadataDataStoreView() {
      InitializeComponent();
    }
  }
}
