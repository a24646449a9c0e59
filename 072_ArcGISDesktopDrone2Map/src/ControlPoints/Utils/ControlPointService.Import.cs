using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    using Geometry = ArcGIS.Core.Geometry.Geometry;

    internal abstract partial class ControlPointService
    {
        /// <summary>
        /// Brings the project's control points up to the image links the detection added: each
        /// point's count of links, the control saved when it changed.
        /// </summary>
        internal static Task EstimateDetectedControlAsync(IDroneProject project)
        {
            if (project?.ControlPointCollection == null)
                return Task.CompletedTask;
            var linkCounts = project.ImageLinksCollection.ImagePoints.Where(x => x?.ControlId != null)
                .GroupBy(x => x.ControlId).ToDictionary(x => x.Key, x => x.Count());
            bool changed = false;
            foreach (var point in project.ControlPointCollection.Points)
            {
                var count = linkCounts.TryGetValue(point.Id ?? string.Empty, out var n) ? n : 0;
                if (point.ImageLinks == count)
                    continue;
                point.UpdateImageLinkCount(count);
                changed = true;
            }
            if (changed)
                project.SaveGroundControl();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The image of the project (the current one when none is given) that has the file name of
        /// the link's image; null when it has none.
        /// </summary>
        internal ProjectImageInfo GetImageForImageLink(ImageLink link, IDroneProject project = null)
        {
            return GcpImporterExporter.FindProjectImage(link, project ?? Drone2MapModule.Instance.D2MService.CurrentD2MProject);
        }

        /// <summary>
        /// The ground control points that lie outside the area (the project area widened); with no
        /// area none is outside.
        /// </summary>
        internal async Task<GcpDistanceValidationResponse> ValidateGcpDistanceFromProjectAreaAsync(Geometry area, IList<GroundControlPoint> gcps)
        {
            var response = new GcpDistanceValidationResponse();
            if (area == null || area.IsEmpty)
                return response;
            foreach (var gcp in gcps ?? new List<GroundControlPoint>())
            {
                var point = await gcp.GetMapPointAsync();
                if (point != null && area.SpatialReference != null && point.SpatialReference != null
                    && !SpatialReference.AreEqual(point.SpatialReference, area.SpatialReference, false, false))
                    point = GeometryEngine.Instance.Project(point, area.SpatialReference) as MapPoint;
                if (point == null || !GeometryEngine.Instance.Contains(area, point))
                    response.InvalidControlPoints.Add(gcp);
            }
            return response;
        }
    }

    /// <summary>
    /// The control points a distance check found outside the project area.
    /// </summary>
    internal class GcpDistanceValidationResponse
    {
        public List<GroundControlPoint> InvalidControlPoints { get; } = new List<GroundControlPoint>();
    }
}
