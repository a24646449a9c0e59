using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Geometry
{
    /// <summary>
    /// Geometry helpers of the drone projects.
    /// </summary>
    internal class GeometryUtils
    {
        public static GeometryUtils Instance { get; } = new GeometryUtils();

        /// <summary>
        /// The name of the default transformation between the spatial references for the extent
        /// (with the vertical one where asked); a composite transformation's steps are joined with
        /// " + ". Null when either is missing, they are the same or no transformation is needed.
        /// </summary>
        public string GetDefaultTransformationName(SpatialReference from, SpatialReference to, Envelope extentOfInterest, bool applyVerticalTransform)
        {
            if (from == null || to == null || SpatialReference.AreEqual(from, to, false, applyVerticalTransform))
                return null;
            var projection = applyVerticalTransform
                ? ProjectionTransformation.CreateWithVertical(from, to, extentOfInterest)
                : ProjectionTransformation.Create(from, to, extentOfInterest);
            return projection?.Transformation switch
            {
                GeographicTransformation geographic => geographic.Name,
                CompositeGeographicTransformation composite when composite.Transformations?.Count > 0 => string.Join(" + ", composite.Transformations.Select(x => x.Name)),
                HVDatumTransformation vertical => vertical.Name,
                _ => null
            };
        }

        /// <summary>
        /// The extent of the images' GPS positions in WGS84; null when no image has a position.
        /// </summary>
        public Task<Envelope> CalculateProjectImagesWgs84ExtentAsync(IEnumerable<ProjectImageInfo> images)
        {
            var located = images?.Where(x => x != null && x.HasGps).ToList() ?? new List<ProjectImageInfo>();
            if (located.Count == 0)
                return Task.FromResult<Envelope>(null);
            return QueuedTask.Run(() => EnvelopeBuilderEx.CreateEnvelope(
                located.Min(x => x.Longitude), located.Min(x => x.Latitude),
                located.Max(x => x.Longitude), located.Max(x => x.Latitude), SpatialReferences.WGS84));
        }
    }
}
