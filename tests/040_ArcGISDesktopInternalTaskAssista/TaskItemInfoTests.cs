/*
 * Checks that TaskItemInfo, built from a parsed configuration and tasks document, takes its name
 * and Guid from Config's Name and TaskID. It also checks that each task is paired with the path of
 * the group it sits in.
 */
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ArcGIS.Desktop.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class TaskItemInfoTests
  {
    [Fact]
    public void ATaskItemNamesItsTasksWithTheGroupTheyStandIn()
    {
      var config = XDocument.Parse("<Configuration><TaskID>{5B4D7A1E-0F43-4C1A-9B7E-2D3C4B5A6F70}</TaskID><Name>Parcels</Name></Configuration>");
      var tasks = XDocument.Parse("<tasks><group name=\"Edit\"><task name=\"Split\"/></group><task name=\"Review\"/></tasks>");

      var info = new TaskItemInfo(new TaskAssistantFile(config, tasks));

      Assert.Equal("Parcels", info.Name);
      Assert.Equal(System.Guid.Parse("5B4D7A1E-0F43-4C1A-9B7E-2D3C4B5A6F70"), info.Guid);
      // The task outside any group has an empty GroupPath, which gives the leading slash in
      // "/Review".
      Assert.Equal(new[] { "Edit/Split", "/Review" }, info.GetTasks().Select(task => task.GroupPath + "/" + task.Name));
    }
  }
}
