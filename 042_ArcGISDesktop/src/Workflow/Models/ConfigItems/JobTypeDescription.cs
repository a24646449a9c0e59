namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    /// <summary>
    /// Information about a job type in the system, returned by jobtypes external service 
    /// </summary>
    public sealed class JobTypeDescription
    {
        /// <summary>
        /// AutoExecuteOnCreate defaults to false when the caller leaves it out.
        /// </summary>
        internal JobTypeDescription(string id, string name, string category, string description, bool autoExecuteOnCreate = false)
        {
            this.ID = id;
            this.Name = name;
            this.Category = category;
            this.Description = description;
            this.AutoExecuteOnCreate = autoExecuteOnCreate;
        }

        /// <summary>
        /// ID of the job type - matches ID on Server
        /// </summary>
        public string ID { get; internal set; }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The category.
        /// </summary>
        public string Category { get; internal set; }

        /// <summary>
        /// The description.
        /// </summary>
        public string Description { get; internal set; }

        /// <summary>
        /// Should the job be executed automatically after creation.
        /// </summary>
        public bool AutoExecuteOnCreate { get; internal set; }
    }
}
