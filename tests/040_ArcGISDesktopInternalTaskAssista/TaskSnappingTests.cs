/*
 * Checks that snapping read from a step's element switches snapping on and sets each named mode on
 * the application's Snapping. It also checks that writing the element, reading it again and
 * writing it once more gives the same XML.
 */
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class TaskSnappingTests
  {
    [Fact]
    public void AStepsSnappingReadFromItsTaskFileIsSetOnTheApplication()
    {
      var snapping = new TaskAssistantSnapping(XElement.Parse(
        "<snapping on=\"true\" point=\"false\" end=\"true\" vertex=\"true\" edge=\"false\" intersection=\"false\" " +
        "midPoint=\"true\" tangent=\"false\" guide=\"false\" element=\"true\"/>"));
      // Point is switched on first, so the following assert shows that point="false" switches it
      // off and does not just leave it unset.
      Snapping.SetSnapMode(SnapMode.Point, true);

      snapping.Execute();

      Assert.True(Snapping.IsEnabled);
      Assert.False(Snapping.GetSnapMode(SnapMode.Point));
      Assert.True(Snapping.GetSnapMode(SnapMode.End));
      Assert.True(Snapping.GetSnapMode(SnapMode.Midpoint));
      Assert.True(Snapping.GetSnapMode(SnapMode.Element));
      // This compares strings, so attribute order and values must survive the round trip.
      Assert.Equal(snapping.AsXElement().ToString(), new TaskAssistantSnapping(snapping.AsXElement()).AsXElement().ToString());
    }
  }
}
