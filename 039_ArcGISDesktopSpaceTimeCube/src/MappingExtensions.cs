using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>The mapping calls this part makes that the mapping part does not hold, written from their callers.</summary>
    internal static class MappingExtensions
    {
        /// <summary>The union of the layer's selected features, or of those in the view's extent (Visible), or of all.</summary>
        internal static Geometry GetFeatureOutline(this FeatureLayer layer, MapView mapView, FeatureOutlineType type)
        {
            var geometries = new List<Geometry>();
            var filter = type == FeatureOutlineType.Visible && mapView?.Extent != null
                ? new SpatialQueryFilter { FilterGeometry = mapView.Extent, SpatialRelationship = SpatialRelationship.Intersects }
                : null;
            using (var cursor = type == FeatureOutlineType.Selection ? layer.GetSelection().Search() : layer.Search(filter))
            {
                while (cursor.MoveNext())
                    using (var feature = cursor.Current as Feature)
                        if (feature?.GetShape() != null)
                            geometries.Add(feature.GetShape());
            }
            return geometries.Count == 0 ? null : GeometryEngine.Instance.Union(geometries);
        }

        /// <summary>The values of the variable from the given element index along the cube's first dimension.</summary>
        internal static object[] GetValuesByDimIndex(this INetCDFService service, string workspacePath, string variable, long startingValueIndex)
            => service.GetValuesByDimIndex(workspacePath, variable, startingValueIndex, 0);
    }
}
