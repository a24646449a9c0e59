using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.COGO;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  public class TraverseClosingLocationTests
  {
    // Job: with no course selected, "set closing location before" closes the last opened traverse on its start point.
    [Fact]
    public async Task WithNoCourseSelectedTheTraverseClosesOnItsStartPoint()
    {
      var traverse = new Traverse { StartPoint = MapPointBuilderEx.CreateMapPoint(10, 20) };
      new TraverseViewModel(traverse);
      var command = new SetClosingLocationBeforeCommand();

      await (Task)typeof(SetClosingLocationBeforeCommand).GetMethod("OnClickAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, null);

      Assert.Same(traverse.StartPoint, traverse.ClosingPoint);
    }
  }
}
