using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Reads an ID set (object IDs by entity or relationship type name) against the graph's data
  /// model, for the link chart's content changes and the layer ID set checks.
  /// </summary>
  internal static class KGHelper
  {
    /// <summary>
    /// The set's valid type names and object IDs, and the names the data model lacks. A set that
    /// names types without any object ID stands for those types whole (byType, one name each);
    /// otherwise the names and IDs come as parallel lists, a name for each ID.
    /// </summary>
    internal static (bool byType, List<string> typeNames, List<long> oids, List<string> invalidTypeNames) DecodeKGNamedTypeSet(
      CIMWorkspaceConnection workspaceConnection, Dictionary<string, List<long>> oidsByType)
    {
      var typeNames = new List<string>();
      var oids = new List<long>();
      var invalid = new List<string>();
      if (oidsByType == null || oidsByType.Count == 0)
        return (true, typeNames, oids, invalid);

      var known = new HashSet<string>(DataModelHelper.GetDataModelEntityTypeNames(workspaceConnection) ?? Array.Empty<string>(), StringComparer.OrdinalIgnoreCase);
      known.UnionWith(DataModelHelper.GetDataModelRelationshipTypeNames(workspaceConnection) ?? Array.Empty<string>());

      bool byType = oidsByType.Values.All(ids => ids == null || ids.Count == 0);
      foreach (var (typeName, ids) in oidsByType)
      {
        if (!known.Contains(typeName))
        {
          invalid.Add(typeName);
          continue;
        }
        if (byType)
        {
          typeNames.Add(typeName);
          continue;
        }
        foreach (var oid in ids ?? new List<long>())
        {
          typeNames.Add(typeName);
          oids.Add(oid);
        }
      }
      return (byType, typeNames, oids, invalid);
    }

    internal static (bool byType, List<string> typeNames, List<long> oids, List<string> invalidTypeNames) DecodeKGNamedTypeSet(
      KnowledgeGraphLayer layer, Dictionary<string, List<long>> oidsByType) =>
      DecodeKGNamedTypeSet(Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(layer.GetDataConnection()), oidsByType);

    internal static (bool byType, List<string> typeNames, List<long> oids, List<string> invalidTypeNames) DecodeKGNamedTypeSet(
      KnowledgeGraphLayer layer, KnowledgeGraphLayerIDSet idSet) => DecodeKGNamedTypeSet(layer, idSet?.ToOIDDictionary());

    /// <summary>The set's type names that the graph's data model has, and those it lacks.</summary>
    internal static (List<string> validNamedTypes, List<string> invalidNamedTypes) ValidateNamedObjectTypes(
      ArcGIS.Core.Data.Knowledge.KnowledgeGraph kg, Dictionary<string, List<long>> typedOIDs)
    {
      var valid = new List<string>();
      var invalid = new List<string>();
      if (typedOIDs == null)
        return (valid, invalid);
      var dataModel = kg.GetDataModel();
      var entityTypes = dataModel.GetEntityTypes();
      var relationshipTypes = dataModel.GetRelationshipTypes();
      foreach (var typeName in typedOIDs.Keys)
        (entityTypes.ContainsKey(typeName) || relationshipTypes.ContainsKey(typeName) ? valid : invalid).Add(typeName);
      return (valid, invalid);
    }

    /// <summary>The ID set's type names that the connection's data model has, and those it lacks.</summary>
    internal static (List<string> validNamedTypes, List<string> invalidNamedTypes) ValidateNamedObjectTypes(
      KnowledgeGraphLayerIDSet idSet, CIMKnowledgeGraphDataConnection dataConnection)
    {
      var (_, typeNames, _, invalid) = DecodeKGNamedTypeSet(
        Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConnection), idSet?.ToOIDDictionary());
      return (typeNames.Distinct().ToList(), invalid);
    }
  }
}
