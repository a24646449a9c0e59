using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;
using Inspector = ArcGIS.Desktop.Editing.Attributes.Inspector;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>The map, map members and fields that a step's attribute actions act on.</summary>
  internal static partial class TaskUtil
  {
    /// <summary>The map that the step acts on: the map of the active map view, where the task runs the step.</summary>
    internal static Map GetActiveMapFromStep(TaskAssistantStep step)
    {
      return TaskAssistantModule.TheMap;
    }

    /// <summary>The layer (else the standalone table) at the CIM path in the step's map; null when it has none.</summary>
    internal static MapMember GetMapMemberFromActiveMapInStep(TaskAssistantStep step, string path)
    {
      var map = GetActiveMapFromStep(step);
      if (map == null || string.IsNullOrEmpty(path))
        return null;
      return (MapMember)map.FindLayer(path, true) ?? map.FindStandaloneTable(path);
    }

    /// <summary>The fields of a layer's or table's rows; null for a map member without rows.</summary>
    internal static Task<IReadOnlyList<Field>> GetFields(MapMember mapMember)
    {
      if (!(mapMember is BasicFeatureLayer) && !(mapMember is StandaloneTable))
        return Task.FromResult<IReadOnlyList<Field>>(null);
      return QueuedTask.Run(() =>
      {
        using (var table = Inspector.GetTable(mapMember))
          return table?.GetDefinition().GetFields();
      });
    }

    /// <summary>The part of the selection on the map member at the CIM path (an empty set when it has none there).</summary>
    internal static SelectionSetInternal RefineSelectionSetByMapMember(SelectionSetInternal selection, string path)
    {
      var refined = new Dictionary<MapMember, HashSet<long>>();
      foreach (var (mapMember, oids) in selection.GetSelection())
      {
        if (mapMember.URI == path)
          refined[mapMember] = new HashSet<long>(oids);
      }
      return new SelectionSetInternal(selection.Map, refined);
    }

    /// <summary>The field of the map member as an attribute of its rows (its type and schema); null when it has no such field.</summary>
    internal static async Task<Attribute> FindAttribute(Map map, MapMember mapMember, string fieldName)
    {
      if (mapMember == null)
        return null;
      var inspector = new Inspector();
      await inspector.LoadSchemaAsync(mapMember);
      return inspector.FindInspectorAttribute(fieldName);
    }
      /// <summary>The features of the set that meet the where clause (each map member's rows searched among its selected ones).</summary>
    internal static Task<SelectionSetInternal> WhereClause(SelectionSetInternal selection, string whereClause)
    {
      return QueuedTask.Run(() =>
      {
        var found = new Dictionary<MapMember, HashSet<long>>();
        foreach (var (mapMember, oids) in selection.GetSelection())
        {
          var ids = new HashSet<long>();
          using (var table = Inspector.GetTable(mapMember))
          using (var cursor = table.Search(new QueryFilter { WhereClause = whereClause, ObjectIDs = oids.ToList() }, false))
          {
            while (cursor.MoveNext())
            {
              using (var row = cursor.Current)
                ids.Add(row.GetObjectID());
            }
          }
          if (ids.Count > 0)
            found[mapMember] = ids;
        }
        return new SelectionSetInternal(selection.Map, found);
      });
    }
  }
}
