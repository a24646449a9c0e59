/*
 * Sets one LayerProperty on a set of map members through the map's UpdateMapMember, on the queued
 * worker thread. Do first reads each member's current value of the property, then writes the new
 * values. Undo hands the saved values to the same map call, and redo writes again without reading.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Sets one property of map members, a value for each member; undoing sets back the values
  /// the members had before.
  /// </summary>
  internal class UpdateMapMemberOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly MapMember[] _members;
    private readonly LayerProperty _property;
    private readonly object[] _values;
    private readonly string _name;
    private readonly string _category;
    private object[] _oldValues;

    public UpdateMapMemberOperation(Map map, MapMember[] members, LayerProperty property, object[] values, string name, string category)
    {
      _map = map;
      _members = members;
      _property = property;
      _values = values;
      _name = name;
      // A null or empty category falls back to the mapping category; the name is used as given.
      _category = string.IsNullOrEmpty(category) ? LocalResources.OperationsRes.CategoryMapping : category;
    }

    /// <summary>The property named by the hint, read as the map's UpdateMapMemberAsync reads a hint.</summary>
    public UpdateMapMemberOperation(Map map, MapMember[] members, ArcGIS.Desktop.Mapping.Events.MapMemberEventHint hint, object[] values, string name, string category)
      : this(map, members, System.Enum.TryParse(hint.ToString(), out LayerProperty property) ? property : LayerProperty.Any, values, name, category)
    {
    }

    public override string Name => _name;

    public override string Category => _category;

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() =>
      {
        // Read inside the worker task and before the write, in member order.
        _oldValues = _members.Select(member => member.GetProperty(_property)).ToArray();
        _map.UpdateMapMember(_members, _property, _values);
      });
    }

    protected override Task RedoAsync()
    {
      // _oldValues is not refreshed here, so every undo restores what the first do found.
      return QueuedTask.Run(() => _map.UpdateMapMember(_members, _property, _values));
    }

    protected override Task UndoAsync()
    {
      return QueuedTask.Run(() => _map.UpdateMapMember(_members, _property, _oldValues));
    }
  }
}
