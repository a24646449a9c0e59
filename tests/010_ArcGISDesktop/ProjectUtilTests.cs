/*
 * Checks that reading the save id of a project whose manifest holds only a tag returns an empty
 * string and leaves no temporary copy behind. The project is a zip with one basemanifest.json
 * entry. Leftover copies are found by matching its exact bytes against files in the temp folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ArcGIS.Desktop.Internal.Core.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class ProjectUtilTests
  {
    // A project whose manifest has no history gives no save id, and the temporary copy made to
    // read it is removed again.
    [Fact]
    public void GetProjectSaveID_RemovesTempCopyWhenManifestHasNoHistory()
    {
      string folder = Path.Combine(Path.GetTempPath(), "saveid-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      string project = Path.Combine(folder, "Local.aprx");
      try
      {
        using (ZipArchive zip = ZipFile.Open(project, ZipArchiveMode.Create))
        using (var writer = new StreamWriter(zip.CreateEntry("basemanifest.json").Open()))
          writer.Write("{\"tag\":\"" + Guid.NewGuid().ToString("N") + "\"}");
        byte[] content = File.ReadAllBytes(project);

        string saveID = ProjectUtil.GetProjectSaveID(project);

        Assert.Equal(string.Empty, saveID);
        var copies = new DirectoryInfo(Path.GetTempPath()).GetFiles()
          .Where(f => f.Length == content.Length && File.ReadAllBytes(f.FullName).SequenceEqual(content))
          .ToList();
        // Copies are deleted before the assertion so a failing run still removes them.
        copies.ForEach(f => f.Delete());
        Assert.Empty(copies);
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }
  }
}
