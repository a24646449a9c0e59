using System.Collections.Generic;

// The engine's description of a knowledge graph's data model (its entity and relationship types),
// as this assembly's callers read it: plain declarations that the native engine fills.
namespace quaraRel
{
    public interface IDEGraphDataModel
    {
        IDEGraphEntityTypes GraphEntityTypes { get; }

        IDEGraphEntityTypes MetaEntityTypes { get; }

        IDEGraphRelationshipTypes GraphRelationshipTypes { get; }

        bool IsArcGISManaged { get; }

        bool IsStrict { get; }

        System.DateTime TimeStamp { get; }

        string OIDPropertyName { get; }

        string GlobalIDPropertyName { get; }

        IDEGraphEditorTrackingInfo EditorTrackingInfo { get; }

        IDEGraphSourceTypeValueBehaviors ProvenanceSourceTypeValues { get; }

        // The kind of identifier the graph gives its instances (a uniform identifier has a name).
        object IdentifierInfo { get; }
    }

    public interface IDEGraphEditorTrackingInfo
    {
        IDEGraphEditorTrackingSchema EditorTrackingSchema { get; }
    }

    // The names of the properties that hold who created and last edited an instance, and when.
    public interface IDEGraphEditorTrackingSchema
    {
        string CreatorProperty { get; }

        string CreateDateProperty { get; }

        string EditorProperty { get; }

        string EditDateProperty { get; }

        string CreatorPropertyAlias { get; }

        string CreateDatePropertyAlias { get; }

        string EditorPropertyAlias { get; }

        string EditDatePropertyAlias { get; }
    }

    public interface IDEGraphSourceTypeValueBehaviors
    {
        int Count { get; }

        IDEGraphSourceTypeValueBehavior this[int index] { get; }
    }

    // A provenance source type value and its behaviour; the callers read both as text.
    public interface IDEGraphSourceTypeValueBehavior
    {
        object Value { get; }

        object Behavior { get; }
    }

    public interface IDEGraphUniformIdentifier
    {
        string IdentifierName { get; }
    }

    public interface IDEGraphEntityTypes
    {
        IEnumerable<object> Names { get; }

        IDEGraphEntityType this[string name] { get; }
    }

    public interface IDEGraphRelationshipTypes
    {
        IEnumerable<object> Names { get; }

        IDEGraphRelationshipType this[string name] { get; }
    }

    public interface IDEGraphEntityType
    {
        string Name { get; }

        esriGraphNamedObjectTypeRole Role { get; }

        IGraphProperties Properties { get; }

        IIndexes Indexes { get; }

        bool HasOID { get; }

        string OIDPropertyName { get; }

        bool HasGlobalID { get; }

        string GlobalIDPropertyName { get; }
    }

    public interface IDEGraphRelationshipType
    {
        string Name { get; }

        esriGraphNamedObjectTypeRole Role { get; }

        IDEGraphEndPoints EndPoints { get; }

        IGraphProperties Properties { get; }

        IIndexes Indexes { get; }

        bool HasOID { get; }

        string OIDPropertyName { get; }

        bool HasGlobalID { get; }

        string GlobalIDPropertyName { get; }
    }

    public interface IDEGraphEndPoints
    {
        int Count { get; }

        IDEGraphEndPoint this[int index] { get; }
    }

    // One pair of entity types that a relationship type joins, by their names.
    public interface IDEGraphEndPoint
    {
        string OriginEntityType { get; }

        string DestinationEntityType { get; }
    }
}
