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
  /// Groups elements of a container into a new group element (the engine names it); undo ungroups it again. With select the new
  /// group becomes the container's selection.
  /// </summary>
  internal class GroupElementsOperation : Operation
  {
    private readonly IElementContainer _container;
    private readonly string[] _elementNames;
    private readonly bool _select;

    public GroupElementsOperation(IElementContainer container, Element[] elements, bool select)
    {
      _container = container;
      _elementNames = elements?.Where(e => e != null).Select(e => e.Name).ToArray() ?? new string[0];
      _select = select;
    }

    /// <summary>The name of the group made by the latest run; null before it ran or when it made none.</summary>
    internal string NewElementName { get; private set; }

    public override string Name => Resources.OperationGroupElementsName;

    public override string Category => Resources.Operations_ElementCategory;

    private string URI => (_container as IElementContainerInternal)?.URI;

    protected override Task DoAsync() => QueuedTask.Run(() => Do());

    protected override bool Do()
    {
      if (_container == null || _elementNames.Length == 0)
        return false;
      NewElementName = LayoutsModule.ElementService.GroupElements(InternalProjectExtensions.GetID(Project.Current), URI, _elementNames, NewElementName ?? "");
      if (string.IsNullOrEmpty(NewElementName))
        return false;
      if (_select)
        (_container as IElementContainerInternal)?.SelectElements(new[] { NewElementName }, true, true);
      return true;
    }

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync()
    {
      if (string.IsNullOrEmpty(NewElementName))
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
        LayoutsModule.ElementService.UngroupElements(InternalProjectExtensions.GetID(Project.Current), URI, new[] { NewElementName }, null));
    }
  }
}
