using System;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer
{
    /// <summary>
    /// The elevation layer pane's details: its items are shared as elevation layers.
    /// </summary>
    internal class ElevationLayerSharingDetails : SharingDetailsBase
    {
        protected override IShareItemParameters CreateSharingParameters(IShareItem item, Uri portalUri) =>
            new ElevationLayerShareItemParameters(item, LodInfoUtils.WebMercatorLodInfo, portalUri, false);
    }
}
