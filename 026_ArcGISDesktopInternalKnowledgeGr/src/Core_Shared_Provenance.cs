using System.Collections.Generic;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interface for the details view control viewmodel to implement so that its child control can
    /// get provenance related information from the parent view model
    /// </summary>
    public interface IProvenancePropertyParent : IProvenancePropertyNameHelper
    {
        /// <summary>
        /// Flag indicating that provenance property value are not all the same
        /// </summary>
        bool HasDifferentProperty { get; }

        /// <summary>
        /// Flag indicating that provenance editor values are not all the same
        /// </summary>
        bool HasDifferentEditor { get; }

        /// <summary>
        /// Flag indicating that provenance creator values are not all the same
        /// </summary>
        bool HasDifferentCreator { get; }

        /// <summary>
        /// Flag indicating that provenance last edit values are not all the same
        /// </summary>
        bool HasDifferentEditDate { get; }

        /// <summary>
        /// Flag indicating that provenance creation values are not all the same
        /// </summary>
        bool HasDifferentCreationDate { get; }

        /// <summary>
        /// Flag indicating that provenance comment values are not all the same
        /// </summary>
        bool HasDifferentComment { get; }

        /// <summary>
        /// Flag indicating that provenance Id are not all the same
        /// </summary>
        bool HasDifferentInstanceID { get; }

        /// <summary>
        /// Flag indicating if theprovenance record is different from other provenance record
        /// </summary>
        bool IsDifferentProvenanceRow { get; }

        /// <summary>
        /// Validate the given property against knowledge graph settings before applying the value
        /// </summary>
        /// <param name="property"></param>
        void ValidateValue(ProvenanceProperty property);
    }

    /// <summary>
    /// The names are mapped through IProvenancePropertyNameHelper, so the enum spelling is not the
    /// stored property name.
    /// </summary>
    public enum ProvenancePropertyNameEnum
    {
        Source,
        Creator,
        Creation_date,
        Editor,
        Last_edit,
        Comments,
        Pasted,
        Comment = Comments,
        InstanceId,
        SourceType,
        SourceName,
        TypeName,
        PropertyName,
        GlobalID,
        ObjectID,
    }

    public interface IProvenancePropertyNameHelper
    {
        /// <summary>
        /// Resolve property names through this method instead of from the enum text.
        /// </summary>
        string GetProvenancePropertyName(ProvenancePropertyNameEnum propertyNameEnum);
    }

    /// <summary>
    /// Holds the edited provenance values along with a backup of the source value.
    /// </summary>
    public interface IProvenancePropertyValues
    {
        public List<ProvenanceProperty> Values { get; set; }
        public ProvenanceSourceType? SelectedSourceType { get; set; }

        public KnowledgeGraphViewDetailsControlVM DetailsVM { get; }

        public string SourceDisplayExpression { get; set; }

        public ImageSource SourceDisplayIcon { get; set; }
        /// <summary>
        /// Use HasSourceBackUpValue to tell an unset backup apart from a backup whose value is
        /// null.
        /// </summary>
        object SourceBackupValue { get; set; }
        bool HasSourceBackUpValue { get; set; }

        /// <summary>
        /// Call this after changing Values or SelectedSourceType so that the expression and icon
        /// stay in step.
        /// </summary>
        void RefreshSourceExpressionRelatedValues();
    }
}
