/*
 * Loads the task assistant configuration into the reset framework model and writes a small task
 * archive to a temporary folder. It then loads the archive into the task assistant dock pane and
 * drives cut and copy on the pane. Throughout, it watches the paste command's Enabled state and
 * the designer clipboard.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopTaskAssistant
{
  /// <summary>
  /// Tests in the same xUnit collection run one after another. That matters because Model.Reset and
  /// AddConfiguration change the shared static framework model.
  /// </summary>
  [Collection("Framework model")]
  public class DesignerContextMenuTests
  {
    /// <summary>
    /// CallerFilePath supplies this source file's path at compile time. Going two levels up from
    /// its folder gives the repository root that holds each part's src folder.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: the designer's context menu cuts the selected task (its node shown as cut, paste offered), and a later copy
    // of another node takes the cut's place on the clipboard. (Pasting sets the project dirty: the project needs WPF.)
    [Fact]
    public async Task CutAndCopyFromTheContextMenuFillTheClipboard()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "040_ArcGISDesktopInternalTaskAssista", "src", "Config.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.TaskAssistant.dll"));
      string fileName = Path.Combine(Directory.CreateTempSubdirectory().FullName, "roads" + TaskConstants.TaskFileExtWithDot);
      using (ZipArchive archive = ZipFile.Open(fileName, ZipArchiveMode.Create))
      {
        using (var writer = new StreamWriter(archive.CreateEntry("Config.xml").Open()))
          writer.Write("<Configuration><TaskID>{5B4D7A1E-0F43-4C1A-9B7E-2D3C4B5A6F70}</TaskID><ArcgisVersion>3.0</ArcgisVersion><taskFileVersion>1</taskFileVersion><Name>Roads</Name></Configuration>");
        // The tasks entry holds a group "Edit" with task "Split", followed by an ungrouped task
        // "Check".
        using (var writer = new StreamWriter(archive.CreateEntry("roads" + TaskConstants.TaskFileExt + ".xml").Open()))
          writer.Write("<tasks><group name=\"Edit\"><task name=\"Split\"/></group><task name=\"Check\"/></tasks>");
      }
      var vm = Assert.IsType<TaskAssistantViewModel>(Model.DockPaneManager.Find("esri_taskassistant_TaskAssistantViewModel"));
      await vm.LoadTaskFile(fileName, false);
      var paste = Assert.IsAssignableFrom<ArcGIS.Desktop.Framework.Contracts.Button>(Model.GetPlugInWrapper("esri_taskassistant_PasteItemContextCommand"));
      // The clipboard sits on a static helper and can carry over from other tests. Clearing it
      // first makes paste start disabled.
      ArcGIS.Desktop.Internal.TaskAssistant.Designer.ClipboardHelper.ClearClipboard();
      paste.Update(null);
      Assert.False(paste.Enabled);

      // The pane lists the group before the ungrouped task. So Tasks[1] is "Check", which the next
      // asserts match to the file's Tasks[0].
      vm.Tasks[1].IsSelected = true;
      vm.CutItem(); // what the cut command calls on the pane (the module that hands it over needs WPF)
      paste.Update(null);
      Assert.True(paste.Enabled);
      Assert.True(vm.Tasks[1].IsCut);
      Assert.Same(vm.TaskAssistantModel.CurrentTaskFile.Tasks[0], ArcGIS.Desktop.Internal.TaskAssistant.Designer.ClipboardHelper.ClipboardContents.Single());

      vm.Tasks[1].IsSelected = false;
      vm.Tasks[0].IsSelected = true;
      // Copying the group clears the earlier node's cut mark and the helper's IsCut flag. The
      // group then replaces the cut task as the single clipboard item.
      vm.CopyItem();
      Assert.False(vm.Tasks[1].IsCut);
      Assert.False(ArcGIS.Desktop.Internal.TaskAssistant.Designer.ClipboardHelper.IsCut);
      Assert.Same(vm.TaskAssistantModel.CurrentTaskFile.TaskGroups[0], ArcGIS.Desktop.Internal.TaskAssistant.Designer.ClipboardHelper.ClipboardContents.Single());
    }
  }
}
