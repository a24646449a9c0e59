/*
 * Tests drive the locator property pages against definition XML held by a LocatorPropertyManager.
 * Each page is initialized from the manager, its view model is edited, CommitAsyncInternal writes
 * the changes back, and the test parses GetLocatorDefinitionToModify again to read the result.
 * Pages are matched to sections by sectionid: 3 for input address fields, 4 for outputs and 2 for
 * the place-name alias table.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LocatorPropertyPagesTests
  {
    /// <summary>
    /// Section 3 lists fields whose value holds alternative names separated by semicolons; section
    /// 4 holds one option with a label-to-value domain and one without, both starting at "false" so
    /// that a change shows.
    /// </summary>
    private const string Definition =
      "<locator>" +
      "<section><name>Input Address Fields</name><sectionid>3</sectionid>" +
      "<property ref=\"IAF_InputFields\" value=\"\"><fields><field name=\"Address\" value=\"ADDR;STREET\" required=\"true\" /><field name=\"City\" value=\"CITY\" /></fields></property></section>" +
      "<section><name>Outputs</name><sectionid>4</sectionid>" +
      "<property ref=\"WriteXYCoordFields\" value=\"false\"><domain><value label=\"Yes\">true</value><value label=\"No\">false</value></domain></property>" +
      "<property ref=\"ShowElapsedTime\" value=\"false\" /></section>" +
      "</locator>";

    /// <summary>
    /// The provider is returned as well because the manager keys each definition by its provider.
    /// </summary>
    private static (LocatorPropertyManager, FindProvider) Manager()
    {
      var provider = new FindProvider { Name = "Streets", Path = @"C:\data\Streets.loc" };
      var manager = new LocatorPropertyManager(new[] { provider });
      manager.SetLocatorDefinition(provider, Definition);
      return (manager, provider);
    }

    /// <summary>
    /// Single throws when no section or more than one carries the id, so a commit that drops or
    /// duplicates a section fails here.
    /// </summary>
    private static XmlElement Section(string definition, string id)
    {
      var document = new XmlDocument();
      document.LoadXml(definition);
      return document.GetElementsByTagName("section").OfType<XmlElement>().Single(s => s["sectionid"].InnerText == id);
    }

    // Job: the input address fields page lists the locator's fields with their alternative names; a name
    // added to a field is written back into the locator's definition.
    [Fact]
    public async Task InputAddressFieldsAreReadAndWrittenBack()
    {
      var (manager, provider) = Manager();
      var page = new LocatorInputAddressFieldsViewModel();
      await page.InitializeAsync(manager);

      Assert.True(page.IsEnabled);
      Assert.Equal(new[] { "Address", "City" }, page.InputFields.Select(f => f.Name));
      // The Address value "ADDR;STREET" is split on the semicolon into two row items.
      Assert.Equal(new[] { "ADDR", "STREET" }, page.CurField.ParsedValue.Select(r => r.Name));
      Assert.True(page.CurField.IsRequired);

      // After adding TOWN, the City value is expected to be joined as "CITY;TOWN", while Address
      // keeps "ADDR;STREET".
      page.InputFields[1].ParsedValue.Add(new LocatorField.row_item("TOWN"));
      await page.CommitAsyncInternal();

      var fields = Section(manager.GetLocatorDefinitionToModify(provider), "3").GetElementsByTagName("field").OfType<XmlElement>();
      Assert.Equal(new[] { "ADDR;STREET", "CITY;TOWN" }, fields.Select(f => f.GetAttribute("value")));
    }

    // Job: an output option picked by its label is written as its value, and only the options changed
    // replace theirs in the definition.
    [Fact]
    public async Task ChangedOutputOptionIsWrittenAsItsValue()
    {
      var (manager, provider) = Manager();
      var page = new LocatorOutputsViewModel();
      await page.InitializeAsync(manager);

      // The domain is offered by its labels; picking "Yes" must write the value "true".
      Assert.Equal(new[] { "Yes", "No" }, page.Write_X_and_Y_coordinatesDomain);
      page.Write_X_and_Y_coordinates = "Yes";
      Assert.True(page.IsModified);
      await page.CommitAsyncInternal();

      var properties = Section(manager.GetLocatorDefinitionToModify(provider), "4").GetElementsByTagName("property").OfType<XmlElement>()
        .ToDictionary(p => p.GetAttribute("ref"), p => p.GetAttribute("value"));
      Assert.Equal("true", properties["WriteXYCoordFields"]);
      // ShowElapsedTime was not touched, so it must keep "false".
      Assert.Equal("false", properties["ShowElapsedTime"]);
    }

    // Job: the place-name alias table page writes back a table whose path holds an ampersand and an
    // address field mapped to none, and the definition keeps both values as they were read.
    [Fact]
    public async Task PlaceNameAliasTableIsWrittenBackEscaped()
    {
      var provider = new FindProvider { Name = "Places", Path = @"C:\data\Places.loc" };
      var manager = new LocatorPropertyManager(new[] { provider });
      // In the XML, the path holds &amp; and the City value holds &lt;None&gt;; once parsed they
      // read as R&D and <None>. The commit runs with no edits, so both must come back exactly as
      // they were read.
      manager.SetLocatorDefinition(provider,
        "<locator><section><name>Place Name Alias Table</name><sectionid>2</sectionid>" +
        "<property ref=\"PNAT_AliasTable\" value=\"Aliases\" path=\"C:\\data\\R&amp;D.gdb\\Aliases\"><domain><value>&lt;None&gt;</value><value>Aliases</value></domain></property>" +
        "<property ref=\"PNAT_AliasField\" value=\"\"><fields><field name=\"Alias Field\" value=\"ALIAS\" /></fields></property>" +
        "<property ref=\"PNAT_AddressFields\" value=\"\"><fields><field name=\"City\" value=\"&lt;None&gt;\" /></fields></property>" +
        "</section></locator>");
      var page = new LocatorPlaceNameAliasTableViewModel();
      await page.InitializeAsync(manager);
      await page.CommitAsyncInternal();

      var section = Section(manager.GetLocatorDefinitionToModify(provider), "2");
      var table = section.GetElementsByTagName("property").OfType<XmlElement>().Single(p => p.GetAttribute("ref") == "PNAT_AliasTable");
      // GetAttribute unescapes once, so this is equal only when the path was written with single
      // escaping.
      Assert.Equal(@"C:\data\R&D.gdb\Aliases", table.GetAttribute("path"));
      var city = section.GetElementsByTagName("field").OfType<XmlElement>().Single(f => f.GetAttribute("name") == "City");
      Assert.Equal("<None>", city.GetAttribute("value"));
    }
  }
}
