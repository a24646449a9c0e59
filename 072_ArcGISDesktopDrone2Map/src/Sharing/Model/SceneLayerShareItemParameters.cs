using System;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// The parameters of an item shared as a scene layer: its scene layer package is uploaded and
    /// published as a scene service.
    /// </summary>
    internal class SceneLayerShareItemParameters : ShareItemParametersBase
    {
        internal SceneLayerShareItemParameters(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog = false) : base(shareItem, portalUri, autoAddToCatalog)
        {
        }

        public override D2MServiceType ServiceType => D2MServiceType.SceneServer;

        public override D2MUploadItemType UploadType => D2MUploadItemType.ScenePackage;
    }
}
