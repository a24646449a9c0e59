using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// The parameters of a web map: the services of its layers are published first and the
    /// web map item made of them; nothing is uploaded for the item itself.
    /// </summary>
    internal class WebMapShareItemParameters : ShareItemParametersBase
    {
        internal WebMapShareItemParameters(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog = false) : base(shareItem, portalUri, autoAddToCatalog)
        {
        }

        public override D2MServiceType ServiceType => D2MServiceType.Map;

        public override D2MUploadItemType UploadType => D2MUploadItemType.None;

        /// <summary>
        /// The services published for the map's layers, set before the map is published.
        /// </summary>
        public IList<WebMapServiceItem> OperationalServiceItems { get; set; } = new List<WebMapServiceItem>();
    }
}
