using System;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    using Geometry = ArcGIS.Core.Geometry.Geometry;

    /// <summary>
    /// Answers about a project's area (the extent of its enabled images) and its defaults.
    /// </summary>
    internal class ProjectUtils
    {
        private static readonly Lazy<ProjectUtils> _instance = new Lazy<ProjectUtils>(() => new ProjectUtils());

        internal static ProjectUtils Instance => _instance.Value;

        /// <summary>
        /// True when the geometry meets the project area; a project without an area, or a null or
        /// empty geometry, meets none.
        /// </summary>
        internal async Task<bool> ProjectAreaIntersectsAsync(IDroneProject project, Geometry geometry)
        {
            if (project == null || geometry == null || geometry.IsEmpty)
                return false;
            var area = await project.GetProjectExtentAsync();
            if (area == null || area.IsEmpty)
                return false;
            var toCheck = geometry.SpatialReference != null && area.SpatialReference != null
                && !SpatialReference.AreEqual(geometry.SpatialReference, area.SpatialReference, false, false)
                ? GeometryEngine.Instance.Project(geometry, area.SpatialReference) : geometry;
            return GeometryEngine.Instance.Intersects(area, toCheck);
        }

        /// <summary>
        /// The project area in the spatial reference given (the project's when null), widened by the
        /// distance in that reference's units; null when the project has no area.
        /// </summary>
        internal async Task<Geometry> GetProjectAreaBufferedAsync(IDroneProject project, SpatialReference sr, double distance)
        {
            if (project == null)
                return null;
            var area = await project.GetProjectExtentAsync();
            if (area == null || area.IsEmpty)
                return null;
            Geometry inSr = sr != null && area.SpatialReference != null && !SpatialReference.AreEqual(sr, area.SpatialReference, false, false)
                ? GeometryEngine.Instance.Project(area, sr) : area;
            return GeometryEngine.Instance.Buffer(inSr, distance);
        }

        /// <summary>
        /// Color balancing of the image collection is on by default for projects of true color
        /// images; band images (multispectral, thermal, panchromatic) keep their values.
        /// </summary>
        internal bool IsDefaultImageCollectionColorBalanceForProject(IDroneProject project)
        {
            if (project == null)
                return false;
            return !(project.IsMultispectralProject || project.IsThermalProject || project.IsPanchromaticProject);
        }
    }
}
