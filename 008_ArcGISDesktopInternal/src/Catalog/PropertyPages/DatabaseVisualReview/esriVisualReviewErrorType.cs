namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview
{
    /// <summary>
    /// A discriminator in IRow is set to these enumerations.
    /// The values are from ItemiInfo   esriTopologyEditor.esriVisualReviewErrorType
    /// </summary>
    internal enum esriVisualReviewErrorType
    {
        /// <summary>
        /// A missing feature needs to be added in a flagging error category
        /// </summary>
        esriMissingFeature,

        /// <summary>
        /// An extra feature is found in a flagging error category and need to be deleted
        /// </summary>
        esriAddFeature,

        /// <summary>
        /// One or more attributes on a feature are incorrectly set and need to be corrected
        /// </summary>
        esriChangeSubType,

        /// <summary>
        /// A feature was incorrectly rasterized and is missing too many raster cells (pixels) and needs to be deleted and re-rasterized
        /// </summary>
        esriDeleteFeature,

        /// <summary>
        /// A feature is in the wrong location and needs to be moved.
        /// </summary>
        esriMoveFeature,

        /// <summary>
        /// A multipoint shape (DCIW) has been digitized as a polygon and needs to be reshaped as a multipoint.
        /// </summary>
        esriReshapeArea,

        /// <summary>
        /// A multipoint shape (DCIW) has been digitized as a polgyon and needs to be reshaped as a multipoint.
        /// </summary>
        esriReshapeLine,

        /// <summary>
        /// An error was handled by a third-party, unmanaged error handler.
        /// </summary>
        esriCustomError,

        /// <summary>
        /// Unknown
        /// </summary>
        esriVRETUnknown = 99
    }
}
