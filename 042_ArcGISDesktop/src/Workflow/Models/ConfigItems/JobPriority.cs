namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    /// <summary>
    /// Job priority with name and description
    /// </summary>
    public sealed class JobPriority
    {
        /// <summary>
        /// Value is the numeric level used to order priorities. Name and Description are for
        /// display.
        /// </summary>
        internal JobPriority(int priorityValue, string name, string description)
        {
            Value = priorityValue;
            Name = name;
            Description = description;
        }

        /// <summary>
        /// The prioritity level description.
        /// </summary>
        public string Description { get; internal set; }

        /// <summary>
        /// The priority level in words.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The priority level defined as a number.
        /// </summary>
        public int Value { get; internal set; }
    }
}
