using System;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RasterFunctionTemplateTests : IDisposable
  {
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "rfx_" + Guid.NewGuid().ToString("N"));

    public RasterFunctionTemplateTests()
    {
      Directory.CreateDirectory(_folder);
    }

    public void Dispose()
    {
      RasterFunctionsManager.RegistryFolder = null;
      Directory.Delete(_folder, true);
    }

    // A category folder's templates are read into items: name, description, help and icons from
    // the template, the ID being the name; only the folder's own *.rft.xml files count.
    [Fact]
    public void CategoryFolderTemplatesAreReadIntoItems()
    {
      File.WriteAllText(Path.Combine(_folder, "Slope.rft.xml"),
        "<RasterFunctionTemplate><Name>Slope Degrees</Name><Description>Slope of a DEM</Description>" +
        "<Help>slope help</Help><Image>Slope32</Image></RasterFunctionTemplate>");
      File.WriteAllText(Path.Combine(_folder, "notes.xml"), "<RasterFunctionTemplate><Name>Not a template</Name></RasterFunctionTemplate>");
      Directory.CreateDirectory(Path.Combine(_folder, "sub"));
      File.WriteAllText(Path.Combine(_folder, "sub", "Deep.rft.xml"), "<RasterFunctionTemplate><Name>Deep</Name></RasterFunctionTemplate>");

      var category = new RasterFunctionCategory("My templates", "cat1") { CategoryPath = _folder };
      category.FetchRasterFunctions();

      var item = Assert.Single(category.RasterFunctionItems);
      Assert.Equal("Slope Degrees", item.Name);
      Assert.Equal("Slope Degrees", item.FunctionID);
      Assert.Equal("Slope of a DEM", item.Description);
      Assert.Equal("slope help", item.FunctionHelp);
      Assert.Equal("cat1", item.CategoryID);
      Assert.Equal(esriRasterFunctionCategoryType.UserDefinedSystem, item.ParentCategoryType);
      Assert.Equal(esriRasterFunctionType.rasterFunctionTemplate, item.FunctionItemType);
      Assert.Equal(Path.Combine(_folder, "Slope.rft.xml"), item.FullPath);
      // The template's image is both icons.
      Assert.Equal("Slope32", item.LargeIconImage);
      Assert.Equal("Slope32", item.SmallIconImage);
      // A template that is not a system function is found by its path.
      Assert.Equal(item.FullPath, item.GetURI());
    }

    // Template text that is no file is parsed as XML: no path, the generic name when it has none,
    // and a thumbnail that names no file gives way to the ThumbnailEx text.
    [Fact]
    public void TemplateTextWithoutNameOrThumbnailFile()
    {
      var item = new RasterFunctionItem("<RasterFunctionTemplate><Thumbnail>missing.png</Thumbnail><ThumbnailEx>base64data</ThumbnailEx></RasterFunctionTemplate>");

      Assert.Null(item.FullPath);
      Assert.Equal("RasterFunction", item.Name);
      Assert.Equal("base64data", item.ThumbnailEx);
      Assert.Equal("RasterProcessingTemplate32", item.LargeIconImage);
      Assert.Throws<System.Xml.XmlException>(() => new RasterFunctionItem("not a template"));
    }

    // A system function counts its inputs from the registry's arguments: required single rasters
    // are inputs, arguments that take scalars count as scalar inputs, a raster array makes it take
    // one; hidden arguments count for nothing.
    [Fact]
    public void SystemFunctionCountsItsInputsFromTheRegistry()
    {
      WriteRegistry();
      var registry = RasterFunctionsManager.GetRasterFunctionsRegistry();
      var item = new RasterFunctionItem(registry.GetDefinition("{band-arith}"));
      item.InitSystemFunction();

      Assert.Equal(2, item.NumberOfInputs);
      Assert.Equal(1, item.MaxScalarInputs);
      Assert.True(item.AcceptsRasterArray);
      Assert.Equal("Math", item.FunctionCategory.DisplayName);
      Assert.Equal("Arith16.png", item.SmallIconImage);
      Assert.Equal("Arith32.png", item.LargeIconImage);
      Assert.Equal("{band-arith}", item.GetURI());
    }

    // A well-known template of the registry is a template file of the templates folder, found by
    // its path, not by its ID.
    [Fact]
    public void WellKnownTemplateOfTheRegistryIsAFile()
    {
      WriteRegistry();
      var definition = RasterFunctionsManager.GetRasterFunctionsRegistry().GetDefinition("NDVI Colorized");
      var item = new RasterFunctionItem(definition);

      Assert.True(item.IsWellKnownRFT);
      Assert.Equal(esriRasterFunctionType.rasterFunctionTemplate, item.FunctionItemType);
      var expected = Path.Combine(_folder, "Templates", "NDVI Colorized.rft.xml");
      Assert.Equal(expected, item.FullPath);
      Assert.Equal(expected, item.GetURI());
    }

    // The customization search lists every system function for an empty search text, each as a
    // command whose ID is made fit for the configuration.
    [Fact]
    public void EmptySearchListsEveryFunctionAsACommand()
    {
      WriteRegistry();
      var commands = new RasterFunctionsComponent().GetCommandsList("").Result.ToList();

      Assert.Equal(2, commands.Count);
      Assert.Contains(commands, command => command.ID == "esri_dataSourcesRaster_rfx__band_arith_");
      Assert.Single(new RasterFunctionsComponent().GetCommandsList("ndvi*").Result);
    }

    private void WriteRegistry()
    {
      File.WriteAllText(Path.Combine(_folder, "RasterFunctionsRegistry.xml"), @"<rfxRegistry>
  <rfxCategories>
    <rfxCategory id='math' displayName='Math' />
  </rfxCategories>
  <rfxDefinitions>
    <rfxDefinition uri='{band-arith}' name='Band Arithmetic' image='Arith32.png' rfxCategoryRefID='math'>
      <rfxArgumentsInfo>
        <rfxArgumentInfo name='Raster' required='true'><dataType typeID='raster' /></rfxArgumentInfo>
        <rfxArgumentInfo name='Raster2' required='true'><dataType typeID='raster' attributes='acceptsScalar' /></rfxArgumentInfo>
        <rfxArgumentInfo name='Optional'><dataType typeID='raster' /></rfxArgumentInfo>
        <rfxArgumentInfo name='Hidden' required='true' hidden='true'><dataType typeID='raster' attributes='acceptsScalar' /></rfxArgumentInfo>
        <rfxArgumentInfo name='Rasters'><dataType typeID='rasterarray' /></rfxArgumentInfo>
      </rfxArgumentsInfo>
    </rfxDefinition>
    <rfxDefinition uri='NDVI Colorized' name='NDVI Colorized' isWellknownRFT='true' rfxCategoryRefID='math' />
  </rfxDefinitions>
</rfxRegistry>");
      RasterFunctionsManager.RegistryFolder = _folder;
    }
  }
}
