/*
 * Creates a temporary folder holding one task file and one text file. It checks that the import
 * list shows only the task file, by name without extension, and that choosing it enables OK and
 * yields its full path.
 */
using System.IO;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class ImportFileListTests
  {
    [Fact]
    public void TheImportListShowsAFoldersTaskFilesAndGivesThePathOfTheChosenOne()
    {
      string dir = Directory.CreateTempSubdirectory().FullName;
      File.WriteAllText(Path.Combine(dir, "Roads" + TaskConstants.TaskFileExtWithDot), "");
      File.WriteAllText(Path.Combine(dir, "notes.txt"), "");

      var list = new ImportFileListViewModel(dir);
      Assert.Equal(new[] { "Roads" }, list.FileList);
      Assert.False(list.OKEnabled);

      list.SelectedFile = "Roads";
      Assert.True(list.OKEnabled);
      Assert.Equal(Path.Combine(dir, "Roads" + TaskConstants.TaskFileExtWithDot), list.FullSelectedFilePath);
      Directory.Delete(dir, true);
    }
  }
}
