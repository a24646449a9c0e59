/*
 * Round-trips a preset through a temporary file and checks the code for a file that is missing.
 * The random name keeps runs apart, and finally deletes the file even when an assert fails.
 */
using System.IO;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.Layouts
{
  // An export preset (.xprt) is read back as it was saved, and a file that can't be read gives a result code.
  public class ExportPresetTests
  {
    [Fact]
    public void FolderPathEndingInBackslashKeepsTheSeriesOptions()
    {
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xprt");
      try
      {
        // An output file name that ends in a backslash must not stop the map series options saved
        // with it from being read back.
        var saved = new ExportPreset { IsLayout = true, Format = new PDFFormat { OutputFileName = @"C:\out\" }, MapSeriesOptions = new MapSeriesExportOptions { CustomPages = "2-4" } };
        Assert.Equal(ExportPreset.SaveResultCode.Success, saved.SaveToFile(path).Code);

        var read = new ExportPreset();
        Assert.Equal(ExportPreset.ReadResultCode.Success, read.ReadFromoFile(path).Code);
        Assert.Equal(@"C:\out\", read.Format.OutputFileName);
        Assert.Equal("2-4", read.MapSeriesOptions?.CustomPages);
      }
      finally { File.Delete(path); }
    }

    [Fact]
    public void MissingFileGivesFileNotFound()
    {
      // The random folder in this path is never created, so the file cannot exist.
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "gone.xprt");
      Assert.Equal(ExportPreset.ReadResultCode.FileNotFound, new ExportPreset().ReadFromoFile(path).Code);
    }
  }
}
