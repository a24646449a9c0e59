using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal partial class ProHelper
    {
        /// <summary>
        /// The object IDs of the features of each layer (by URI) that intersect the geometry; layers that are no feature
        /// layer of an open map, and layers with no such feature, are left out. Runs on the worker thread.
        /// </summary>
        internal static List<(string LayerURI, List<long> OIDs)> QueryFeaturesFromGeometry(Geometry geometry, IEnumerable<string> layerUris)
        {
            var found = new List<(string LayerURI, List<long> OIDs)>();
            if (geometry == null || layerUris == null)
                return found;
            var filter = new SpatialQueryFilter { FilterGeometry = geometry, SpatialRelationship = SpatialRelationship.Intersects };
            foreach (var uri in layerUris)
            {
                var layer = uri.GetFeatureLayerFromURI();
                if (layer == null)
                    continue;
                var oids = new List<long>();
                using (var cursor = layer.Search(filter))
                    while (cursor.MoveNext())
                        using (var row = cursor.Current)
                            oids.Add(row.GetObjectID());
                if (oids.Count > 0)
                    found.Add((uri, oids));
            }
            return found;
        }
    }
}
