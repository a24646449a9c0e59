/*
 * Builds a layout from a CIM definition inside QueuedTask.Run, the queued thread the layout API is
 * used on. It then inserts a group through the entry used for the engine's insert notice and
 * checks the resulting element tree.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using Xunit;

namespace Tests.Layouts
{
  // A layout's elements: read from the layout's CIM definition, then added and grouped as the engine tells the
  // layouts module (a group element with its members inserted), and found again through the layout and its group.
  public class LayoutElementsTests
  {
    private static CIMGraphicElement Text(string name) => new CIMGraphicElement
    {
      Name = name, Visible = true, Graphic = new CIMTextGraphic { Text = name }
    };

    /// <summary>
    /// The rectangle is locked so that the test can check IsLocked is taken from the definition.
    /// </summary>
    private static CIMGraphicElement Rectangle(string name) => new CIMGraphicElement
    {
      Name = name, Visible = true, Locked = true, Graphic = new CIMPolygonGraphic()
    };

    [Fact]
    public Task ElementsAreReadFromTheDefinitionAndAGroupAddedLaterHoldsItsMembers() => QueuedTask.Run(() =>
    {
      var layout = new Layout("CIMPATH=layout/layout.xml", 1);
      layout.Init(new CIMLayout { Name = "Layout", Page = new CIMPage(), Elements = new CIMElement[] { Text("Title"), Rectangle("Frame") } });

      var group = new CIMGroupElement { Name = "Group 1", Visible = true, Elements = new CIMElement[] { Text("Note"), Rectangle("Box") } };
      // The group is handed over only by its name and XML, as the engine would send it; the
      // remaining arguments are null or false.
      ElementUtil.OnElementsInserted(layout, new[] { "Group 1" }, new[] { group.ToXml() }, null, null, false, false);

      Assert.Equal("Layout", layout.Name);
      // The inserted group is appended after the two elements read from the definition.
      Assert.Equal(new[] { "Title", "Frame", "Group 1" }, layout.Elements.Select(e => e.Name));
      Assert.IsType<TextElement>(layout.Elements[0]);
      Assert.True(layout.Elements[1].IsLocked);
      var groupElement = Assert.IsType<GroupElement>(layout.FindElement("Group 1"));
      Assert.Equal(new[] { "Note", "Box" }, groupElement.Elements.Select(e => e.Name));
      Assert.Same(groupElement.Elements[1], layout.FindElement("Box"));
      // With recurse false only top-level elements are searched, so Box, a member of the group, is
      // not found.
      Assert.Null(layout.FindElement("Box", recurse: false));
      // Flattening counts the three top-level elements plus the group's two members: 3 + 2 = 5.
      Assert.Equal(5, layout.GetFlattenedElements().Count);
    });
  }
}
