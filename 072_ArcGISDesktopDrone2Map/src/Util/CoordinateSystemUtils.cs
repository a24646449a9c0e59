using System.Collections.Generic;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Helpers of coordinate systems: the transformations between two of them and the name of a
    /// vertical one.
    /// </summary>
    internal class CoordinateSystemUtils
    {
        public static CoordinateSystemUtils Instance { get; } = new CoordinateSystemUtils();

        /// <summary>
        /// The name of the spatial reference's vertical coordinate system (as its VERTCS well-known
        /// text names it); empty when it has none.
        /// </summary>
        public string QueryVerticalCoordinateSystemName(SpatialReference spatialReference)
        {
            if (spatialReference == null || !spatialReference.HasVcs || string.IsNullOrWhiteSpace(spatialReference.VcsWkt))
                return string.Empty;
            var match = System.Text.RegularExpressions.Regex.Match(spatialReference.VcsWkt, "^\\s*VERTCS\\[\"([^\"]*)\"");
            return match.Success ? match.Groups[1].Value : string.Empty;
        }

        /// <summary>
        /// The transformations from one coordinate system to the other (the default one first);
        /// none where either is missing or they are the same.
        /// </summary>
        public IReadOnlyList<ProjectionTransformation> GetTransformations(SpatialReference from, SpatialReference to)
        {
            var transformations = new List<ProjectionTransformation>();
            if (from == null || to == null || SpatialReference.AreEqual(from, to, false, false))
                return transformations;
            transformations.Add(ProjectionTransformation.Create(from, to));
            return transformations;
        }
    }
}
