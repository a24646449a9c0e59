using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// Keeps a contents node's children in step with a change of one of the member lists it shows
  /// (its layers, or its tables after its layers). Nodes taken out are kept in a list and taken up
  /// again when their member comes back (a move made as a removal and an insertion), so that they
  /// keep their state.
  /// </summary>
  internal static class MembersChangedHandler
  {
    internal static void HandleAdd(TOCItemViewModel node, NotifyCollectionChangedEventArgs e, ref IList<object> removedChildren)
    {
      int index = ChildIndex(node, e.NewItems, e.NewStartingIndex);
      foreach (var member in e.NewItems.OfType<MapMember>())
      {
        var child = removedChildren?.OfType<TOCItemViewModel>().FirstOrDefault(vm => vm.Model == member);
        if (child != null)
        {
          removedChildren.Remove(child);
          child.Parent = node;
        }
        else
          child = TOCUtils.CreateViewModel(member, node.TOCControlViewModel, node.Root, node);
        node.Children.Insert(System.Math.Min(System.Math.Max(index, 0), node.Children.Count), child);
        index++;
      }
    }

    internal static void HandleRemove(TOCItemViewModel node, NotifyCollectionChangedEventArgs e, ref IList<object> removedChildren)
    {
      foreach (var member in e.OldItems.OfType<MapMember>())
      {
        var child = FindChild(node, member);
        if (child == null)
          continue;
        child.IsSelected = false;
        node.Children.Remove(child);
        removedChildren?.Add(child);
      }
    }

    internal static void HandleReplace(TOCItemViewModel node, NotifyCollectionChangedEventArgs e)
    {
      var oldMembers = e.OldItems.OfType<MapMember>().ToList();
      var newMembers = e.NewItems.OfType<MapMember>().ToList();
      for (int i = 0; i < oldMembers.Count && i < newMembers.Count; i++)
      {
        var child = FindChild(node, oldMembers[i]);
        if (child == null)
          continue;
        int index = node.Children.IndexOf(child);
        node.Children[index] = TOCUtils.CreateViewModel(newMembers[i], node.TOCControlViewModel, node.Root, node);
        child.Dispose();
      }
    }

    internal static void HandleMove(TOCItemViewModel node, NotifyCollectionChangedEventArgs e)
    {
      int offset = ChildIndex(node, e.OldItems, 0);
      foreach (var member in e.OldItems.OfType<MapMember>())
      {
        var child = FindChild(node, member);
        if (child == null)
          continue;
        int newIndex = System.Math.Min(offset + e.NewStartingIndex, node.Children.Count - 1);
        node.Children.Move(node.Children.IndexOf(child), newIndex);
      }
    }

    /// <summary>The list was changed as a whole: the node's children are built again.</summary>
    internal static void HandleReset(TOCItemViewModel node, NotifyCollectionChangedEventArgs e)
    {
      if (node is TOCMapMemberViewModel memberNode)
        memberNode.ReloadChildren();
      else if (node is TOCMapViewModel mapNode)
        mapNode.ReloadChildren();
      else if (((node as TOCGenericLayerContainerViewModel)?.LayerContainer ?? node.Model as ILayerContainer) is ILayerContainer container)
      {
        node.DisposeAndClearChildren();
        foreach (var layer in container.GetSnapshot())
          node.Children.Add(TOCUtils.CreateViewModel(layer, node.TOCControlViewModel, node.Root, node));
      }
    }

    private static TOCItemViewModel FindChild(TOCItemViewModel node, MapMember member) =>
      node.Children.OfType<TOCItemViewModel>().FirstOrDefault(child => child.Model == member);

    /// <summary>The place among the node's children of the list's index: tables come after the node's layers.</summary>
    private static int ChildIndex(TOCItemViewModel node, IList items, int listIndex)
    {
      if (listIndex < 0)
        return node.Children.Count;
      if (items?.OfType<StandaloneTable>().Any() == true)
        return node.Children.OfType<TOCItemViewModel>().Count(child => child.Model is Layer) + listIndex;
      return listIndex;
    }
  }
}
