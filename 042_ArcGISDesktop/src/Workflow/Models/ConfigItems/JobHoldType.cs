namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    /// <summary>
    /// Created only within this assembly. Description stays publicly settable.
    /// </summary>
    internal class JobHoldType
    {
        internal JobHoldType()
        { }

        /// <summary>
        /// ID uniquely identifying the job hold type.
        /// </summary>
        public int ID { get; internal set; }

        /// <summary>
        /// The job hold type name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The job hold type description.
        /// </summary>
        public string Description { get; set; }
    }
}
