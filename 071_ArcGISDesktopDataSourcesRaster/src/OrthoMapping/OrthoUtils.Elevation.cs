using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  static partial class OrthoUtils
  {
    /// <summary>
    /// Puts an elevation source picker into the settings under <paramref name="pickerName"/>: it lists the map's raster,
    /// mosaic and image service layers (and the page's own options), and the layer or raster chosen (or browsed, where
    /// browsing is allowed) is written to the settings under <paramref name="proxyName"/>.
    /// </summary>
    public static void AddElevationSourcePicker(ObservableDynamicObject settings, string proxyName, string pickerName,
      Func<IReadOnlyDictionary<object, string>> customOptions, bool canBrowse, string caption)
    {
      if (!settings.HasDynamicMember(proxyName))
        settings[proxyName] = string.Empty;
      LayerListViewModel picker = null;
      var browseCommand = canBrowse ? new RelayCommand(() =>
      {
        var item = RFxEditorUtils.ShowRasterBrowser(null, false, caption, true)?.FirstOrDefault();
        if (item == null)
          return;
        picker.TextInput = item.Path;
        settings[proxyName] = item.Path;
      }, true) : null;
      picker = new LayerListViewModel((o, uri) => settings[proxyName] = uri,
        new List<Predicate<Layer>> { ActiveViewLayerListBuilder.IsRasterLayer, ActiveViewLayerListBuilder.IsMosaicLayer, ActiveViewLayerListBuilder.IsImageServiceLayer },
        browseCommand, caption, string.Empty, "_" + pickerName, "_" + pickerName + "Browse", string.Empty, customOptions, string.Empty);
      settings[pickerName] = picker;
    }
  }
}
