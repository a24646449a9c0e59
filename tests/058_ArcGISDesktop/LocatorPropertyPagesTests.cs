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
    private const string Definition =
      "<locator>" +
      "<section><name>Input Address Fields</name><sectionid>3</sectionid>" +
      "<property ref=\"IAF_InputFields\" value=\"\"><fields><field name=\"Address\" value=\"ADDR;STREET\" required=\"true\" /><field name=\"City\" value=\"CITY\" /></fields></property></section>" +
      "<section><name>Outputs</name><sectionid>4</sectionid>" +
      "<property ref=\"WriteXYCoordFields\" value=\"false\"><domain><value label=\"Yes\">true</value><value label=\"No\">false</value></domain></property>" +
      "<property ref=\"ShowElapsedTime\" value=\"false\" /></section>" +
      "</locator>";

    private static (LocatorPropertyManager, FindProvider) Manager()
    {
      var provider = new FindProvider { Name = "Streets", Path = @"C:\data\Streets.loc" };
      var manager = new LocatorPropertyManager(new[] { provider });
      manager.SetLocatorDefinition(provider, Definition);
      return (manager, provider);
    }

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
      Assert.Equal(new[] { "ADDR", "STREET" }, page.CurField.ParsedValue.Select(r => r.Name));
      Assert.True(page.CurField.IsRequired);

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

      Assert.Equal(new[] { "Yes", "No" }, page.Write_X_and_Y_coordinatesDomain);
      page.Write_X_and_Y_coordinates = "Yes";
      Assert.True(page.IsModified);
      await page.CommitAsyncInternal();

      var properties = Section(manager.GetLocatorDefinitionToModify(provider), "4").GetElementsByTagName("property").OfType<XmlElement>()
        .ToDictionary(p => p.GetAttribute("ref"), p => p.GetAttribute("value"));
      Assert.Equal("true", properties["WriteXYCoordFields"]);
      Assert.Equal("false", properties["ShowElapsedTime"]);
    }
  }
}
