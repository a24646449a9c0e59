/*
 * Builds a view-model tree from an inline toolbox whose Smooth tool sits two toolsets deep and
 * whose Clean tool sits directly under the root. It then calls locate_in through a small subclass
 * and checks three things: the located tool becomes selected, the containers on its path are
 * expanded, and the tool selected before is cleared. A tool that is not in the tree makes the call
 * return false.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The toolbox lists (items.cs) find a tool in their tree: its toolbox and toolsets are expanded, it is selected,
  // and the tool selected before is no longer (the lists themselves load through the engine).
  public class ToolboxTreeTests
  {
    /// <summary>
    /// Lists subclasses toolItemsBase only to reach its protected static locate_in. Its abstract
    /// members get minimal bodies, because the test never calls them.
    /// </summary>
    private sealed class Lists : toolItemsBase
    {
      public override string Title => "Tools";
      public override System.Collections.Generic.IEnumerable<object> ToolInfoItems => null;
      public override Task<bool> select_by(ToolInfo tool) => Task.FromResult(false);
      public static bool Locate(System.Collections.Generic.IEnumerable<ToolInfoViewModel> all, ToolInfo tool) => locate_in(all, tool);
    }

    [Fact]
    public void LocatingATool_ExpandsItsToolsets_AndMovesTheSelectionToIt()
    {
      var toolbox = XElement.Parse(@"<toolbox name='Tools' toolboxalias='mytools' path='C:\work\Tools.atbx'>
        <toolset name='Vector'><displayname>Vector</displayname>
          <toolset name='Lines'><displayname>Lines</displayname>
            <tool name='Smooth' type='script'><displayname>Smooth Lines</displayname></tool>
          </toolset>
        </toolset>
        <tool name='Clean' type='script'><displayname>Clean</displayname></tool>
      </toolbox>");
      // The tree has one root built from the toolbox element. Its nodes are picked out by
      // IsContainer, IsExecutable and Single, so the test stops with an error if the shape is not
      // root, Vector, Lines and Smooth, with Clean beside Vector.
      var tree = new[] { ToolInfoViewModel.create_VM(toolbox, null) };
      var vector = tree[0].Items.Single(it => it.IsContainer);
      var lines = vector.Items.Single();
      var smooth = lines.Items.Single();
      var clean = tree[0].Items.Single(it => it.IsExecutable);

      // Clean hangs directly under the root, so locating it is expected to leave the Vector
      // toolset collapsed.
      Assert.True(Lists.Locate(tree, new ToolInfo(toolbox.Element("tool"))));
      Assert.True(clean.IsSelected);
      Assert.False(vector.IsExpanded);

      // Descendants walks in document order and reaches Smooth before Clean, so First picks the
      // tool that is nested two toolsets deep.
      Assert.True(Lists.Locate(tree, new ToolInfo(toolbox.Descendants("tool").First())));
      Assert.True(smooth.IsSelected);
      Assert.False(clean.IsSelected);
      // Every container on the path from the root to Smooth is expanded, but Smooth itself is not.
      Assert.True(tree[0].IsExpanded && vector.IsExpanded && lines.IsExpanded);
      Assert.False(smooth.IsExpanded);

      // This tool element matches nothing in the tree, so Locate returns false.
      Assert.False(Lists.Locate(tree, new ToolInfo(XElement.Parse("<tool name='Other' type='script' />"))));
    }
  }
}
