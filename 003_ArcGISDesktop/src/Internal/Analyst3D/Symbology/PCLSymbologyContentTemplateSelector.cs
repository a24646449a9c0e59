/*
 * Picks the WPF data template for a point cloud symbolizer view model by its runtime type. The
 * checks run in order and the first match wins. A null item or an unlisted type gets no template
 * from this selector.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
  
namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  internal class PCLSymbologyContentTemplateSelector : DataTemplateSelector
  {
    public DataTemplate PointCloudRGBRendererTemplate { get; set; }
    public DataTemplate PointCloudStretchRendererTemplate { get; set; }
    public DataTemplate PointCloudUniqueValueRendererTemplate { get; set; }
    public DataTemplate PointCloudClassBreaksRendererTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return null;

      if (item is PointCloudRGBSymbolizerViewModel)
        return PointCloudRGBRendererTemplate;
      else if (item is PointCloudStretchSymbolizerViewModel)
        return PointCloudStretchRendererTemplate;
      else if (item is PointCloudUniqueValueSymbolizerViewModel)
        return PointCloudUniqueValueRendererTemplate;
      else if (item is PointCloudClassBreaksSymbolizerViewModel)
        return PointCloudClassBreaksRendererTemplate;

      return null;
    }
  }
}
