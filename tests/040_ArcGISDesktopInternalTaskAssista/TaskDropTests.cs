/*
 * Checks that the task assistant's configuration registers a drop handler for task files, and that
 * loading such a file fills the pane with its groups and tasks. The test resets the shared
 * framework model and loads Config.daml from the repository. It then writes a zip archive holding
 * a Config.xml and a tasks entry to a fresh temporary folder. It checks the registry record, then
 * calls LoadTaskFile on the pane's view model directly, because the handler's own path needs WPF.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopTaskAssistant
{
  /// <summary>
  /// Every test class in this collection resets the static framework model, and xUnit does not run
  /// tests of one collection in parallel.
  /// </summary>
  [Collection("Framework model")]
  public class TaskDropTests
  {
    /// <summary>
    /// CallerFilePath supplies the path of this source file. Going up two folders reaches the
    /// folder under which the part's src folder is combined.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: a task file dropped on the program is read by the configured drop handler and its groups and tasks
    // are shown in the task assistant's pane.
    [Fact]
    public void ADroppedTaskFileShowsItsGroupsAndTasks()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "040_ArcGISDesktopInternalTaskAssista", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.TaskAssistant.dll"));
      // A new temporary subfolder keeps runs apart. The name ends in the task extension, which the
      // record's DataType is checked against below.
      string fileName = Path.Combine(Directory.CreateTempSubdirectory().FullName, "roads" + TaskConstants.TaskFileExtWithDot);
      using (ZipArchive archive = ZipFile.Open(fileName, ZipArchiveMode.Create))
      {
        using (var writer = new StreamWriter(archive.CreateEntry("Config.xml").Open()))
          writer.Write("<Configuration><TaskID>{5B4D7A1E-0F43-4C1A-9B7E-2D3C4B5A6F70}</TaskID><ArcgisVersion>3.0</ArcgisVersion><taskFileVersion>1</taskFileVersion><Name>Roads</Name></Configuration>");
        using (var writer = new StreamWriter(archive.CreateEntry("roads" + TaskConstants.TaskFileExt + ".xml").Open()))
          writer.Write("<tasks><group name=\"Edit\"><task name=\"Split\"/><task name=\"Merge\"/></group><task name=\"Check\"/></tasks>");
      }
      var record = (DropHandlerRecord)Model.CustomizationRegistry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeDropHandler)["esri_taskassistant_TaskDropHandler"];
      Assert.Equal(TaskConstants.TaskFileExtWithDot, record.DataType);
      Assert.Equal(typeof(TaskDropHandler).FullName, record.ClassName);

      // What the drop handler has the module do with the dropped file (its DropInfo and the module need WPF).
      var vm = Assert.IsType<TaskAssistantViewModel>(Model.DockPaneManager.Find("esri_taskassistant_TaskAssistantViewModel"));
      // The test method is synchronous, so Result waits for the load. The returned Guid is the
      // TaskID written into Config.xml.
      Assert.Equal(Guid.Parse("5B4D7A1E-0F43-4C1A-9B7E-2D3C4B5A6F70"), vm.LoadTaskFile(fileName, true).Result);
      // Top-level entries keep document order, so a group and a task outside any group stand side
      // by side.
      Assert.Equal(new[] { "Edit", "Check" }, vm.Tasks.Select(t => t.Name));
      Assert.Equal(new[] { "Split", "Merge" }, vm.Tasks[0].Children.Select(t => t.Name));
      Assert.Equal("Roads", vm.TaskAssistantModel.CurrentTaskFile.Title);
    }
  }
}
