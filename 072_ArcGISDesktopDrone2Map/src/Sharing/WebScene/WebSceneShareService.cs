/*
 * Shares a web scene as a portal item through one lazily made instance. The web map definition
 * built by the base class is extended in place with scene keys: version, global viewing mode and
 * an empty ground. For web scene parameters, it also gets the scene's basemap layers and, when an
 * extent is given, a starting viewpoint. Any other parameters get no operational services and keep
 * the base definition's basemap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.Sharing.WebScene
{
    /// <summary>
    /// Publishes a global web scene item of the services its children published, over the
    /// basemap layers of the project's scene and opening at the project's extent.
    /// </summary>
    internal class WebSceneShareService : WebMapShareService
    {
        /// <summary>
        /// Lazy&lt;T&gt; by default makes the instance once, on the first read of Instance, even
        /// when threads race.
        /// </summary>
        private static readonly Lazy<WebSceneShareService> _instance = new Lazy<WebSceneShareService>(() => new WebSceneShareService());

        /// <summary>
        /// The new modifier hides the base Instance, so a caller typed as WebMapShareService gets
        /// the base instance, not this one.
        /// </summary>
        public static new WebSceneShareService Instance => _instance.Value;

        private WebSceneShareService()
        {
        }

        protected override string ItemTypeName => "Web Scene";

        protected override string CouldNotCreateItemMessage => Properties.Sharing.CouldNotCreateWebScene;

        protected override IEnumerable<WebMapServiceItem> GetOperationalServiceItems(IShareItemParameters parameters)
        {
            // Parameters of any other type, or a null list, give an empty sequence rather than
            // null.
            return (parameters as WebSceneShareItemParameters)?.OperationalServiceItems ?? Enumerable.Empty<WebMapServiceItem>();
        }

        internal override JObject CreateItemDefinition(IList<WebLayerStub> operationalLayers, IShareItemParameters parameters)
        {
            var definition = base.CreateItemDefinition(operationalLayers, parameters);
            definition["version"] = "1.0";
            definition["viewingMode"] = "global";
            definition["ground"] = new JObject { ["layers"] = new JArray() };
            // This cast assumes the base definition already holds a baseMap object; basemap layers
            // are replaced only for scene parameters.
            if (parameters is WebSceneShareItemParameters sceneParameters)
            {
                ((JObject)definition["baseMap"])["baseMapLayers"] = JArray.FromObject(sceneParameters.BaseMapInfos);
                // Without an extent, no initialState key is written at all.
                if (sceneParameters.Extent != null)
                {
                    definition["initialState"] = new JObject
                    {
                        ["viewpoint"] = new JObject { ["targetGeometry"] = JObject.Parse(sceneParameters.Extent.ToJson()) }
                    };
                }
            }
            return definition;
        }
    }
}
