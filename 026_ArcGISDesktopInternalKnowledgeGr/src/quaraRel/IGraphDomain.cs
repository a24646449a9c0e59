using System.Collections.Generic;

namespace quaraRel
{
    /// <summary>What a graph property is in its type (no file gives the number: 2204 of the knowledge graph's range; any other value is a plain property).</summary>
    public enum esriGraphPropertyDetailType
    {
        esriGraph_KeyProperty = 2204
    }

    /// <summary>Properties that stand together: a type's, or the base properties every entity or relationship has.</summary>
    public interface IGraphPropertyGroup
    {
        IReadOnlyList<IGraphProperty> Properties { get; }
    }

    /// <summary>A property group that is itself one property (a global ID of the graph, say).</summary>
    public interface IGraphComplexProperty
    {
        string Name { get; }

        esriFieldType Type { get; }
    }

    public interface IGraphEntityType : IGraphPropertyGroup
    {
        string DisplayName { get; }
    }

    public interface IGraphRelationshipType : IGraphPropertyGroup
    {
        string DisplayName { get; }
    }

    /// <summary>The types of a knowledge graph with their properties, and the base properties of its entities and relationships.</summary>
    public interface IGraphDomain
    {
        IGraphPropertyGroup EntityBaseProperties { get; }

        IGraphPropertyGroup RelationshipBaseProperties { get; }

        IEnumerable<string> EntityTypeNames { get; }

        IEnumerable<string> RelationshipTypeNames { get; }

        IGraphEntityType GetEntityType(string name);

        IGraphRelationshipType GetRelationshipType(string name);
    }
}
