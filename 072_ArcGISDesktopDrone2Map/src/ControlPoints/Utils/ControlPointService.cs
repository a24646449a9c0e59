using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// The control point work of a workspace engine (linking, syncing and estimating control).
    /// </summary>
    internal abstract class ControlPointService
    {
        /// <summary>
        /// Writes the accuracies to the features of the control points in the feature class.
        /// </summary>
        internal abstract Task UpdateGcpFeaturesControlAccuracyAsync(string fcPath, IList<SpatialControlPoint> gcps, double xyAccuracy, double zAccuracy);

        /// <summary>
        /// Writes the control types of the control points to their features in the feature class.
        /// </summary>
        internal abstract Task UpdateGcpFeaturesControlTypeAsync(string fcPath, IList<SpatialControlPoint> gcps);

        /// <summary>
        /// The current project's spatial control points whose features are selected on the map.
        /// </summary>
        internal abstract Task<IList<SpatialControlPoint>> GetSelectedSpatialControlPointsAsync();

        /// <summary>
        /// True when the ground control point has a control photo of the photo's file name already
        /// (photos are copied into the point's own folder under their file names).
        /// </summary>
        internal virtual bool ControlPhotoExistsForControPoint(string photoPath, GroundControlPoint gcp)
        {
            string fileName = Path.GetFileName(photoPath);
            return gcp?.ImageSwatches?.Any(x => string.Equals(Path.GetFileName(x), fileName, StringComparison.OrdinalIgnoreCase)) == true;
        }
    }
}
