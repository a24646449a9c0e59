/*
 * Do, which DoAsync runs on the worker thread and RedoAsync runs again, records each group's
 * member names and then has the engine ungroup all the named groups in one call. UndoAsync
 * regroups them in the same order, one engine call per group, and does so only after Do has run.
 */
using System.Linq;
using System.Threading.Tasks;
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
  /// Moves the elements of group elements out of them and deletes the groups; undo groups each group's elements again under its
  /// name.
  /// </summary>
  internal class UngroupElementsOperation : Operation
  {
    private readonly IElementContainer _container;
    private readonly string[] _groupNames;
    private string[][] _childNames;

    public UngroupElementsOperation(IElementContainer container, GroupElement[] groups)
    {
      _container = container;
      // Null groups are dropped here, so the name count can be lower than the length of the array
      // passed in.
      _groupNames = groups?.Where(g => g != null).Select(g => g.Name).ToArray() ?? new string[0];
    }

    public override string Name => _groupNames.Length == 1
      ? string.Format(Resources.OperationUngroupElementName, _groupNames[0])
      : Resources.OperationUngroupElementsName;

    public override string Category => Resources.Operations_ElementCategory;

    private string URI => (_container as IElementContainerInternal)?.URI;

    protected override Task DoAsync() => QueuedTask.Run(() => Do());

    protected override bool Do()
    {
      // With no container or no groups, nothing is read or ungrouped, and undo stays a no-op.
      if (_container == null || _groupNames.Length == 0)
        return false;
      // Each group's elements, read before the groups go, for the undo.
      _childNames = _groupNames
        .Select(name => ((_container.FindElement(name, true) as GroupElement) as IElementContainer)?.GetElements().Select(e => e.Name).ToArray() ?? new string[0])
        .ToArray();
      LayoutsModule.ElementService.UngroupElements(InternalProjectExtensions.GetID(Project.Current), URI, _groupNames, null);
      return true;
    }

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync()
    {
      if (_childNames == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        // _childNames was built from _groupNames in order, so index i pairs each group with its
        // own members.
        for (int i = 0; i < _groupNames.Length; i++)
        {
          // A group that was not found, or had no members, recorded an empty list and is not
          // recreated.
          if (_childNames[i].Length > 0)
            LayoutsModule.ElementService.GroupElements(InternalProjectExtensions.GetID(Project.Current), URI, _childNames[i], _groupNames[i]);
        }
      });
    }
  }
}
