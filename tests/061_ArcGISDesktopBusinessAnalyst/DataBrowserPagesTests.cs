using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SavedLists;
using ArcGIS.Desktop.BusinessAnalyst.Services.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Services.VariableList;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class DataBrowserPagesTests
  {
    /// <summary>A data source of two collections groups.</summary>
    private class Source : IDataSource<CountryItem>
    {
      public IEnumerable<ICollectionsGroup> LoadAllGroups() =>
        new[] { new CollectionsGroup("Population", "population"), new CollectionsGroup("Income", "income") };
      public IEnumerable<IDataCollectionHeader> LoadCollectionHeadersByGroupID(ICollectionsGroupID id) => Enumerable.Empty<IDataCollectionHeader>();
      public IEnumerable<IDataItem<CountryItem>> Search(ICollectionID id, string text, bool fastSearch = true, bool semanticSearch = false) => throw new NotImplementedException();
      public IDataCollectionInfo<CountryItem> LoadCollectionByID(ICollectionID id) => throw new NotImplementedException();
      public Task<IDataCollectionInfo<CountryItem>> LoadCollectionByIDAsync(ICollectionID id) => throw new NotImplementedException();
      public IEnumerable<IDataItem<CountryItem>> GetPopularVariables(ICollectionID id) => Enumerable.Empty<IDataItem<CountryItem>>();
      public void Cancel() { }
      public bool IsLicensed() => true;
      public bool IsSemanticSearchSupported() => false;
      public int GetVariableCount(ICollectionID id) => 0;
      public int GetNewAndNotableCount(ICollectionID id) => 0;
      public IEnumerable<IGrouping<string, IDataItem<object>>> LoadAllGroupedVariables() => throw new NotImplementedException();
    }

    private class Model : DataBrowserModelBase<CountryItem>
    {
      public override IDataProvider<CountryItem> DataProvider { get; } = new BaseProvider<CountryItem>(new Source());
      public override ISDCProvider SDCProvider => null;
      public override IVariableListProvider VariableListProvider => null;
      public override IListsManager<IDataItemID> SavedListsManager => null;
    }

    [Fact]
    public async Task TheCategoriesPageListsACategoryPageForEachCollectionsGroupOfTheDataSource()
    {
      var root = new DataBrowserViewModel(() => new Model());
      var categories = new CategoriesPageViewModel(root, "Categories");

      await categories.InitializeAsync();

      var pages = categories.ChildPages.Select(page => Assert.IsType<CategoryPageViewModel>(page)).ToArray();
      Assert.Equal(new[] { "Population", "Income" }, pages.Select(page => page.DisplayName));
      Assert.All(pages, page => Assert.Same(categories, page.Parent));
    }

    [Fact]
    public async Task RefreshingMyCustomDataPageLoadsTheDataSourceModelAnew()
    {
      int loads = 0;
      var root = new DataBrowserViewModel(() => { loads++; return new Model(); });
      var first = await root.RootModel.ValueAsync;
      var page = new MyCustomDataPageViewModel(new CategoriesPageViewModel(root, "Categories"), "My data");

      Assert.True(page.CanRefresh);
      Assert.True(await page.Refresh());

      Assert.NotSame(first, await root.RootModel.ValueAsync);
      Assert.Equal(2, loads);
    }
  }
}
