/*
 * The test drives the mosaic dataset multidimensional info page with an info display built from
 * engine-style JSON. The page's own attribute-change handler is bound by name and handed to
 * PopulateMultidimensionalInfo, so an attribute edit reaches the page. The display is put on the
 * page by reflection. The page's non-public JSON builder is then invoked to read what the engine
 * would be sent.
 */
using System.ComponentModel;
using System.Reflection;
using ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class MosaicDatasetMDInfoPageTests
  {
    // The multidimensional info page records an edited attribute value for the engine and refuses a
    // rename to a name another variable has.
    [Fact]
    public void EditedAttributeIsSentAndDuplicateNameRefused()
    {
      var page = new MosaicDatasetMDInfoViewModel();
      // Binds OnMdimVariableAttributeChanged on this page instance. Without it, the attribute edit
      // below would not mark the page modified.
      var handler = (PropertyChangedEventHandler)System.Delegate.CreateDelegate(typeof(PropertyChangedEventHandler), page, "OnMdimVariableAttributeChanged");
      var info = (DataSourceRasterHelper.MultidimensionalInfoDisplay)DataSourceRasterHelper.PopulateMultidimensionalInfo(
        "{\"variables\":[{\"name\":\"temp\",\"attributes\":{\"unit\":\"C\"}},{\"name\":\"salt\"}]}", handler, null, null, false, true, "temp");
      typeof(MosaicDatasetMDInfoViewModel).GetProperty("MultidimensionalInfo").SetValue(page, info);

      var temp = (DataSourceRasterHelper.MultidimensionalVariableInfo)System.Linq.Enumerable.First(info.VariableInfos);
      ((DataSourceRasterHelper.MultidimensionalVariableAttribute)temp.Attributes[0]).Value = "K";
      Assert.True(page.IsModified);
      var json = (string)typeof(MosaicDatasetMDInfoViewModel).GetMethod("GetUpdatedMdimInfoPropsJSON", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
      // The edited attribute is written as a unit key on the variable itself, and the variable
      // keeps its name.
      Assert.Equal("K", (string)JObject.Parse(json)["variables"][0]["unit"]);
      Assert.Equal("temp", (string)JObject.Parse(json)["variables"][0]["name"]);

      temp.IsInEditMode = true;
      // SALT differs from the other variable's name salt only in case, and the page still turns
      // invalid.
      temp.EditName = "SALT";
      Assert.False(page.IsValid);
    }
  }
}
