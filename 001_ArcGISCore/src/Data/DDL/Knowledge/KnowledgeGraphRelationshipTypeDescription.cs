using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.DDL.Knowledge
{
  /// <summary>
  /// The description of a relationship type of a knowledge graph, to be used in a create, modify or
  /// delete operation of the <see cref="SchemaBuilder"/>.
  /// </summary>
  public sealed class KnowledgeGraphRelationshipTypeDescription : KnowledgeGraphTypeDescription
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal KnowledgeGraphRelationshipTypeDescription() => _namedType = KnowledgeGraphNamedType.RelationshipType;

    /// <summary>Creates the description of a relationship type with the given name.</summary>
    public KnowledgeGraphRelationshipTypeDescription(string name) : base(name) => _namedType = KnowledgeGraphNamedType.RelationshipType;

    /// <summary>Creates the description of a relationship type with the given name and properties.</summary>
    public KnowledgeGraphRelationshipTypeDescription(string? name,
                                                     IEnumerable<KnowledgeGraphPropertyDescription>? propertyDescriptions)
      : this(name, propertyDescriptions, null) { }

    /// <summary>Creates the description of a relationship type with the given name, properties and shape.</summary>
    public KnowledgeGraphRelationshipTypeDescription(string? name,
                                                     IEnumerable<KnowledgeGraphPropertyDescription>? propertyDescriptions,
                                                     ShapeDescription? shapeDescription)
      : base(name, propertyDescriptions, shapeDescription) => _namedType = KnowledgeGraphNamedType.RelationshipType;

    /// <summary>Creates the description of an existing relationship type.</summary>
    public KnowledgeGraphRelationshipTypeDescription(ArcGIS.Core.Data.Knowledge.KnowledgeGraphRelationshipType relationshipType)
      : base(relationshipType.GetName(), relationshipType, null) => _namedType = KnowledgeGraphNamedType.RelationshipType;
  }
}
