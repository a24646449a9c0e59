using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class CustomRequestParametersTests
  {
    // Job: the user lists a web service layer's custom request parameters on its page; the page refuses a WMS request word and a
    // name given twice (in any case), and the named rows go into the layer's connection.
    [Fact]
    public async Task ThePageRefusesReservedAndRepeatedNamesAndWritesTheRestToTheConnection()
    {
      var page = new CustomRequestParametersViewModel { IsWMSLayer = true, IsInitialized = true };
      var token = new CustomParameterItemViewModel("token", "abc", page);
      page.CustomRequestParameters.Add(token);
      Assert.Null(page.Validate(token));

      var bbox = new CustomParameterItemViewModel("bbox", "1", page);
      page.CustomRequestParameters.Add(bbox);
      Assert.Equal(string.Format(ServiceLayerRes.CustomRequestParameterNameUsingReservedWordErrorMessage, "bbox"), page.Validate(bbox));
      Assert.False(page.IsValid);

      bbox.PropertyName = "TOKEN";
      Assert.True(bbox.HasError);
      Assert.False(page.CanCreateNewRow());

      // Taking the bad row away makes the page valid again.
      page.Remove(bbox);
      Assert.True(page.IsValid);

      page.CustomRequestParameters.Add(new CustomParameterItemViewModel());
      var connection = new CIMAGSServiceConnection();
      await CustomParametersUtilities.UpdateDataConnection(connection, CustomParametersUtilities.GetUpdatedCustomRequestParameters(page.CustomRequestParameters));
      Assert.Equal(new[] { ("token", "abc") }, connection.CustomParameters.Select(p => (p.Key, p.Value)));
    }

    // Job: the user adds a row with the page's add button and types a WMS request word into it; the row is checked like the others.
    [Fact]
    public void ARowAddedWithTheAddButtonIsChecked()
    {
      var page = new CustomRequestParametersViewModel { IsWMSLayer = true, IsInitialized = true };
      page.AddCustomRequestParameterCmd.Execute(null);
      var row = page.CustomRequestParameters.Single();

      row.PropertyName = "bbox";

      Assert.True(row.HasError);
      Assert.False(page.CanCreateNewRow());
    }
  }
}
