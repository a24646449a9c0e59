/*
 * Holds a default basemap mode and a custom basemap item id as settings.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Map.Model {
    internal class BasemapSetting : PropertyChangedBase {
        public DefaultBasemapMode Mode { get; set; }

        public string CustomBasemapItemId { get; set; }
    }
}
