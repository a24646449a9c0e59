/*
 * Exercises a tree view model through a minimal root and a node subclass that writes each load and
 * selection hook into a list shared with the test, so every test can assert the exact order of
 * those calls. Lazy nodes begin with a dummy child until their children load. The tests build
 * small maps of nodes and check loading, expanding a node's siblings, walking up to a typed
 * ancestor, shown-order navigation, selection below a node, and the selection kept by the root's
 * shared selection object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class TreeViewTests
  {
    /// <summary>
    /// Root stub: each test builds one and passes it to every node it creates, so all of those
    /// nodes share its ItemSelection.
    /// </summary>
    private class Tree : ITreeViewRootNode
    {
      /// <summary>
      /// Shared selection: setting IsSelected on a node and calling SelectItem here act on the same
      /// state, as the selection test shows.
      /// </summary>
      public TreeViewSelection ItemSelection { get; } = new TreeViewSelection();
      public bool HasSeperateFocus => false;
      public bool ExpandAncestors => false;
      public void ActivateState(string state) { }
      public void DeactivateState(string state) { }
    }

    /// <summary>
    /// Hook calls are recorded as text such as "load layers" or "selected roads" in the list handed
    /// in, so one list follows a whole test.
    /// </summary>
    private class Node : TreeViewItemViewModel
    {
      public readonly List<string> Events;
      public readonly string Name;

      /// <summary>
      /// With lazy true, the node starts with a dummy child (asserted at the first test) and gets
      /// real children only from LoadChildrenAsync.
      /// </summary>
      public Node(Tree tree, Node parent, string name, List<string> events, bool lazy = false) : base(tree, parent, lazy)
      {
        Name = name;
        Events = events;
      }

      /// <summary>
      /// Loads exactly one child, named after this node, so "layers" yields "layers/child"; the
      /// child is not lazy. The cast holds because every node in these tests is built with a Tree.
      /// </summary>
      protected override Task LoadChildrenAsync()
      {
        Events.Add("load " + Name);
        Children.Add(new Node((Tree)Root, this, Name + "/child", Events));
        return Task.CompletedTask;
      }

      protected override void ItemSelected() => Events.Add("selected " + Name);

      protected override void ItemUnSelected() => Events.Add("unselected " + Name);
    }

    [Fact]
    public async Task Node_LoadsItsChildrenOnceWhenFirstExpanded()
    {
      var events = new List<string>();
      var layers = new Node(new Tree(), null, "layers", events, lazy: true);
      Assert.True(layers.HasDummyChild);

      // Expanding twice and then calling EnsureLoaded still leaves one "load layers" entry, so
      // loading runs once however often it is asked for.
      layers.IsExpanded = true;
      layers.IsExpanded = false;
      layers.IsExpanded = true;
      await layers.EnsureLoaded();

      Assert.Equal(new[] { "load layers" }, events);
      // The dummy child is gone and only the single loaded child remains.
      Assert.Single(layers.Children);
      Assert.False(layers.HasDummyChild);
    }

    [Fact]
    public async Task ExpandThisItemAndNeighbors_ExpandsAndLoadsTheParentsChildrenOnly()
    {
      var tree = new Tree();
      var events = new List<string>();
      var map = new Node(tree, null, "map", events);
      // The parent argument sets the upward link that FindParent follows; these tests add nodes to
      // Children themselves, as the next lines do.
      var roads = new Node(tree, map, "roads", events, lazy: true);
      var rivers = new Node(tree, map, "rivers", events, lazy: true);
      map.Children.Add(roads);
      map.Children.Add(rivers);

      // Called on rivers, yet roads loads first: loads follow the parent's child order, and map
      // itself stays collapsed.
      await rivers.ExpandThisItemAndNeighborsAsync(true);

      Assert.True(roads.IsExpanded && rivers.IsExpanded);
      Assert.False(map.IsExpanded);
      Assert.Equal(new[] { "load roads", "load rivers" }, events);
    }

    /// <summary>
    /// Exists only to give FindParent a type to search for among nodes of the plain Node type.
    /// </summary>
    private class Group : Node
    {
      public Group(Tree tree, Node parent, string name, List<string> events) : base(tree, parent, name, events) { }
    }

    [Fact]
    public void FindParent_GivesTheNearestNodeAboveOfTheTypeNotTheNodeItself()
    {
      var tree = new Tree();
      var events = new List<string>();
      var map = new Group(tree, null, "map", events);
      var group = new Group(tree, map, "group", events);
      var layer = new Node(tree, group, "layer", events);
      var sublayer = new Node(tree, layer, "sublayer", events);

      // From sublayer the walk passes layer, a plain Node, and stops at group; group skips itself
      // and finds map; map has no parent, so the result is null.
      Assert.Same(group, sublayer.FindParent<Group>());
      Assert.Same(map, group.FindParent<Group>());
      Assert.Null(map.FindParent<Group>());
    }

    // Up and down walk the nodes as the tree shows them: into an expanded node, past a collapsed one.
    [Fact]
    public void PreviousAndNext_FollowTheShownOrder()
    {
      var tree = new Tree();
      var events = new List<string>();
      var map = new Node(tree, null, "map", events);
      var group = new Node(tree, map, "group", events);
      var layer = new Node(tree, group, "layer", events);
      var table = new Node(tree, map, "table", events);
      map.Children.Add(group);
      map.Children.Add(table);
      group.Children.Add(layer);

      // group is collapsed, so Next passes over layer to the sibling table.
      Assert.Same(table, group.Next());
      Assert.Same(group, table.Previous());
      group.IsExpanded = true;
      Assert.Same(layer, group.Next());
      Assert.Same(table, layer.Next());
      Assert.Same(layer, table.Previous());
      // The first child's previous node is its parent.
      Assert.Same(map, group.Previous());
      // table is the last shown node, so nothing follows it.
      Assert.Null(table.Next());
    }

    // A node tells of a selected node at any depth below it, not of itself.
    [Fact]
    public void IsChildSelected_LooksAtEveryDepthBelowTheNode()
    {
      var tree = new Tree();
      var events = new List<string>();
      var map = new Node(tree, null, "map", events);
      var layer = new Node(tree, map, "layer", events);
      var sublayer = new Node(tree, layer, "sublayer", events);
      map.Children.Add(layer);
      layer.Children.Add(sublayer);

      sublayer.IsSelected = true;
      Assert.True(map.IsChildSelected());
      // Selection of the node itself does not count, only nodes below it.
      Assert.False(sublayer.IsChildSelected());

      sublayer.IsSelected = false;
      Assert.False(map.IsChildSelected());
    }

    [Fact]
    public void Selection_MarksItemsAndCallsTheirHooksUnlessReadOnly()
    {
      var events = new List<string>();
      var tree = new Tree();
      var roads = new Node(tree, null, "roads", events);
      var rivers = new Node(tree, null, "rivers", events);

      // Selecting rivers a second time adds no event, so a repeated selection runs the hook once.
      roads.IsSelected = true;
      tree.ItemSelection.SelectItem(rivers, true);
      tree.ItemSelection.SelectItem(rivers, true);
      // With ReadOnly set, ClearSelection leaves both items selected, as the count of 2 shows.
      tree.ItemSelection.ReadOnly = true;
      tree.ItemSelection.ClearSelection();
      Assert.Equal(2, tree.ItemSelection.SelectedItems.Count);
      tree.ItemSelection.ReadOnly = false;
      // The unselect hooks run in reverse order of selection: rivers, then roads; the anchor is
      // cleared too.
      tree.ItemSelection.ClearSelection();

      Assert.Equal(new[] { "selected roads", "selected rivers", "unselected rivers", "unselected roads" }, events);
      Assert.False(roads.IsSelected);
      Assert.Null(tree.ItemSelection.AnchorItem);

      // A node that is not selectable (a heading) is passed over.
      var heading = new Heading(tree, null, "heading", events);
      // Setting IsSelected on a node whose IsSelectable is false leaves it unselected and the
      // shared selection empty.
      heading.IsSelected = true;
      Assert.False(heading.IsSelected);
      Assert.Empty(tree.ItemSelection.SelectedItems);
    }

    private class Heading : Node
    {
      public Heading(Tree tree, Node parent, string name, List<string> events) : base(tree, parent, name, events) { }
      public override bool IsSelectable => false;
    }

    [Fact]
    public async Task DependentSelection_OfDescendantsIsTheSelectedOnesBelowTheNode()
    {
      var tree = new Tree();
      var events = new List<string>();
      var group = new Node(tree, null, "group", events, lazy: true);
      await group.EnsureLoaded();
      var child = (Node)group.Children[0];
      await child.EnsureLoaded();
      tree.ItemSelection.SelectItem(group, true);
      tree.ItemSelection.SelectItem(child, true);

      // group is selected too, yet the Descendants intent returns only child; the default intent
      // returns nothing here.
      Assert.Equal(new[] { child }, group.QueryDependentSelection(SelectionIntent.Descendants));
      Assert.Empty(group.QueryDependentSelection());
    }
  }
}
