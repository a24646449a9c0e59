/*
 * The dialog view model takes the placement properties and a save callback, which the test
 * captures in saved. Initialize must run before editing, and ApplyAsync passes the resulting
 * properties to the callback.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MaplexAbbreviationDictionaryTests
  {
    // Job: the labeling tab's abbreviation dictionaries dialog edits copies of the map's dictionaries; OK hands the
    // general placement properties with the edited and added dictionaries to the save action, the others kept.
    [Fact]
    public async Task OkSavesTheEditedDictionariesWithThePlacementProperties()
    {
      var street = new CIMMaplexDictionaryEntry { Abbreviation = "St", Text = "Street" };
      var properties = new CIMMaplexGeneralPlacementProperties
      {
        DrawUnplacedLabels = true,
        Dictionaries = new[] { new CIMMaplexDictionary { Name = "Roads", MaplexDictionary = new[] { street } } }
      };
      CIMMaplexGeneralPlacementProperties saved = null;
      var dialog = new MaplexAbbreviationDictionaryViewModel(properties, gpp => { saved = gpp; return Task.CompletedTask; });
      dialog.Initialize();

      // The edit goes to a copy, so the original entry keeps "Street", as checked below.
      dialog.SelectedDictionary.Entries[0].Text = "Strasse";
      // The new dictionary takes the default resource name and becomes selected, so the next entry
      // is added to it.
      dialog.AddDictionaryCmd.Execute(null);
      dialog.SelectedDictionary.Entries.Add(new CIMMaplexDictionaryEntry { Abbreviation = "Mt", Text = "Mount" });
      await dialog.ApplyAsync();

      Assert.Equal("Street", street.Text);
      // A setting not edited in the dialog is carried over into the saved properties.
      Assert.True(saved.DrawUnplacedLabels);
      Assert.Equal(new[] { "Roads", MaplexAbbreviationDictionaryViewRes.DefaultDictionaryName }, System.Array.ConvertAll(saved.Dictionaries, d => d.Name));
      Assert.Equal("Strasse", saved.Dictionaries[0].MaplexDictionary[0].Text);
      Assert.Equal("Mount", saved.Dictionaries[1].MaplexDictionary[0].Text);
    }
  }
}
