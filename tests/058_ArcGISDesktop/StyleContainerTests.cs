using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopMapping
{
  [Collection("Framework model")]
  public class StyleContainerTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Job: a style file is added to the project's styles through the container that the mapping configuration
    // gives the core (its items are what GetItems<StyleProjectItem> finds); it is held by its path under its name.
    [Fact]
    public void StyleIsAddedThroughTheMappingStyleContainer()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "058_ArcGISDesktop", "src", "ADMapping.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Mapping.dll"));
      // The start loads every part's configuration before the core reads the category (its list is kept from then on).
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "008_ArcGISDesktopInternal", "src", "ADCatalog.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Catalog.dll"));
      var element = Categories.GetComponentElements("esri_core_projectContainers").Single(e => e.ID == "esri_mapping_StyleContainer");
      var type = typeof(MapContainer).Assembly.GetType(element.ReadAttribute("className"), true);
      var container = Assert.IsType<StyleContainer>(Activator.CreateInstance(type, true));
      string path = Path.Combine(Path.GetTempPath(), "Intel.stylx");

      var style = Assert.IsType<StyleProjectItem>(container.CreateItem("Intel", path, "Style", null));

      Assert.Equal("Intel", style.Name);
      Assert.Same(style, container[path]);
      Assert.Equal("Style", container.ComponentType);
    }
  }
}
