using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon.LasPointsSelection
{
  /// <summary>
  /// The settings overlay of the LAS cluster selection tool (its data context is the tool's overlay view model).
  /// </summary>
  internal partial class LasClusterSelectionOverlayView : UserControl
  {
    public LasClusterSelectionOverlayView()
    {
      InitializeComponent();
    }
  }
}
