/*
 * Code-behind for a Grid-based picker control whose content is defined entirely in its paired
 * XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Interaction logic for LayerFeatureOutlinePickerControl.xaml
  /// </summary>
  public partial class LayerFeatureOutlinePickerControl : Grid
  {
    public LayerFeatureOutlinePickerControl()
    {
      // Builds the XAML-defined children; without this call the grid stays empty.
      InitializeComponent();
    }
  }
}
