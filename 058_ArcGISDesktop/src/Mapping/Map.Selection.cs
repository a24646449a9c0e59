using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map's selection: the selected object IDs of its layers and tables, read and set through
  /// a query session of the map in the engine.
  /// </summary>
  public sealed partial class Map
  {
    /// <summary>The selected object IDs of each of the map's layers and tables that has any.</summary>
    public SelectionSet GetSelection()
    {
      var selection = new Dictionary<MapMember, long[]>();
      RunInQuerySession((service, session) =>
      {
        foreach (MapMember member in GetSelectableMembers())
        {
          int count = service.GetLayerSelectionCount(session, member.ID);
          if (count > 0)
            selection[member] = service.GetSelectedIDs(session, member.ID, 0, count);
        }
      });
      return SelectionSet.FromDictionary(selection);
    }

    /// <summary>The number of selected features and rows in the map.</summary>
    public int SelectionCount
    {
      get
      {
        int count = 0;
        RunInQuerySession((service, session) => count = service.GetSelectionCount(session));
        return count;
      }
    }

    /// <summary>Clears the selection of every layer and table of the map.</summary>
    public void ClearSelection()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.ClearSelection(Project.Current.GetID(), URI);
    }

    /// <summary>
    /// Combines the selection with the map's current one, member by member: the new selection
    /// replaces it, is added to it, taken from it, kept where both hold, or kept where only one does.
    /// </summary>
    public void SetSelection(SelectionSet selection, SelectionCombinationMethod method = SelectionCombinationMethod.New)
    {
      var wanted = selection?.InternalIDSet;
      RunInQuerySession((service, session) =>
      {
        foreach (MapMember member in GetSelectableMembers())
        {
          var given = wanted != null && wanted.Contains(member) ? new HashSet<long>(wanted[member]) : new HashSet<long>();
          if (method != SelectionCombinationMethod.New && method != SelectionCombinationMethod.And && given.Count == 0)
            continue;
          int count = service.GetLayerSelectionCount(session, member.ID);
          var current = new HashSet<long>(count > 0 ? service.GetSelectedIDs(session, member.ID, 0, count) : Array.Empty<long>());
          switch (method)
          {
            case SelectionCombinationMethod.New:
              current = given;
              break;
            case SelectionCombinationMethod.Add:
              current.UnionWith(given);
              break;
            case SelectionCombinationMethod.Subtract:
              current.ExceptWith(given);
              break;
            case SelectionCombinationMethod.And:
              current.IntersectWith(given);
              break;
            case SelectionCombinationMethod.XOR:
              current.SymmetricExceptWith(given);
              break;
          }
          // The engine takes a member's selection as its count followed by its object IDs.
          service.SetLayerSelection(session, member.ID, new long[] { current.Count }.Concat(current).ToArray(), false);
        }
      });
    }

    private IEnumerable<MapMember> GetSelectableMembers()
    {
      IReadOnlyList<Layer> layers = GetLayersAsFlattenedList();
      return layers.Cast<MapMember>()
        .Concat(_standaloneTables)
        .Concat(layers.OfType<CompositeLayerWithTables>().SelectMany(l => l.StandaloneTables));
    }

    private void RunInQuerySession(Action<INativeMapQueryService, int> action)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      INativeMapQueryService service = MappingModule.Current.MapQueryService;
      int session = service.OpenQuerySession(Project.Current.GetID(), URI);
      try
      {
        action(service, session);
      }
      finally
      {
        service.CloseQuerySession(session);
      }
    }
  }
}
