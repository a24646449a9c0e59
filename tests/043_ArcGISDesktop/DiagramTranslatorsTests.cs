/*
 * Deserializes a diagram as the server sends it and checks what ToJobDiagram carries over: the
 * version, step colors, bounds and action, the outgoing paths, and the annotation bounds.
 */
using System.Drawing;
using System.Linq;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using Newtonsoft.Json;
using Xunit;

namespace Tests.WorkflowClient
{
  public class DiagramTranslatorsTests
  {
    [Fact]
    public void AJobDiagramAsTheServerSendsItBecomesTheClientsDiagramWithItsStepsPathsAndAnnotations()
    {
      var json = @"{ ""diagramId"": ""d1"", ""diagramName"": ""Edit"", ""diagramVersion"": 3,
        ""steps"": [ { ""id"": ""s1"", ""name"": ""Start"", ""shape"": 2, ""color"": ""255, 0, 128"", ""outlineColor"": ""Red"",
          ""position"": ""10.6,20,100,50"", ""action"": { ""actionType"": ""Question"" },
          ""paths"": [ { ""nextStep"": ""s2"", ""assignedType"": ""Group"", ""assignedTo"": ""editors"", ""points"": [ { ""x"": 1, ""y"": 2 } ] } ] } ],
        ""annotations"": [ { ""text"": ""Note"", ""position"": ""5 6"" } ] }";

      var diagram = JsonConvert.DeserializeObject<EsriWorkflowModelsRestDiagramDiagram>(json).ToJobDiagram();

      Assert.Equal(3, diagram.DiagramVersion);
      var step = Assert.Single(diagram.Steps);
      // A color given as "r, g, b" text becomes that RGB color, and a color name such as Red
      // becomes the named color. The outline is compared by its ARGB value.
      Assert.Equal(Color.FromArgb(255, 0, 128), step.Color);
      Assert.Equal(Color.Red.ToArgb(), step.OutlineColor.Value.ToArgb());
      // The position text "10.6,20,100,50" is read as x, y, width and height, and x 10.6 rounds to
      // 11.
      Assert.Equal(new Rectangle(11, 20, 100, 50), step.Position);
      Assert.Equal("Question", step.Action.ActionType);
      var path = Assert.Single(step.NextSteps);
      // The path's assignedType text Group becomes the AssignedType enum value, and each x, y pair
      // becomes a Point.
      Assert.Equal(AssignedType.Group, path.AssignedType);
      Assert.Equal(new[] { new Point(1, 2) }, path.Points);
      // An annotation's position is only its place; its size is fixed.
      Assert.Equal(new Rectangle(5, 6, 150, 150), diagram.Annotations.Single().Position);
    }
  }
}
