using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Stores one related properties table.
    /// </summary>
    public class RelatedPropertyTable
    {
        /// <summary>
        /// Name of the table.
        /// </summary>
        public string TableName { get; internal set; }

        /// <summary>
        /// Internal display alias that matches the table's public TableName.
        /// </summary>
        internal string TableAlias { get; set; }

        /// <summary>
        /// Rows stored in the table.
        /// </summary>
        public List<RelatedPropertyEntry> Entries { get; internal set; }

        /// <summary>
        /// The Feature service properties of the table.
        /// </summary>
        public FeatureServiceProperties FeatureServiceProperties { get; internal set; }

        internal bool IsFeatureServiceTable { get; set; }
    }

    /// <summary>
    /// Stores one entry in a related properties table.
    /// </summary>
    public class RelatedPropertyEntry
    {
        /// <summary>
        /// GUID of the entry.
        /// </summary>
        public string Id { get; internal set; }

        /// <summary>
        /// Date the entry was created.
        /// </summary>
        public string CreatedDate { get; internal set; }

        /// <summary>
        /// Properties stored in the row.
        /// </summary>
        public List<JobProperty> Properties { get; internal set; }

        /// <summary>
        /// Table details are copied onto each entry so one row can be handled without its parent
        /// table.
        /// </summary>
        internal string TableName { get; set; }

        internal string TableAlias { get; set; }

        /// <summary>
        /// Stored as a string, not an integer index.
        /// </summary>
        internal string EntryIndex { get; set; }

        internal string FeatureServiceUniqueIdValue { get; set; }

        internal bool IsFeatureServiceTable { get; set; }

    }
}
