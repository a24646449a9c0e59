/*
 * Checks that the dimension style picker turns serialized style XML into style objects and raises
 * its warning flag when one string in the list does not parse. The picker is filled in two steps,
 * InitAsync with the XML list and then InitializeAsync, and the test runs both steps twice on the
 * same picker.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Dimensions;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class DimensionStylePickerTests
  {
    [Fact]
    public async Task ThePickerReadsTheStylesItIsGivenAndWarnsOfOneItCannotRead()
    {
      var xml = XmlUtil.SerializeCartoXObject(new CIMDimensionStyle { Expression = "Survey", DisplayPrecision = 3 });

      var picker = new DimensionStylePickerViewModel(false, null, RendererTarget.Default);
      await picker.InitAsync(null, MapViewingMode.Map, new List<string> { xml });
      await picker.InitializeAsync();
      Assert.False(picker.ShowWarningMessage);
      var style = Assert.Single(picker.Styles);
      Assert.Equal("Survey", style.Expression);
      Assert.Equal(3, style.DisplayPrecision);

      // The first run left the warning false, so on this reused picker the warning has to come
      // from the unreadable second string.
      await picker.InitAsync(null, MapViewingMode.Map, new List<string> { xml, "<NotAStyle" });
      await picker.InitializeAsync();
      Assert.True(picker.ShowWarningMessage);
    }
  }
}
