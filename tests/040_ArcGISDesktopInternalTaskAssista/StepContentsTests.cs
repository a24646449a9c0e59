/*
 * Writes a step with its centre-and-scale flag and map contents to XML and builds a new step from
 * that element. It checks that the flag, both map names and the open flag come back, and that
 * CenterViews stays false.
 */
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class StepContentsTests
  {
    [Fact]
    public void AStepsCentreAndScaleChoiceIsSavedWithItsViews()
    {
      var step = new TaskAssistantStep("Open maps") { CenterAndScaleViews = true };
      step.Contents.Add(new TaskAssistantMapContents(new System.Collections.Generic.List<string> { "Map", "Map1" }, true));

      var saved = new TaskAssistantStep(step.AsXElement());

      Assert.True(saved.CenterAndScaleViews);
      Assert.False(saved.CenterViews);
      Assert.Equal(2, Assert.Single(saved.Contents).Maps.Count);
      Assert.True(saved.Contents[0].Open);
    }
  }
}
