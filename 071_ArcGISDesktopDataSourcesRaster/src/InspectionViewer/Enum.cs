using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// Tells whether a geometry was computed or came from the user.
    /// </summary>
    internal enum GeometrySource
    {
        /// <summary>
        /// Deterministically estimated.
        /// </summary>
        Estimated, // 0

        /// <summary>
        /// Provided by user.
        /// </summary>
        User, // 1
    }

    /// <summary>
    /// Type of the inspection features
    /// </summary>
    internal enum InspectionFeatureType
    {
        /// <summary>
        /// The explicit values fix each feature type's number; keep them if the values are stored.
        /// </summary>
        Inspection = 0,
        DistanceMeasurement = 1,
        HeightMeasurement = 2,
        AreaMeasurement = 3
    }
}
