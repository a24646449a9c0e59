using System;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// The parameters of a web scene: the services of its layers are published first and the
    /// web scene item made of them; nothing is uploaded for the item itself.
    /// </summary>
    internal class WebSceneShareItemParameters : ShareItemParametersBase
    {
        internal WebSceneShareItemParameters(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog = false) : base(shareItem, portalUri, autoAddToCatalog)
        {
        }

        public override D2MServiceType ServiceType => D2MServiceType.Map;

        public override D2MUploadItemType UploadType => D2MUploadItemType.None;
    }
}
