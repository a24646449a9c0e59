/*
 * Tile-layer share parameters for elevation layers. They pass item, LOD info, portal address and
 * catalog flag straight to the base and report an ImageServer service type.
 */
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using System;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer.Model
{
    internal class ElevationLayerShareItemParameters : TileLayerShareItemParameters
    {
        internal ElevationLayerShareItemParameters(IShareItem item, LodInfo lodInfo, Uri portalUri, bool autoAddToCatalog) 
            : base(item, lodInfo, portalUri, autoAddToCatalog) { }

        public override ServiceContracts.D2MServiceType ServiceType => ServiceContracts.D2MServiceType.ImageServer;
    }
}
