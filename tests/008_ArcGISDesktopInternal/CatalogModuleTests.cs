using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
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

    private static FolderConnectionContainer LoadCatalog()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "008_ArcGISDesktopInternal", "src", "ADCatalog.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.Catalog.dll"));
      ItemCacheFactory.Current.Reset();
      Assert.IsType<GeoDatabaseModule>(Model.FindModule("esri_geodatabase_module"));
      return Assert.IsType<FolderConnectionContainer>(ItemCacheFactory.Current.GetProjectItemContainer("FolderConnection"));
    }

    // Job: a folder connected to the project is browsed through the catalog's container: the folder's files and
    // folders are its children, and the connection is saved under its container's type.
    [Fact]
    public void ConnectedFolderIsBrowsedForItsFilesAndFolders()
    {
      var container = LoadCatalog();
      string folderPath = Path.Combine(Path.GetTempPath(), "catalog-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(folderPath, "data"));
      File.WriteAllText(Path.Combine(folderPath, "roads.csv"), "id,name\n1,Main");
      try
      {
        var folder = Assert.IsType<FolderConnectionProjectItem>(container.CreateItem(null, folderPath, "FolderConnection", null));
        Assert.Same(folder, container[folderPath]);
        Assert.False(folder.IsInvalid);
        Assert.Equal(Path.GetFileName(folderPath), folder.Name);
        Assert.Equal("FolderConnection", folder.GetInfo().Type);

        var children = ((IItemInternal)folder).GetItems(BrowseConcerns.Default).Select(i => i.Name).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "data", "roads.csv" }, children);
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
  }
}
