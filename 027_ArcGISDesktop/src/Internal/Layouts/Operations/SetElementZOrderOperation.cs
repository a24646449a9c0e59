using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using Resources = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  /// <summary>
  /// Undoable move of elements in the drawing order: the engine puts them at the position in the
  /// target group (the container itself when no group is named); -1 is the top, 0 the bottom.
  /// The group and index each had are kept, so undo puts them back.
  /// </summary>
  internal class SetElementZOrderOperation : Operation
  {
    private readonly IElementContainer _container;
    private readonly string[] _elementNames;
    private readonly string _targetGroupName;
    private readonly int _position;
    private string[] _oldGroupNames;
    private int[] _oldIndices;

    public SetElementZOrderOperation(IElementContainer container, string[] elementNames, string targetGroupName, int position)
    {
      _container = container;
      _elementNames = elementNames ?? new string[0];
      _targetGroupName = string.IsNullOrEmpty(targetGroupName) ? null : targetGroupName;
      _position = position;
    }

    public override string Name => _elementNames.Length == 1
      ? string.Format(Resources.OperationSetElementZOrderName, _elementNames[0])
      : Resources.OperationSetElementsZOrderName;

    public override string Category => Resources.Operations_ElementCategory;

    private string URI => (_container as IElementContainerInternal)?.URI;

    protected override Task DoAsync() => QueuedTask.Run(() => Do());

    protected override bool Do()
    {
      if (_container == null || _elementNames.Length == 0)
        return false;
      // Where each element stands now: its group (null for the container) and its index there.
      var elements = _elementNames.Select(name => _container.FindElement(name, true) as Element).ToArray();
      _oldGroupNames = elements.Select(e => (e?.Parent as GroupElement)?.Name).ToArray();
      _oldIndices = elements.Select(e => e?.ZOrder ?? -1).ToArray();
      LayoutsModule.ElementService.SetElementZOrder(InternalProjectExtensions.GetID(Project.Current), URI, _elementNames,
        _elementNames.Select(_ => _position).ToArray(), _targetGroupName);
      return true;
    }

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync()
    {
      if (_oldIndices == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        // Elements are put back one group at a time, lowest index first, so each lands where it was.
        var moves = _elementNames.Select((name, i) => (Name: name, Group: _oldGroupNames[i], Index: _oldIndices[i]))
          .OrderBy(m => m.Index).GroupBy(m => m.Group);
        foreach (var group in moves)
        {
          LayoutsModule.ElementService.SetElementZOrder(InternalProjectExtensions.GetID(Project.Current), URI,
            group.Select(m => m.Name).ToArray(), group.Select(m => m.Index).ToArray(), group.Key);
        }
      });
    }
  }
}
