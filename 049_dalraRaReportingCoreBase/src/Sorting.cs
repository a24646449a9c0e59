using System;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Represents information about a sorting.
    /// </summary>
    public struct Sorting
    {
        /// <summary>
        /// Gets or sets the field that will be used for sorting.
        /// </summary>
        public FieldReference Field { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        public SortOrder Order { get; set; }

        /// <summary>
        /// Gets or sets the expected type of the field — i.e. "System.String".
        /// </summary>
        /// <remarks>
        /// If the expected type is not known, use a null reference.
        /// </remarks>
        public string DataType { get; set; }
    }
}
