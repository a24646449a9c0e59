/*
 * Code-behind for the window that hosts the spatial filter dialog; it only loads its XAML-defined
 * content.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  ///  SpatialFilterView window.
  /// </summary>
  internal partial class SpatialFilterView : MetroWindow
  {
    public SpatialFilterView()
    {
      InitializeComponent();
    }
  }
}
