using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Stores one extended properties table.
    /// </summary>
    public class ExtendedPropertyTable
    {
        /// <summary>
        /// Name of the table.
        /// </summary>
        public string TableName { get; internal set; }

        /// <summary>
        /// Kept internal while TableName is public. The alias is for display only.
        /// </summary>
        internal string TableAlias { get; set; }

        /// <summary>
        /// Properties stored in the group.
        /// </summary>
        public List<JobProperty> Properties { get; internal set; }

        /// <summary>
        /// The Feature service properties of the table.
        /// </summary>
        public FeatureServiceProperties FeatureServiceProperties { get; internal set; }

        /// <summary>
        /// Marks tables backed by a feature service, whose FeatureServiceProperties are then
        /// expected to be set.
        /// </summary>
        internal bool IsFeatureServiceTable { get; set; }

        internal string FeatureServiceUniqueIdValue { get; set; }
    }
}
