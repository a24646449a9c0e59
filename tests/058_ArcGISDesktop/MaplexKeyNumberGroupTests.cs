using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MaplexKeyNumberGroupTests
  {
    // Job: the labeling tab's key number groups dialog edits copies of the map's groups; OK hands the general
    // placement properties with the edited groups to the save action, the map's own groups untouched.
    [Fact]
    public async Task OkSavesTheEditedKeyNumberGroups()
    {
      var group = new CIMMaplexKeyNumberGroup { Name = "Wells", MaximumNumberOfLines = 4 };
      var properties = new CIMMaplexGeneralPlacementProperties { KeyNumberGroups = new[] { group } };
      CIMMaplexGeneralPlacementProperties saved = null;
      var dialog = new MaplexKeyNumberGroupViewModel(properties, gpp => { saved = gpp; return Task.CompletedTask; });
      dialog.Initialize();

      dialog.KeyNumberGroups[0].MaximumNumberOfLines = 8;
      dialog.KeyNumberGroups.Add(new CIMMaplexKeyNumberGroup { Name = "Springs" });
      await dialog.ApplyAsync();

      Assert.Equal(4, group.MaximumNumberOfLines);
      Assert.Equal(8, saved.KeyNumberGroups[0].MaximumNumberOfLines);
      Assert.Equal("Springs", saved.KeyNumberGroups[1].Name);
    }
  }
}
