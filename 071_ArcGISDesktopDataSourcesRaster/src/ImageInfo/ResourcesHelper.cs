/*
 * Turns raw raster property keys into localized display names. A small local table is checked
 * first. Any key not found there is passed to RasterResourcesHelper.GetDisplayName, so the local
 * entries take priority over that helper's names.
 */
using ArcGIS.Desktop.Internal.Mapping.Raster;
using System;
using System.Collections.Generic;
using System.Data.Common;


namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  class ResourcesHelper
  {
    /// <summary>
    /// Lookup uses the default case-sensitive comparer, so "mode" does not match "Mode".
    /// "sensor_mode" and "Mode" share one label, as do "sensor_type" and "Type".
    /// </summary>
    static Dictionary<string, string> _dataSourcePropertyNames = new Dictionary<string, string>() { { "NorthAngle", DataSourcesRaster.LocalResources.ImageInformationResources.NorthAngle },
                                                                                                   { "UpAngle", DataSourcesRaster.LocalResources.ImageInformationResources.UpAngle },
                                                                                                   {"sensor_model", DataSourcesRaster.LocalResources.MensurationResources.SensorModel },
                                                                                                   {"sensor_mode", DataSourcesRaster.LocalResources.ImageInformationResources.SensorMode },
                                                                                                   { "Mode", DataSourcesRaster.LocalResources.ImageInformationResources.SensorMode },
                                                                                                   { "sensor_type", DataSourcesRaster.LocalResources.ImageInformationResources.SensorType },
                                                                                                   { "Type", DataSourcesRaster.LocalResources.ImageInformationResources.SensorType },
                                                                                                   {"image_domain", DataSourcesRaster.LocalResources.ImageInformationResources.ImageDomain },
                                                                                                   { "height_domain", DataSourcesRaster.LocalResources.ImageInformationResources.HeightDomain },
                                                                                                   {"SpatialReference", DataSourcesRaster.LocalResources.ImageInformationResources.SpatialReference } };

    public static string GetDisplayName(string key)
    {
        string value = key;
        // Example: "UpAngle" comes from this table, while "Foo" goes to the fallback. A null key
        // makes TryGetValue throw before any fallback.
        if (!_dataSourcePropertyNames.TryGetValue(key, out value))
        {
            return RasterResourcesHelper.GetDisplayName(key);
        }
        return value;
    }
  }       
}
