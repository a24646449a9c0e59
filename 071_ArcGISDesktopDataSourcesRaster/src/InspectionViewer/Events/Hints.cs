using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
    #region InspectionFieldModifiedHint

    internal enum InspectionFieldModifiedHint
    {
        /// <summary>
        /// New field added to field collection
        /// </summary>
        Added,

        /// <summary>
        /// A field was removed from field collection
        /// </summary>
        Removed,

        /// <summary>
        /// Type of the field changed (lets say from Text to Integer)
        /// </summary>
        TypeChanged,

        /// <summary>
        /// Fields name changed
        /// </summary>
        Renamed,
    }

    #endregion InspectionFieldModifiedHint

    #region InspectionViewerSketchTypeHint

    /// <summary>
    /// Describes the current graphic overlay operation.
    /// </summary>
    internal enum InspectionViewerSketchType
    {
        /// <summary>
        /// defines distance measurement sketch phase.
        /// </summary>
        DistanceMeasurement,

        /// <summary>
        /// defines Area measurement sketch phase.
        /// </summary>
        AreaMeasurement,

        /// <summary>
        /// defines height measurement sketch phase.
        /// </summary>
        HeightMeasurement,

        /// <summary>
        /// defines the phase when user is prompted for marking inspection point.
        /// </summary>
        PointAdded,

        /// <summary>
        /// defines the phase when user is prompted for marking inspection AOI.
        /// </summary>
        AOIAdded,

        /// <summary>
        /// defines the phase when user is prompted for marking inspection Line.
        /// </summary>
        LineAdded,
    }

    #endregion InspectionViewerSketchTypeHint

    #region InpsectionTray Event

    /// <summary>
    /// Kinds of inspection tray events; None is 0 and means no event.
    /// </summary>
    internal enum InpsectionViewerEventHint
    {
        None = 0,
        FilterApplied,
        AllInspectionFeaturesDeleted,
        InspectionFeatureCreated,
        InspectionFeatureCreationFailed,
        InspectionFeatureDeleted,
        InspectionDeleted,
        InspectionCreated,
        InspectionLoaded,
        InspectionStateReset
    }

    #endregion InpsectionTray Event
}
