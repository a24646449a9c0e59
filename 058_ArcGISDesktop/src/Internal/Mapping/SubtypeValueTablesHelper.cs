using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Keeps a subtype group table's list of its subtype value tables in step with the value tables'
  /// definitions that its property pages edit.
  /// </summary>
  internal static class SubtypeValueTablesHelper
  {
    /// <summary>The group's definition lists the tables of the definitions, in their order.</summary>
    internal static void SyncSubtypeValueTableDefinitions(CIMSubtypeGroupTable groupDefinition, List<CIMDefinition> valueTableDefinitions)
    {
      if (groupDefinition != null && valueTableDefinitions != null)
        groupDefinition.StandaloneTables = valueTableDefinitions.Select(definition => definition.URI).ToArray();
    }

    internal static Task AddRemoveReorderSubtypeValueTables(int projectID, string groupURI, List<string> valueTableXMLs) =>
      SetValueTables(projectID, groupURI, valueTableXMLs?.Select(xml => XmlUtil.DeserializeXMLEx<CIMDefinition>(xml, false).URI));

    internal static Task AddRemoveReorderSubtypeValueTables(int projectID, string groupURI, List<CIMDefinition> valueTableDefinitions) =>
      SetValueTables(projectID, groupURI, valueTableDefinitions?.Select(definition => definition.URI));

    /// <summary>Writes the group's definition (in its open map) with the value tables of the URIs, in their order.</summary>
    private static Task SetValueTables(int projectID, string groupURI, IEnumerable<string> valueTableURIs) =>
      QueuedTask.Run(() =>
      {
        var group = MappingModule.Current.Maps.Select(map => map.FindStandaloneTable(groupURI)).FirstOrDefault(table => table != null);
        if (!(group?.GetDefinition() is CIMSubtypeGroupTable definition) || valueTableURIs == null)
          return;
        definition.StandaloneTables = valueTableURIs.ToArray();
        MappingModule.Current.MapAuthoringService.UpdateStandaloneTableDefinitions(projectID, new[] { group.Map.URI }, new[] { groupURI },
          MappingModule.MakePayloads(definition, DesktopService.CIMPayloadFormat.XML));
      });
  }
}
