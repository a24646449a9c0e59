using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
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

        /// <summary>
        /// The services published for the scene's layers, set before the scene is published.
        /// </summary>
        public IList<WebSceneServiceItem> OperationalServiceItems { get; set; } = new List<WebSceneServiceItem>();

        /// <summary>
        /// The scene's basemap layers, read from the project's scene.
        /// </summary>
        public IList<WebLayerStub> BaseMapInfos { get; } = new List<WebLayerStub>();

        /// <summary>
        /// The project's extent, where the scene opens.
        /// </summary>
        public Envelope Extent { get; set; }
    }
}
