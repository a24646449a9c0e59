namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interface for knowing if certain users actions are new, deleted, or has been modified.
    /// </summary>
    public interface ISupportCreationStates
    {
        /// <summary>
        /// The three flags are independent setters, so an item can be flagged new and deleted at
        /// the same time; consumers decide which one wins.
        /// </summary>
        public bool IsNew { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsModified { get; set; }

    }
}
