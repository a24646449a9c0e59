/*
 * Checks opening, reopening, closing and exporting task files through the task assistant's view
 * model. Each test resets the shared framework model and loads the part's Config.daml through
 * LoadConfiguration. It then opens a zip that WriteTaskFile builds in a temporary folder, with one
 * group task and one plain task. The export is read back with TaskFileUtils and compared by name,
 * Guid, task names and metadata. An export to a .zip path is expected to throw and to leave no
 * file behind.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using ArcGIS.Desktop.TaskAssistant;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopTaskAssistant
{
  [Collection("Framework model")]
  public class TaskFactoryTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    /// <summary>
    /// Model.Reset clears the static framework state before the configuration is added again, so
    /// earlier tests leave nothing registered.
    /// </summary>
    private static void LoadConfiguration()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "040_ArcGISDesktopInternalTaskAssista", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.TaskAssistant.dll"));
    }

    /// <summary>
    /// Each call writes to its own new temporary folder, so two calls in one test give two distinct
    /// files with the same TaskID. The version argument is placed unchanged into taskFileVersion.
    /// </summary>
    private static string WriteTaskFile(string version)
    {
      string fileName = Path.Combine(Directory.CreateTempSubdirectory().FullName, "roads" + TaskConstants.TaskFileExtWithDot);
      using (ZipArchive archive = ZipFile.Open(fileName, ZipArchiveMode.Create))
      {
        using (var writer = new StreamWriter(archive.CreateEntry("Config.xml").Open()))
          writer.Write("<Configuration><TaskID>{5B4D7A1E-0F43-4C1A-9B7E-2D3C4B5A6F70}</TaskID><ArcgisVersion>3.0</ArcgisVersion><taskFileVersion>" + version + "</taskFileVersion><Name>Roads</Name></Configuration>");
        using (var writer = new StreamWriter(archive.CreateEntry("roads" + TaskConstants.TaskFileExt + ".xml").Open()))
          writer.Write("<tasks><group name=\"Edit\"><task name=\"Split\"/></group><task name=\"Check\"/></tasks>");
      }
      return fileName;
    }

    // Job: a task file opened in the task assistant is exported as a task file of its own, which lists the same
    // tasks. (The factory's entry points reach the module through the WPF application object; they do the same.)
    [Fact]
    public async Task AnOpenedTaskFileIsExportedWithItsTasks()
    {
      LoadConfiguration();
      var vm = Assert.IsType<TaskAssistantViewModel>(Model.DockPaneManager.Find("esri_taskassistant_TaskAssistantViewModel"));
      // OpenTask returns the TaskID from Config.xml, which then serves as the key for looking the
      // file up in the project.
      Guid item = await vm.OpenTask(WriteTaskFile("1"), false);
      Assert.Equal(Guid.Parse("5B4D7A1E-0F43-4C1A-9B7E-2D3C4B5A6F70"), item);
      TaskAssistantFile file = vm.TaskAssistantModel.GetTaskFileFromProject(item);
      Assert.Same(vm.TaskAssistantModel.CurrentTaskFile, file);

      string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "copy" + TaskConstants.TaskFileExtWithDot);
      // The exported path is returned unchanged. The metadata string comes back from the read as
      // "<metadata />", which is XML's reformatting of the empty element.
      Assert.Equal(path, await vm.ExportTaskFile(file, "<metadata/>", path, false, true));
      var read = await TaskFileUtils.ReadLocalOrOnlineTaskFile(path);
      // Item1 reports success and Item4 carries the message, shown here as the assertion's text if
      // the read fails.
      Assert.True(read.Item1, read.Item4);
      var info = new TaskItemInfo(read.Item2);
      Assert.Equal("Roads", info.Name);
      Assert.Equal(item, info.Guid);
      // The group's task Split comes before the top-level Check, so the export lists tasks in
      // document order through groups.
      Assert.Equal(new[] { "Split", "Check" }, info.GetTasks().Select(task => task.Name));
      Assert.Equal("<metadata />", read.Item3);
    }

    // A task file opened again shows the project's file of the same task id; closed, it leaves the project.
    [Fact]
    public async Task ATaskFileOpenedAgainShowsTheProjectsFile()
    {
      LoadConfiguration();
      var vm = Assert.IsType<TaskAssistantViewModel>(Model.DockPaneManager.Find("esri_taskassistant_TaskAssistantViewModel"));
      Guid item = await vm.OpenTask(WriteTaskFile("1"), false);
      TaskAssistantFile first = vm.TaskAssistantModel.CurrentTaskFile;
      // The second file has the same TaskID, so the same Guid comes back and the project keeps one
      // file: the one already current.
      Assert.Equal(item, await vm.OpenTask(WriteTaskFile("1"), false));
      Assert.Same(first, vm.TaskAssistantModel.CurrentTaskFile);
      Assert.Single(vm.TaskAssistantModel.ProjectTaskFiles);

      // Clearing by Guid and then removing the file object leaves the pane locked and empty, and
      // the project lookup returns null.
      await vm.ClearTaskFile(item, true);
      await vm.RemoveTaskFile(first);
      Assert.True(vm.IsLocked);
      Assert.Empty(vm.Tasks);
      Assert.Null(vm.TaskAssistantModel.GetTaskFileFromProject(item));
    }

    // Error path: an export to a path that is no task file fails with the export error when errors are to be thrown.
    [Fact]
    public async Task AnExportToAPathThatIsNoTaskFileFails()
    {
      LoadConfiguration();
      var vm = Assert.IsType<TaskAssistantViewModel>(Model.DockPaneManager.Find("esri_taskassistant_TaskAssistantViewModel"));
      await vm.OpenTask(WriteTaskFile("1"), false);
      // The folder is new, so if File.Exists is false afterwards, the failed export wrote nothing.
      string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "copy.zip");
      // The fifth argument is true here as well, and with this path the call throws
      // ExportTaskException instead of returning.
      await Assert.ThrowsAsync<ArcGIS.Desktop.TaskAssistant.Exceptions.ExportTaskException>(() => vm.ExportTaskFile(vm.TaskAssistantModel.CurrentTaskFile, null, path, false, true));
      Assert.False(File.Exists(path));
    }
  }
}
