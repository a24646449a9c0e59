using System;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// The parameters of an item shared as a hosted feature layer: its feature classes are uploaded
    /// in a file geodatabase and published as a feature service.
    /// </summary>
    internal class FeatureLayerShareItemParameters : ShareItemParametersBase
    {
        internal FeatureLayerShareItemParameters(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog = false) : base(shareItem, portalUri, autoAddToCatalog)
        {
        }

        public override D2MServiceType ServiceType => D2MServiceType.FeatureServer;

        public override D2MUploadItemType UploadType => D2MUploadItemType.FileGeodatabase;
    }
}
