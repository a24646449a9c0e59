using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The data engineering function list finds a tool among its functions: the tool is selected, the one selected
  // before is no longer, and a tool that is not among them is not found.
  public class DEFunctionListTests
  {
    private sealed class Functions : DEItems
    {
      public static bool Locate(IEnumerable<DEToolInfoContainer> all, ToolInfo tool) => locate_in(all, tool);
    }

    [Fact]
    public void LocatingAFunction_MovesTheSelectionToIt()
    {
      var toolbox = XElement.Parse(@"<toolbox name='Tools' toolboxalias='mytools' path='C:\work\Tools.atbx'>
        <tool name='Smooth' type='script'><displayname>Smooth Lines</displayname></tool>
        <tool name='Clean' type='script'><displayname>Clean</displayname></tool>
      </toolbox>");
      var tools = ToolInfoViewModel.create_VM(toolbox, null).Items.ToList();
      var functions = tools.Select(t => new DEToolInfoContainer { ToolMV = t, Group = "Fields" }).ToList();

      Assert.True(Functions.Locate(functions, new ToolInfo(toolbox.Elements("tool").First())));
      Assert.True(tools[0].IsSelected);
      Assert.True(Functions.Locate(functions, new ToolInfo(toolbox.Elements("tool").Last())));
      Assert.True(tools[1].IsSelected);
      Assert.False(tools[0].IsSelected);
      Assert.False(Functions.Locate(functions, new ToolInfo(XElement.Parse("<tool name='Other' type='script' />"))));
    }
  }
}
