using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Search.ExtractLocations;
using Xunit;

namespace Tests.ArcGISDesktopSearchExtractLocations
{
  public class OrganizeTemplatesTests
  {
    // A template file dropped on the organize templates dialog, with no file embedded, is added
    // as it was written (its name and the file it refers to) and unchanged since.
    [Fact]
    public void ATemplateFileDroppedOnTheDialogAddsItsTemplate()
    {
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lxttmpl");
      File.WriteAllText(path, "[{\"Name\":\"Coast\",\"CustomLocationsActiveFile\":\"c:\\\\places.lxtgaz\"},{},{}]");
      var templates = new ObservableCollection<SettingsTemplate> { new SettingsTemplate { Name = "Default" } };
      try
      {
        new OrganizeTemplatesViewModel(templates).filesDropped(new[] { path });
      }
      finally { File.Delete(path); }

      Assert.Equal(2, templates.Count);
      Assert.Equal("Coast", templates[1].Name);
      Assert.Equal("c:\\places.lxtgaz", templates[1].CustomLocationsActiveFile);
      Assert.False(templates[1].IsDirty);
    }

    // A dropped file that is not a template is skipped, and the template files after it are
    // still added.
    [Fact]
    public void AFileThatIsNotATemplateIsSkipped()
    {
      var broken = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lxttmpl");
      var good = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lxttmpl");
      File.WriteAllText(broken, "not a template");
      File.WriteAllText(good, "[{\"Name\":\"Coast\"},{},{}]");
      var templates = new ObservableCollection<SettingsTemplate>();
      try
      {
        new OrganizeTemplatesViewModel(templates).filesDropped(new[] { broken, good });
      }
      finally { File.Delete(broken); File.Delete(good); }

      Assert.Equal(new[] { "Coast" }, templates.Select(template => template.Name));
    }
  }
}
