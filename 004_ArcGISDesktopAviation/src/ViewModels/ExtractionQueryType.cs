using System;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
    /// <summary>
    /// Type of query details
    /// </summary>
    internal enum ExtractionQueryType
    {
        /// <summary>
        /// Simple query
        /// </summary>
        SIMPLE_QUERY = 0,

        /// <summary>
        /// Advanced query
        /// </summary>
        ADVANCED_QUERY = 1,
    }
}
