using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Catalog
{
  // The catalog as the start joins it: its configuration gives the module the code finds by id and the project's
  // folder connections container that the core asks for.
  [Collection("Framework model")]
  public class CatalogModuleTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    private static FolderConnectionContainer LoadCatalog() => LoadContainer<FolderConnectionContainer>("FolderConnection");

    private static T LoadContainer<T>(string containerType)
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "008_ArcGISDesktopInternal", "src", "ADCatalog.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Catalog.dll"));
      // The start loads every part's configuration before the core reads the category (its list is kept from then on).
      Model.CustomizationRegistry.AddConfiguration(XDocument.Load(Path.Combine(RepositoryFolder(), "058_ArcGISDesktop", "src", "ADMapping.daml")),
        Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Mapping.dll"));
      Assert.IsType<GeoDatabaseModule>(Model.FindModule("esri_geodatabase_module"));
      // The core makes the project's containers from this category by their type (the framework's factory of
      // components needs WPF, so the test makes the class that the element names itself).
      var element = Categories.GetComponentElements("esri_core_projectContainers").Single(e => e.ReadAttribute("type") == containerType);
      var type = typeof(GeoDatabaseModule).Assembly.GetType(element.ReadAttribute("className"), true);
      return Assert.IsType<T>(Activator.CreateInstance(type));
    }

    // Job: a folder is connected to the project through the catalog's container: the container holds it by its path,
    // it is a folder to browse, named after the folder, and is saved under its container's type. (Its files are
    // fetched by the core's file scan, which reads the core's settings, and those need WPF.)
    [Fact]
    public void FolderIsConnectedThroughTheCatalogContainer()
    {
      var container = LoadCatalog();
      string folderPath = Path.Combine(Path.GetTempPath(), "catalog-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folderPath);
      try
      {
        var folder = Assert.IsType<FolderConnectionProjectItem>(container.CreateItem(null, folderPath, "FolderConnection", null));
        Assert.Same(folder, container[folderPath]);
        Assert.False(folder.IsInvalid);
        Assert.Equal(Path.GetFileName(folderPath), folder.Name);
        Assert.True(folder.IsContainer);
        Assert.Equal(folderPath, folder.PhysicalPath);
        Assert.Equal("FolderConnection", folder.GetInfo().Type);
        Assert.Equal(new[] { folder }, container.ToArray());
      }
      finally
      {
        Directory.Delete(folderPath, true);
      }
    }

    // A connection whose folder is gone stays in the project, shown broken, with nothing to browse.
    [Fact]
    public void ConnectionToAMissingFolderIsBroken()
    {
      var container = LoadCatalog();
      string folderPath = Path.Combine(Path.GetTempPath(), "catalog-missing-" + Guid.NewGuid().ToString("N"));

      var folder = container.CreateItem("Old data", folderPath, "FolderConnection", null);

      Assert.True(folder.IsInvalid);
      Assert.Equal("Old data", folder.Name);
      Assert.Empty(((IItemInternal)folder).GetItems(BrowseConcerns.Default));
    }

    // Job: a file geodatabase and an enterprise connection file are added to the project's databases through the
    // catalog's "GDB" container: each is typed by its path, opens with the workspace of its kind, and is saved under
    // the container's type.
    [Fact]
    public void DatabasesAreAddedThroughTheCatalogContainer()
    {
      var container = LoadContainer<GDBContainer>("GDB");
      string folderPath = Path.Combine(Path.GetTempPath(), "catalog-gdb-" + Guid.NewGuid().ToString("N"));
      string gdbPath = Path.Combine(folderPath, "Roads.gdb");
      string sdePath = Path.Combine(folderPath, "Parcels.sde");
      Directory.CreateDirectory(gdbPath);
      File.WriteAllText(sdePath, "");
      try
      {
        var gdb = Assert.IsType<GDBProjectItem>(container.CreateItem(null, gdbPath, "GDB", null));
        var sde = Assert.IsType<GDBProjectItem>(container.CreateItem(null, sdePath, "GDB", null));

        Assert.Equal("Roads.gdb", gdb.Name);
        Assert.Equal("database_fgdb", gdb.TypeID);
        Assert.Equal("database_egdb", sde.TypeID);
        Assert.True(gdb.IsGeodatabase());
        Assert.False(gdb.IsInvalid);
        Assert.Equal(ArcGIS.Core.CIM.WorkspaceFactory.FileGDB, Assert.IsType<ArcGIS.Core.CIM.CIMStandardDataConnection>(gdb.GetDatConnection()).WorkspaceFactory);
        Assert.Equal(ArcGIS.Core.CIM.WorkspaceFactory.SDE, Assert.IsType<ArcGIS.Core.CIM.CIMStandardDataConnection>(sde.GetDatConnection()).WorkspaceFactory);
        Assert.Equal("GDB", sde.GetInfo().Type);
        Assert.Equal(new[] { gdb, sde }, container.ToArray());
      }
      finally
      {
        Directory.Delete(folderPath, true);
      }
    }

    // Item properties open through the property page module, which the code finds by its id (esri_propertyPage_module).
    [Fact]
    public void PropertyPageModuleIsFoundByItsId()
    {
      LoadCatalog();
      Assert.IsType<ArcGIS.Desktop.Internal.Catalog.PropertyPages.PropertyPageModule>(Model.FindModule("esri_propertyPage_module"));
    }
  }
}
