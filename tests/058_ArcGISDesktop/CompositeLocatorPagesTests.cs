/*
 * Checks how a composite locator's definition XML is read into its property manager and page view
 * models. It covers the composite's own input address fields and each participating locator with
 * its path, field mappings and minimum match score. It also checks how the input mapping page's
 * validity follows the selected participant. The definition is built as a string from
 * CompositeFields and Participant blocks nested in a locators element.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class CompositeLocatorPagesTests
  {
    /// <summary>
    /// Builds one participant. About gives its name and folder, and Input Address Fields its own
    /// fields, each value naming the composite field it maps to. Geocoding Options gives a minimum
    /// match score of 85 bounded by 0 and maxScore.
    /// </summary>
    private static string Participant(string name, string fields, string maxScore) =>
      "<locator><section><name>About</name><sectionid>0</sectionid><property ref=\"CL_AliasName\" name=\"" + name + "\" path=\"C:\\data\" value=\"" + name + "\" /></section>" +
      "<section><name>Input Address Fields</name><sectionid>3</sectionid><property ref=\"IAF_InputFields\" value=\"\"><fields>" + fields + "</fields></property></section>" +
      "<section><name>Geocoding Options</name><sectionid>5</sectionid><property ref=\"MinimumMatchScore\" value=\"85\" minInclusive=\"0\" maxInclusive=\"" + maxScore + "\" /></section></locator>";

    private const string CompositeFields =
      "<section><name>Input Address Fields</name><sectionid>3</sectionid><property ref=\"IAF_InputFields\" value=\"\"><fields>" +
      "<field name=\"Address\" value=\"ADDR\" required=\"true\" /><field name=\"Zip\" value=\"ZIP\" /></fields></property></section>";

    // Job: a composite locator's participating locators are read in their order with their scores and their fields'
    // mappings to the composite's input fields; the first is selected, and a required field mapped to none, or a
    // score out of its bounds, makes the input mapping page invalid.
    [Fact]
    public async Task ParticipatingLocatorsAreReadWithTheirMappings()
    {
      // Streets maps Street to Address and leaves Postal unmapped. Postcodes maps Postal to Zip
      // but leaves the required Street unmapped, which is expected to make that participant
      // invalid.
      string definition = "<locator>" + CompositeFields + "<locators>" +
        Participant("Streets", "<field name=\"Street\" aliasname=\"Street\" value=\"Address\" required=\"true\" size=\"100\" /><field name=\"Postal\" value=\"\" />", "100") +
        Participant("Postcodes", "<field name=\"Postal\" value=\"Zip\" required=\"true\" /><field name=\"Street\" value=\"\" required=\"true\" />", "100") +
        "</locators></locator>";
      var provider = new FindProvider { Name = "Composite", Path = @"C:\data\Composite.loc" };
      var manager = new LocatorPropertyManager(new[] { provider });
      manager.SetLocatorDefinition(provider, definition);

      var addressFields = new CompositeLocatorInputAddressFieldsViewModel();
      await addressFields.InitializeAsync(manager);
      Assert.Equal("Address", addressFields.CurField.Name);
      Assert.Equal(new[] { "Address", "Zip" }, manager.LocatorProperties.InputAddressFields.Select(f => f.Name));

      var page = new CompositeLocatorInputMappingViewModel();
      await page.InitializeAsync(manager);
      Assert.Equal(new[] { "Streets", "Postcodes" }, manager.LocatorProperties.Children.Select(l => l.Name));
      Assert.Equal(new[] { 0, 1 }, manager.LocatorProperties.Children.Select(l => l.Index));
      // The participant's path joins its About folder with its name plus .loc, using the
      // platform's directory separator.
      Assert.Equal(@"C:\data" + System.IO.Path.DirectorySeparatorChar + "Streets.loc", page.CurrSelLocator.CLPath);
      // An empty mapping value is shown as <None>.
      Assert.Equal(new[] { "Address", "<None>" }, page.CurrSelLocator.MappingFields.Select(f => f.RawValue));
      Assert.Equal(85, page.CurrSelLocator.MinimumMatchScore.Value);
      Assert.True(page.IsValid);

      // 150 exceeds the maxInclusive bound of 100.
      page.CurrSelLocator.MinimumMatchScore.Value = 150;
      Assert.False(page.IsValid);
      page.CurrSelLocator.MinimumMatchScore.Value = 90;
      Assert.True(page.IsValid);

      var postcodes = manager.LocatorProperties.Children[1];
      Assert.False(postcodes.IsValid);
      // The page was valid while Streets was selected, even with Postcodes already invalid;
      // selecting Postcodes makes it invalid, so page validity follows the current selection.
      page.CurrSelLocator = postcodes;
      Assert.False(page.IsValid);
    }
  }
}
