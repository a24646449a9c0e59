/*
 * Picks the DataTemplate for the raster function content area from the runtime type of the bound
 * item. The gallery, properties and share view models each map to their own settable template
 * property.
 */
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  class RFxContentTemplateSelector : DataTemplateSelector
  {
    public DataTemplate RasterFunctionGalleryTemplate { get; set; }

    public DataTemplate RasterFunctionPropertiesTemplate { get; set; }

    public DataTemplate ShareRFTTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return null;

      if (item is RasterFunctionsGalleryViewModel)
        return RasterFunctionGalleryTemplate;
      
      if (item is RFxPropertiesViewModel)
        return RasterFunctionPropertiesTemplate;

      if (item is ArcGIS.Desktop.DataSourcesRaster.RasterProcessing.ShareRFTViewModel)
        return ShareRFTTemplate;

      // Null items and items of any other type get no template from this selector.
      return null;
    }
  }
}
