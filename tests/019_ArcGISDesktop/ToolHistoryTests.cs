using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // A tool run as the geoprocessing history keeps it (the record the engine writes) and the tools' catalog entries
  // read from the toolbox's elements.
  public class ToolHistoryTests
  {
    private const string Record = @"<process id='gp:run1.xml' ticks='638000000000000000' has_error='false' version='1'>
      <tool name='Buffer' type='function' toolboxalias='analysis'><displayname>Buffer</displayname></tool>
      <params>
        <param name='in_features' displayname='Input Features' datatype='GPFeatureLayer' output='false' derived='false'>roads</param>
        <param name='out_feature_class' displayname='Output Feature Class' datatype='DEFeatureClass' output='true' derived='false'>C:\data\out.gdb\roads_buf</param>
        <param name='buffer_distance' displayname='Distance' datatype='GPLinearUnit' output='false' derived='false'>10 Meters</param>
        <param name='dissolve_option' displayname='Dissolve Type' datatype='GPString' output='false' derived='false'>#</param>
        <param name='out_count' displayname='Count' datatype='GPLong' output='true' derived='true'>3</param>
      </params>
      <environments>
        <param name='workspace' displayname='Current Workspace' datatype='DEWorkspace'>C:\data\work.gdb</param>
        <param name='extent' displayname='Extent' datatype='GPExtent'></param>
      </environments>
      <messages><msg type='0'>Start Time: now</msg><msg type='50' code='117'>WARNING 000117: Warning empty output generated.</msg></messages>
    </process>";

    // A run's record gives its tool, its parameters (those set and not derived are its call) and environments, its
    // messages, and its Python call with the values and environments it ran with.
    [Fact]
    public void RunRecord_IsReadWithItsParameters_AndMadeIntoItsPythonCall()
    {
      var data = toolHistoryData.FromString(Record);

      Assert.True(data.ToolInfo.IsValid);
      Assert.Equal("Buffer", data.ToolInfo.Name);
      Assert.Equal("Buffer_analysis", data.ToolInfo.ItemID);
      Assert.Equal(new[] { "in_features", "out_feature_class", "buffer_distance", "dissolve_option", "out_count" }, data.ParamList.Select(it => it.param_name));
      Assert.True(data.ParamList[1].isOutput);
      Assert.True(data.ParamList[4].isDerived);
      Assert.Equal(new[] { "workspace", "extent" }, data.EnvList.Select(it => it.param_name));

      var result = (IGPResult)data.GPResult;
      Assert.False(result.IsFailed);
      Assert.Equal(new[] { @"C:\data\out.gdb\roads_buf", "3" }, result.Values);
      Assert.True(data.HasErrorOrWarningMesages());
      Assert.Equal(2, toolHistoryDataExt.MessagesCountSafe(data));
      Assert.Equal(117, toolHistoryDataExt.MessageSafe(data, 1).ErrorCode);
      Assert.Null(toolHistoryDataExt.MessageSafe(data, 2));

      Assert.Equal("arcpy.analysis.Buffer(\"roads\", \"C:\\\\data\\\\out.gdb\\\\roads_buf\", \"10 Meters\", None)",
        data.build_snippet(false, false));
      Assert.Equal("with arcpy.EnvManager(workspace=\"C:\\\\data\\\\work.gdb\"):\n    arcpy.analysis.Buffer(in_features=\"roads\", out_feature_class=\"C:\\\\data\\\\out.gdb\\\\roads_buf\", buffer_distance=\"10 Meters\", dissolve_option=None)",
        data.build_snippet(true, true));
    }

    // A parameter's subtype that the history writes is read back with the run.
    [Fact]
    public void ParameterSubtype_IsReadBackAsWritten()
    {
      var param = toolHistoryData.param_info.toXML(new toolHistoryData.param_info
      {
        param_name = "in_file", displayname = "Input File", type = "DEFile", subDType = "txt;csv", value = @"C:\data\a.txt"
      });
      var data = toolHistoryData.FromString("<process id='gp:run2.xml' ticks='638000000000000000' has_error='false' version='1'>" +
        "<tool name='Buffer' type='function' toolboxalias='analysis'><displayname>Buffer</displayname></tool>" +
        "<params>" + param + "</params></process>");

      Assert.Equal("txt;csv", data.ParamList[0].subDType);
    }

    // A record that can't be read stands in the history as a failed run of an unknown tool.
    [Fact]
    public void UnreadableRecord_IsAFailedRunOfAnUnknownTool()
    {
      var data = toolHistoryData.FromString("<process version='0' id='gp:old.xml'/>");

      Assert.True(data.Progress.IsError);
      Assert.Equal("unknown", data.ToolInfo.Name);
      Assert.Empty(data.ParamList);
    }

    // A tool of a toolset in a toolbox reads its toolbox, its category (the toolsets down to it), its path and its
    // call name from the elements around it; the toolbox is named by its alias; an entry the engine failed to read
    // is not valid.
    [Fact]
    public void ToolOfToolbox_ReadsItsToolboxCategoryAndPath_FromTheElementsAroundIt()
    {
      var toolbox = XElement.Parse(@"<toolbox name='Tools' toolboxalias='mytools' path='C:\work\Tools.atbx'>
        <displayname>My Tools</displayname>
        <toolset name='Vector'><displayname>Vector</displayname>
          <toolset name='Lines'><displayname>Lines</displayname>
            <tool name='Smooth' type='script'><displayname>Smooth Lines</displayname><description>Smooths lines.</description><keywords>curve, Generalize</keywords></tool>
          </toolset>
        </toolset>
        <tool name='Broken' type='script' failed='true'><displayname>Broken</displayname></tool>
      </toolbox>");
      var smooth = new ToolInfo(toolbox.Descendants("tool").First());

      Assert.Equal("Smooth Lines", smooth.Name);
      Assert.Equal("script", smooth.ToolType);
      Assert.True(smooth.IsExecutable);
      Assert.Equal("Smooths lines.", smooth.Description);
      Assert.Equal(@"Vector\Lines", smooth.GetCategory());
      Assert.Equal(@"C:\work\Tools.atbx\Smooth", smooth.GetPhysicalPath());
      Assert.Equal(@"C:\work\Tools.atbx", smooth.GetContainerPath());
      Assert.Equal("My Tools", smooth.ToolBoxName);
      Assert.Equal(@"C:\work\Tools.atbx\Smooth", smooth.GetPath());
      Assert.Equal(new[] { "curve", "generalize" }, smooth.keys.OrderBy(it => it));

      var box = new ToolInfo(toolbox);
      Assert.True(box.IsContainer);
      Assert.Equal("mytools", box.ItemID);

      Assert.False(new ToolInfo(toolbox.Elements("tool").Single()).IsValid);
    }
  }
}
