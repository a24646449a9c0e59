/*
 * Adapts a graph data model and its workspace connection to IGraphDomain. The constructor caches
 * the connection's reserved property names. Every type lookup or base-properties read builds a new
 * nested Group, which stands in for entity types, relationship types and property groups alike.
 * Base properties come from the first named type of each kind, keeping only reserved-name
 * properties and taking the group's name from the global ID field. Type lookups pair the type's
 * copied property list with the display property that the connection gives for that name.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A knowledge graph's domain read from its data model: the types' properties and display
  /// properties, and as base properties the reserved ones (global ID, object ID, editor tracking)
  /// that its first type of each kind carries. Read on the worker thread.
  /// </summary>
  internal sealed class GraphDomainOfDataModel : IGraphDomain
  {
    private readonly IDEGraphDataModel _dataModel;
    private readonly CIMWorkspaceConnection _dataConnection;
    private readonly HashSet<string> _reservedNames;

    public GraphDomainOfDataModel(IDEGraphDataModel dataModel, CIMWorkspaceConnection dataConnection)
    {
      _dataModel = dataModel;
      _dataConnection = dataConnection;
      // A null name list from the helper becomes an empty set, so no property counts as reserved
      // and both base groups come out empty.
      _reservedNames = new HashSet<string>(DataModelHelper.GetReservedPropertyNames(dataConnection) ?? new List<string>());
    }

    private sealed class Group : IGraphEntityType, IGraphRelationshipType, IGraphComplexProperty
    {
      public IReadOnlyList<IGraphProperty> Properties { get; init; }
      public string DisplayName { get; init; }
      public string Name { get; init; }
      public quaraRel.esriFieldType Type { get; init; }
    }

    private static List<IGraphProperty> PropertiesOf(IGraphProperties properties)
    {
      var list = new List<IGraphProperty>();
      // A null properties object counts as zero, so the result is an empty list rather than an
      // exception.
      for (int i = 0; i < (properties?.PropertyCount ?? 0); i++)
        list.Add(properties[i]);
      return list;
    }

    private IGraphPropertyGroup BaseProperties(IGraphProperties firstTypeProperties)
    {
      var properties = PropertiesOf(firstTypeProperties).Where(prop => _reservedNames.Contains(prop.Name)).ToList();
      // If no reserved property has the global ID field type, the group's Name is null and its
      // Type is the enum's default.
      var globalID = properties.FirstOrDefault(prop => prop.Type == quaraRel.esriFieldType.esriFieldTypeGlobalID);
      return new Group { Properties = properties, Name = globalID?.Name, Type = globalID?.Type ?? default };
    }

    public IGraphPropertyGroup EntityBaseProperties =>
      BaseProperties(EntityTypeNames.Select(name => _dataModel.GraphEntityTypes[name]?.Properties).FirstOrDefault());

    public IGraphPropertyGroup RelationshipBaseProperties =>
      BaseProperties(RelationshipTypeNames.Select(name => _dataModel.GraphRelationshipTypes[name]?.Properties).FirstOrDefault());

    public IEnumerable<string> EntityTypeNames => _dataModel?.GraphEntityTypes?.Names.Select(name => name?.ToString()) ?? Enumerable.Empty<string>();

    public IEnumerable<string> RelationshipTypeNames => _dataModel?.GraphRelationshipTypes?.Names.Select(name => name?.ToString()) ?? Enumerable.Empty<string>();

    public IGraphEntityType GetEntityType(string name) =>
      new Group { Properties = PropertiesOf(_dataModel.GraphEntityTypes[name]?.Properties), DisplayName = DataModelHelper.GetEntityDisplayProperty(_dataConnection, name) };

    public IGraphRelationshipType GetRelationshipType(string name) =>
      new Group { Properties = PropertiesOf(_dataModel.GraphRelationshipTypes[name]?.Properties), DisplayName = DataModelHelper.GetRelationshipDisplayProperty(_dataConnection, name) };
  }
}
