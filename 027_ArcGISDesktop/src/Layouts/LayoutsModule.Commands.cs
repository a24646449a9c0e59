using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The layouts module's view and element commands: the zooms of the active layout view, and the
  /// grouping and ungrouping of the active element view's selection.
  /// </summary>
  public sealed partial class LayoutsModule
  {
    internal void ZoomToWholePage() => ActiveLayoutView?.ZoomToWholePage();

    internal void ZoomToPageWidth() => ActiveLayoutView?.ZoomToPageWidth();

    internal void ZoomTo100Percent() => ActiveLayoutView?.ZoomToPercentage(100);

    internal void ZoomToFullExtent() => ActiveLayoutView?.ZoomToFullExtent();

    /// <summary>Two or more selected elements can be grouped.</summary>
    internal bool CanGroupSelectedElements => (ActiveElementView?.ElementContainerInternal?.SelectedElementNames?.Length ?? 0) > 1;

    /// <summary>A selection that holds a group element can be ungrouped.</summary>
    internal bool CanUngroupSelectedElements => GetSelectedGroupNames().Length > 0;

    /// <summary>Groups the selected elements of the active element view into a new group.</summary>
    internal Task GroupSelectedElements()
    {
      var container = ActiveElementView?.ElementContainerInternal;
      var names = container?.SelectedElementNames;
      if (names == null || names.Length < 2)
        return Task.CompletedTask;
      return LayoutUtil.MakeBasicServiceCall(() => ElementService.GroupElements(Project.Current.GetID(), container.URI, names, ""), Progressor.None);
    }

    /// <summary>Moves the elements of the selected groups out of them and deletes the groups.</summary>
    internal Task UngroupSelectedElements()
    {
      var container = ActiveElementView?.ElementContainerInternal;
      var names = GetSelectedGroupNames();
      if (container == null || names.Length == 0)
        return Task.CompletedTask;
      return LayoutUtil.MakeBasicServiceCall(() => ElementService.UngroupElements(Project.Current.GetID(), container.URI, names, null), Progressor.None);
    }

    /// <summary>The names of the group elements among the active element view's selection.</summary>
    private static string[] GetSelectedGroupNames()
    {
      var container = ActiveElementView?.ElementContainerInternal;
      var names = container?.SelectedElementNames;
      if (names == null)
        return new string[0];
      return names.Where(name => (container as IElementContainer)?.FindElement(name) is GroupElement).ToArray();
    }
  }
}
