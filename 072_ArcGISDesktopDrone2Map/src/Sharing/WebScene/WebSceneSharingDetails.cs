using System;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.TileLayer.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.WebScene
{
    /// <summary>
    /// The web scene pane's details: each layer's item is shared as its own kind of layer (tile,
    /// scene or 3D tiles layer; the rest as feature layers, as the feature layer pane does), and
    /// the web scene made of them as a web scene.
    /// </summary>
    internal class WebSceneSharingDetails : SharingDetailsBase
    {
        protected override IShareItemParameters CreateSharingParameters(IShareItem item, Uri portalUri) => item switch
        {
            WebSceneShareItem => new WebSceneShareItemParameters(item, portalUri),
            TileLayerShareItem => new TileLayerShareItemParameters(item, LodInfoUtils.WebMercatorLodInfo, portalUri),
            GaussianSplatShareItem => new GaussianSplatsShareItemParameters(item, portalUri, false),
            SceneLayerMeshShareItem or SceneLayerPointCloudShareItem or SceneLayerDSMPointCloudShareItem => new SceneLayerShareItemParameters(item, portalUri),
            _ => new FeatureLayerShareItemParameters(item, portalUri)
        };
    }
}
