using System;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer
{
    /// <summary>
    /// The imagery layer pane's details: its items are shared as imagery layers.
    /// </summary>
    internal class ImageryLayerSharingDetails : SharingDetailsBase
    {
        protected override IShareItemParameters CreateSharingParameters(IShareItem item, Uri portalUri) =>
            new ImageryLayerShareItemParameters(item, portalUri);
    }
}
