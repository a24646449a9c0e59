using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.Models;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.ViewModels.Settings;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  // The variable list editor's general page over a variable list file, as the editor dialog makes it (without the window):
  // its edits are written back to the file.
  public class VariableListEditorTests
  {
    [Fact]
    public void GeneralPageWritesItsChangesBackToTheFile()
    {
      string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".variablelist");
      File.WriteAllText(path, new CIMBAVariableList { Name = "Retail", Author = "Ann", Tags = "a,b", Variables = new CIMBAVariableListVariable[0] }.ToJson());
      try
      {
        // The page's reload on the list's change goes through the UI thread (WPF); here the list is read before the page.
        var model = new VariableListModel(path);
        model.Load();
        var page = new GeneralViewModel(new VariableListPropertiesViewModel(model));

        page.VariableListTitle = "Retail";
        page.VariableListAuthor = "Bob";
        page.VariableListTags = "a,b";
        page.Save();
        model.Save();
        Assert.True(page.IsModified);
        var saved = CIMBAVariableList.FromJson(File.ReadAllText(path));
        Assert.Equal("Bob", saved.Author);
        Assert.Equal("Retail", saved.Name);
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
