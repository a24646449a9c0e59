using System.IO;
using ArcGIS.Desktop.GeoProcessing;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The geoprocessing commands that work on files.
  public class CommandsTests
  {
    // Creating a new notebook where a notebook already lies leaves that notebook as it was.
    [Fact]
    public void NewNotebook_AtAnExistingPath_KeepsTheNotebook()
    {
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ipynb");
      const string notebook = "{\"cells\": [{\"cell_type\": \"code\", \"source\": [\"print(1)\"]}], \"metadata\": {}, \"nbformat\": 4, \"nbformat_minor\": 2}";
      File.WriteAllText(path, notebook);
      try
      {
        var failure = Record.Exception(() => Commands.OnCreateNewNotebook(path));
        Assert.Equal(notebook, File.ReadAllText(path));
        Assert.Null(failure);
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
