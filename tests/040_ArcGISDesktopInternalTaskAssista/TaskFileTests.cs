/*
 * Checks reading a task archive from disk through TaskFileHelper, and how reading fails when the
 * file is no archive or does not exist. The successful case writes a zip with a Config.xml and a
 * tasks entry. It then builds a TaskAssistantFile from the helper's two documents and walks the
 * task's steps and palette. The failure cases expect false plus a non-empty message from
 * TaskFileUtils.ReadLocalTaskFile, ReadLocalTaskFile and ReadLocalOrOnlineTaskFile. None of them
 * expects an exception.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class TaskFileTests
  {
    [Fact]
    public void ATasksStepsAreReadFromItsTaskFileInOrder()
    {
      // Each test gets its own temporary folder, and deletes it at the end when the asserts pass.
      string dir = Directory.CreateTempSubdirectory().FullName;
      string fileName = Path.Combine(dir, "parcels" + TaskConstants.TaskFileExtWithDot);
      using (ZipArchive archive = ZipFile.Open(fileName, ZipArchiveMode.Create))
      {
        using (var writer = new StreamWriter(archive.CreateEntry("Config.xml").Open()))
          writer.Write("<Configuration><TaskID>{5B4D7A1E-0F43-4C1A-9B7E-2D3C4B5A6F70}</TaskID><ArcgisVersion>3.0</ArcgisVersion><taskFileVersion>1</taskFileVersion><Name>Parcels</Name><Author>me</Author></Configuration>");
        using (var writer = new StreamWriter(archive.CreateEntry("parcels" + TaskConstants.TaskFileExt + ".xml").Open()))
          writer.Write("<tasks><task name=\"Split parcel\"><step name=\"Select parcel\" autoRun=\"true\"><command>select</command></step>"
                     + "<palette name=\"Edit\"><step name=\"Split\"/><step name=\"Merge\"/></palette><step name=\"Save\" visible=\"false\"/></task></tasks>");
      }

      var helper = new TaskFileHelper(fileName);
      // ErrorMessage is the assertion's text, so a failed read shows why it failed.
      Assert.True(helper.ReadLocalTaskFile(), helper.ErrorMessage);
      var file = new TaskAssistantFile(helper.ConfigXDocument, helper.TaskXDocument);

      Assert.Equal("Parcels", file.Title);
      TaskAssistantTask task = Assert.Single(file.Tasks);
      Assert.Equal("Split parcel", task.Name);
      // The palette counts as one item of the task, between the two plain steps, although it holds
      // two steps.
      Assert.Equal(3, task.Items.Count);
      var first = Assert.IsType<TaskAssistantStep>(task.Items[0]);
      Assert.Equal("Select parcel", first.Name);
      // autoRun="true" and visible="false" check that step attributes are read; a step without
      // them is not checked here.
      Assert.True(first.AutoRun);
      var palette = Assert.IsType<TaskAssistantPalette>(task.Items[1]);
      Assert.Equal(new[] { "Split", "Merge" }, palette.Items.Select(step => step.Name));
      Assert.False(((TaskAssistantStep)task.Items[2]).Visible);

      // Written back, the step keeps what it does not read itself.
      XElement written = task.AsXElement().Element("step");
      // The command element survives the round trip through AsXElement.
      Assert.Equal("select", written.Element("command").Value);
      Directory.Delete(dir, true);
    }

    // Error path: a file with the task extension that is no task archive is not loaded, and an error message is given.
    [Fact]
    public void AFileThatIsNoTaskArchiveIsRefusedWithAMessage()
    {
      string dir = Directory.CreateTempSubdirectory().FullName;
      string fileName = Path.Combine(dir, "broken" + TaskConstants.TaskFileExtWithDot);
      // The file has the task extension but holds plain text, so only the content can tell that it
      // is no archive.
      File.WriteAllText(fileName, "no archive");

      // In the returned tuple, Item1 is success, Item2 the read result, and Item4 the message;
      // Item3 is not looked at here.
      var read = TaskFileUtils.ReadLocalTaskFile(fileName);

      Assert.False(read.Item1);
      Assert.Null(read.Item2);
      Assert.NotEmpty(read.Item4);
      Directory.Delete(dir, true);
    }

    // Error path: the reader itself refuses a damaged archive (and a download) with false and a message, not an exception.
    [Fact]
    public async Task TheReaderRefusesADamagedArchiveWithAMessage()
    {
      string dir = Directory.CreateTempSubdirectory().FullName;
      string fileName = Path.Combine(dir, "broken" + TaskConstants.TaskFileExtWithDot);
      File.WriteAllText(fileName, "no archive");

      var helper = new TaskFileHelper(fileName);
      Assert.False(helper.ReadLocalTaskFile());
      Assert.NotEmpty(helper.ErrorMessage);
      // A second helper is used, so the online read does not start from the state of the failed
      // local read.
      var online = new TaskFileHelper(fileName);
      Assert.False(await online.ReadLocalOrOnlineTaskFile());
      Assert.NotEmpty(online.ErrorMessage);
      Directory.Delete(dir, true);
    }

    // Error path: a path that is neither a file nor an address is refused with a message.
    [Fact]
    public async Task AMissingTaskFileIsRefusedWithAMessage()
    {
      // The folder exists but the file was never written.
      var helper = new TaskFileHelper(Path.Combine(Directory.CreateTempSubdirectory().FullName, "missing" + TaskConstants.TaskFileExtWithDot));

      Assert.False(await helper.ReadLocalOrOnlineTaskFile());
      Assert.NotEmpty(helper.ErrorMessage);
    }
  }
}
