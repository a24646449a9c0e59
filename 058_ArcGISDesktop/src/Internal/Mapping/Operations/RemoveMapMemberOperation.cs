using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Removes map members (layers and standalone tables) from a map as one undoable step: the members'
  /// interops are kept before they go, undo inserts them back, redo removes what undo put back.
  /// Written from its caller (the sharing analyzer's remove-layer solution).
  /// </summary>
  public class RemoveMapMemberOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly string _name;
    private string[] _memberPaths;
    private IMapMemberInterop[] _memberInterops = new IMapMemberInterop[0];

    public RemoveMapMemberOperation(Map map, MapMember[] mapMembers)
    {
      _map = map;
      var members = (mapMembers ?? new MapMember[0]).Where(m => m != null).ToArray();
      _memberPaths = members.Select(m => m.URI).ToArray();
      _name = members.Length == 1 && members[0] is StandaloneTable ? string.Format(LocalResources.OperationsRes.RemoveStandaloneTable, members[0].Name)
        : members.Length == 1 ? string.Format(LocalResources.OperationsRes.RemoveLayer, members[0].Name)
        : string.Format(LocalResources.OperationsRes.RemoveLayers, members.Length);
    }

    public override string Name => _name;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    public override bool CanUndo => _memberInterops.Length > 0;

    protected override Task DoAsync() => QueuedTask.Run(() =>
    {
      if (_memberPaths.Length == 0)
        throw new RecoverableException();
      var service = MappingModule.Current.MapAuthoringService;
      int projectID = ArcGIS.Desktop.Core.Project.Current.GetID();
      _memberInterops = service.QueryMapMemberInterops(projectID, _map.URI, _memberPaths) ?? new IMapMemberInterop[0];
      var tablePaths = _memberPaths.Where(path => _map.FindStandaloneTable(path) != null).ToArray();
      var layerPaths = _memberPaths.Except(tablePaths).ToArray();
      if (layerPaths.Length > 0)
        service.RemoveLayers(projectID, _map.URI, layerPaths);
      if (tablePaths.Length > 0)
        service.RemoveStandaloneTables(projectID, _map.URI, tablePaths);
    });

    protected override Task UndoAsync() => QueuedTask.Run(() =>
    {
      _map.AddingMemberViaOperation = true;
      // The members come back under new paths; redo removes those.
      var paths = MappingModule.Current.MapAuthoringService.InsertMapMembers(ArcGIS.Desktop.Core.Project.Current.GetID(), _map.URI, _memberInterops);
      if (paths != null && paths.Length > 0)
        _memberPaths = paths;
      _map.AddingMemberViaOperation = false;
    });

    protected override Task RedoAsync() => DoAsync();
  }
}
