/*
 * Runs the Business Listings output page against a fake database service. A bare name is put in
 * the folder of the path set before. An existing file raises the already-exists warning, and a
 * name the database rejects makes the page invalid with an error message and no warning.
 */
using System;
using System.IO;
using ArcGIS.Desktop.BusinessAnalyst.BusinessListings.Models;
using ArcGIS.Desktop.BusinessAnalyst.BusinessListings.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.BusinessListings;
using ArcGIS.Desktop.BusinessAnalyst.Services.Interfaces;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class BusinessListingsOutputPageTests
  {
    private class Database : IDatabaseSupportService
    {
      /// <summary>
      /// Validates only the file name. A name with a space gets error code 1, and any other name
      /// gets 0.
      /// </summary>
      public void ValidateTableName(string tablePath, out string fixedTableName, out int errorCode)
      {
        fixedTableName = Path.GetFileName(tablePath);
        errorCode = fixedTableName.Contains(' ') ? 1 : 0;
      }

      public void ParseCatalogPath(string catalogPath, out string databasePath, out string featureDatasetName, out string tableName)
        => throw new NotSupportedException();
    }

    private class Services : IServicesManager
    {
      /// <summary>
      /// Only the database service is given; the other two are null.
      /// </summary>
      public IDatabaseSupportService DatabaseSupportService { get; } = new Database();
      public IDataSourceService DataSourceService => null;
      public IDataCollectionService DataCollectionService => null;
    }

    [Fact]
    public void OutputPageTakesABareNameIntoTheCurrentFolderAndWarnsWhenItExists()
    {
      string folder = Directory.CreateTempSubdirectory().FullName;
      // An empty file named Shops makes that name exist in the folder.
      File.WriteAllText(Path.Combine(folder, "Shops"), "");
      var page = new OutputPageViewModel(new OutputPageModel(new Services()));
      // A full path sets the page's current folder; the file Old does not exist, so there is no
      // warning.
      page.OutputFilePath = Path.Combine(folder, "Old");
      Assert.True(page.IsValid);
      Assert.False(page.ShowAlreadyExistsWarning);

      // A bare name is joined to that folder, giving folder\Shops, which exists.
      page.OutputFilePath = "Shops";

      Assert.Equal(Path.Combine(folder, "Shops"), page.OutputFilePath);
      Assert.True(page.IsValid);
      Assert.True(page.ShowAlreadyExistsWarning);
      Assert.Null(page.OutputFilePathError);
    }

    [Fact]
    public void OutputPageDropsTheAlreadyExistsWarningForANameTheDatabaseRejects()
    {
      string folder = Directory.CreateTempSubdirectory().FullName;
      File.WriteAllText(Path.Combine(folder, "Shops"), "");
      var page = new OutputPageViewModel(new OutputPageModel(new Services()));
      page.OutputFilePath = Path.Combine(folder, "Shops");
      Assert.True(page.ShowAlreadyExistsWarning);

      // "coffee shops" has a space, so validation returns 1. The page becomes invalid, shows the
      // incorrect file name message and clears the warning it had shown for Shops.
      page.OutputFilePath = Path.Combine(folder, "coffee shops");

      Assert.False(page.IsValid);
      Assert.Equal(BusinessListingsRes.Output_IncorrectFilename, page.OutputFilePathError);
      Assert.False(page.ShowAlreadyExistsWarning);
    }

    [Fact]
    public void OutputPageRefusesANameTheDatabaseRejects()
    {
      var page = new OutputPageViewModel(new OutputPageModel(new Services()));
      // A full path alone is enough here, and the space still makes the name invalid.
      page.OutputFilePath = Path.Combine(Path.GetTempPath(), "coffee shops");
      Assert.False(page.IsValid);
      Assert.Equal(BusinessListingsRes.Output_IncorrectFilename, page.OutputFilePathError);
    }
  }
}
