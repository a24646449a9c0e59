using System.Collections.Generic;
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
    }
}
