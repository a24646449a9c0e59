/*
 * Renames a map member as an undoable operation: Do and Redo apply the new name, Undo the name
 * read at construction, each through the map's member update on the worker thread.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Renames a map member; undoing gives it back its old name.</summary>
  internal class RenameMapMemberOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly MapMember _mapMember;
    private readonly string _newName;
    private readonly string _oldName;

    public RenameMapMemberOperation(MapMember mapMember, string newName)
    {
      _mapMember = mapMember;
      _newName = newName;
      // The old name is captured here, so the operation must be built before the member is
      // renamed.
      _oldName = mapMember.Name;
    }

    /// <summary>
    /// The title shows the old name, worded for a table rename on standalone tables and a layer
    /// rename otherwise.
    /// </summary>
    public override string Name => string.Format(_mapMember is StandaloneTable ? LocalResources.OperationsRes.RenameStandaloneTable : LocalResources.OperationsRes.RenameLayer, _oldName);

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    protected override Task DoAsync() => SetNameAsync(_newName);

    protected override Task RedoAsync() => SetNameAsync(_newName);

    protected override Task UndoAsync() => SetNameAsync(_oldName);

    private Task SetNameAsync(string name)
    {
      return QueuedTask.Run(() => _mapMember.Map.UpdateMapMember(new[] { _mapMember }, LayerProperty.Name, new object[] { name }));
    }
  }
}
