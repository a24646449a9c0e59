using System;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer
{
    /// <summary>
    /// The feature layer pane's details: its items are shared as feature layers.
    /// </summary>
    internal class FeatureLayerSharingDetails : SharingDetailsBase
    {
        protected override IShareItemParameters CreateSharingParameters(IShareItem item, Uri portalUri) =>
            new FeatureLayerShareItemParameters(item, portalUri);
    }
}
