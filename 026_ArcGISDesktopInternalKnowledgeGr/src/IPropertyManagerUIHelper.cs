namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// The mask properties are read-only, while the names and titles can be set by the owning view.
    /// </summary>
    public interface IPropertyManagerUIHelper
    {
        /// <summary>
        /// Title to use for property names and types
        /// </summary>
        string EntityNameTitle { get; set; }

        /// <summary>
        /// Defines the entity names to use
        /// </summary>
        string EntityName { get; set; }

        /// <summary>
        /// Entity type name to use
        /// </summary>
        string EntityTypeNameMask { get; }

        /// <summary>
        /// Title to use for relationship names and types
        /// </summary>
        string RelationshipNameTitle { get; set; }

        /// <summary>
        /// Defines names of relationship to use
        /// </summary>
        string RelationshipName { get; set; }

        /// <summary>
        /// Defines the relationship type names to be use
        /// </summary>
        string RelationshipTypeNameMask { get; }

        /// <summary>
        /// Property collection to use for the property manangement controls.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<PropertyDataHolder> ListofPropertyDataHolder { get; set; }
    }
}
