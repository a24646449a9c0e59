using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// The drawing order of elements within their own container (a graphics layer, a layout or a group): index 0 is drawn at the
  /// back, the last index at the front. Each move is an undoable operation on the container's operation manager.
  /// </summary>
  internal static class ZOrderHelper
  {
    /// <summary>Whether any of the elements is not yet at the front of its container.</summary>
    internal static bool GetCanBringToFront(IElementContainer container, IEnumerable<Element> elements) =>
      Positions(elements).Any(p => p.index < p.count - 1);

    /// <summary>Whether any of the elements is not yet at the back of its container.</summary>
    internal static bool GetCanSendToBack(IElementContainer container, IEnumerable<Element> elements) =>
      Positions(elements).Any(p => p.index > 0);

    internal static void BringToFront(IElementContainer container, IEnumerable<Element> elements) => Reorder(container, elements, (index, count) => -1);

    internal static void SendToBack(IElementContainer container, IEnumerable<Element> elements) => Reorder(container, elements, (index, count) => 0);

    internal static void BringForward(IElementContainer container, IEnumerable<Element> elements) => Reorder(container, elements, (index, count) => Math.Min(index + 1, count - 1));

    internal static void SendBackward(IElementContainer container, IEnumerable<Element> elements) => Reorder(container, elements, (index, count) => Math.Max(index - 1, 0));

    /// <summary>Each element with its index among its container's elements and their count (elements without a container are left out).</summary>
    private static IEnumerable<(Element element, int index, int count)> Positions(IEnumerable<Element> elements)
    {
      foreach (var element in elements?.Where(e => e != null) ?? Enumerable.Empty<Element>())
      {
        var siblings = element.Parent?.GetElements();
        if (siblings == null)
          continue;
        int index = siblings.ToList().FindIndex(e => e.Name == element.Name);
        if (index >= 0)
          yield return (element, index, siblings.Count);
      }
    }

    /// <summary>Moves each element to the index that the rule gives for its index and its container's count.</summary>
    private static void Reorder(IElementContainer container, IEnumerable<Element> elements, Func<int, int, int> newIndex)
    {
      LayoutUtil.EnsureCIMThread();
      var operationManager = (container as IElementContainerInternal)?.OperationManager;
      foreach (var (element, index, count) in Positions(elements).ToList())
      {
        var op = new SetElementZOrderOperation(container, new[] { element.Name }, (element.Parent as GroupElement)?.Name, newIndex(index, count));
        operationManager?.Do(op);
      }
    }
  }
}
