using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The data engineering queue: tools are queued in order in their group, and deleting the selected ones hands
  // back the places they held.
  public class DEQueueTests
  {
    [Fact]
    public void DeletingSelectedTools_ReturnsTheirPlaces()
    {
      var queue = new DEQueueViewModel();
      var tool = new ToolInfo(XElement.Parse("<tool name='CalculateField' type='function' />"));
      for (int i = 0; i < 3; i++)
        queue.AddFunction(new DEInfoTool(tool, new[] { "in", i.ToString() }) { ToolIndex = i });
      queue.NewGroup();
      queue.AddFunction(new DEInfoTool(tool, new[] { "in", "3" }) { ToolIndex = 3 });

      Assert.Equal(new[] { "undefined", "undefined", "undefined", "Group 1" }, queue.ToolsInQueue.Select(t => t.Group));
      queue.ToolsInQueue[1].IsSelected = true;
      Assert.Equal(new List<int> { 1 }, queue.DeleteFunctions());
      Assert.Equal(new[] { "0", "2", "3" }, queue.ToolsInQueue.Select(t => t.parameters[1]));
    }

    // The output rules read the dataset's fields and a joined dataset's fields as the pane writes them.
    [Fact]
    public void OutputRules_ReadTheFieldsThePaneWrites()
    {
      var baseFields = new List<DEField> { new DEField("POP", FieldType.Integer, "Source") };
      var joinFields = new List<DEField> { new DEField("OBJECTID", FieldType.OID, "Source"), new DEField("AREA", FieldType.Double, "Source") };
      XElement node = SerialDEFields.GetElement(baseFields, joinFields);

      var exists = new CheckExistenceOutputFieldParameterDE(new List<int> { 1, 2 });
      Assert.False(exists.GetInformation(node, new[] { "in", "POP", "LONG" }, "CalculateField"));
      Assert.True(exists.GetInformation(node, new[] { "in", "DENSITY", "DOUBLE" }, "CalculateField"));

      var join = new SelectionJoinOutputParameterDE(1, 2);
      Assert.True(join.GetInformation(node, new[] { "in", @"C:\d\t.gdb\other", "" }, "JoinField"));
      var field = Assert.Single(join.InfoFieldOutput);
      Assert.Equal("AREA", field.Name);
      Assert.Equal(FieldType.Double, field.FieldType);
    }

    // A predefined rule hands out its fields on every call, and a field renamed for one queued tool stays as given.
    [Fact]
    public void PredefinedOutputRule_GivesItsFieldsOnEveryCall()
    {
      var rule = new PredefinedOutputParameterDE("Tool", -1, new List<DEField> { new DEField("A", FieldType.Double, "Tool"), new DEField("B", FieldType.Double, "Tool") });
      Assert.True(rule.GetInformation(null, new string[0], "Tool"));
      rule.InfoFieldOutput[0].SetInternalName(1);
      Assert.True(rule.GetInformation(null, new string[0], "Tool"));
      Assert.Equal(new[] { "A", "B" }, rule.InfoFieldOutput.Select(f => f.Name));
    }
  }
}
