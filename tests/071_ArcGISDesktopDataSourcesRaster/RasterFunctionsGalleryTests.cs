using System.Linq;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RasterFunctionsGalleryTests
  {
    // The gallery lists the registry's functions under their categories, in the registry's order;
    // a category without functions is not shown, and each entry knows its gallery.
    [Fact]
    public void FunctionsAreGroupedByTheirCategories()
    {
      var registry = new RasterFunctionsRegistry
      {
        Categories = new[]
        {
          ItemCategory.Create("surface", "Surface", "", false),
          ItemCategory.Create("empty", "Empty", "", false),
          ItemCategory.Create("math", "Math", "", true),
        },
        Definitions = new[]
        {
          new RFxDefinition { URI = "esri_rfx_Plus", Name = "Plus", RFxCategoryRefID = "math" },
          new RFxDefinition { URI = "esri_rfx_Slope", Name = "Slope", RFxCategoryRefID = "surface" },
          new RFxDefinition { URI = "esri_rfx_Aspect", Name = "Aspect", RFxCategoryRefID = "surface" },
        },
      };
      var gallery = new RasterFunctionsGalleryViewModel(esriRasterFunctionGalleryViewMode.DockPane);

      gallery.Fill(registry.GetAllCategories(), registry.Definitions);

      Assert.Equal(new[] { "Surface", "Math" }, gallery.Categories.Select(c => c.Name));
      Assert.Equal(new[] { "esri_rfx_Slope", "esri_rfx_Aspect" }, gallery.Categories[0].FunctionItems.Select(f => f.FunctionID));
      Assert.All(gallery.Categories.SelectMany(c => c.FunctionItems), f => Assert.Same(gallery, f.MainGalleryVM));
    }
  }
}
