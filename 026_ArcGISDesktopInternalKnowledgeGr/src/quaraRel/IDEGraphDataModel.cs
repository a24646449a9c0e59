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

        IIndexes Indexes { get; }
    }

    public interface IDEGraphRelationshipType
    {
        string Name { get; }

        esriGraphNamedObjectTypeRole Role { get; }

        IDEGraphEndPoints EndPoints { get; }

        IIndexes Indexes { get; }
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
