/*
 * Tests the data browser pages. The first test fakes the data collection service with
 * DispatchProxy objects that answer by member name. It builds a categories page for a local
 * dataset and checks the categories, the collection headers and the variables the browser makes
 * from two collections. The second test counts how often the browser's root model is built to
 * check that refreshing the custom data page loads it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SavedLists;
using ArcGIS.Desktop.BusinessAnalyst.Services.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Services.VariableList;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  /// <summary>
  /// Shares the xUnit collection with the other tests that register ServiceManager services, so
  /// they do not run in parallel and replace each other's fakes.
  /// </summary>
  [Collection("BA engine services")]
  public class DataBrowserPagesTests
  {
    /// <summary>A data source of two collections groups.</summary>
    private class Source : IDataSource<CountryItem>
    {
      /// <summary>
      /// Two groups, used only by the model in the refresh test. That test never searches or loads
      /// through this source.
      /// </summary>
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
      /// <summary>
      /// The provider wraps the two-group source; the other providers are left null.
      /// </summary>
      public override IDataProvider<CountryItem> DataProvider { get; } = new BaseProvider<CountryItem>(new Source());
      public override ISDCProvider SDCProvider => null;
      public override IVariableListProvider VariableListProvider => null;
      public override IListsManager<IDataItemID> SavedListsManager => null;
    }

    /// <summary>An engine object whose answers the test gives by member name; others are empty.</summary>
    public class Fake : DispatchProxy
    {
      /// <summary>
      /// Set by Make right after creation; Invoke calls it for every member.
      /// </summary>
      internal Func<string, object[], object> Answer;

      internal static T Make<T>(Func<string, object[], object> answer)
      {
        // DispatchProxy.Create returns the interface type, so the cast through object reaches the
        // proxy instance to set its answer.
        T proxy = DispatchProxy.Create<T, Fake>();
        ((Fake)(object)proxy).Answer = answer;
        return proxy;
      }

      protected override object Invoke(MethodInfo method, object[] args)
      {
        // A null answer gives the default: zero for value types, and null for reference types and
        // void.
        return Answer(method.Name, args) ?? (method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null);
      }
    }

    /// <summary>The collection's description (its type stands in two parts, so it is made from the contract's property).</summary>
    private static object Description(string id, string title)
    {
      // The description object is made from the property's own type, found through
      // IDataCollection, and its public id and title fields are set by reflection.
      object description = Activator.CreateInstance(typeof(IDataCollection).GetProperty(nameof(IDataCollection.Description)).PropertyType);
      description.GetType().GetField("id").SetValue(description, id);
      description.GetType().GetField("title").SetValue(description, title);
      return description;
    }

    /// <summary>
    /// A fake collection with one category and the given fields. The engine passes field indices as
    /// long, so they are cast to int for the array.
    /// </summary>
    private static IDataCollection Collection(string id, string title, Category category, params (string name, string alias)[] fields)
    {
      return Fake.Make<IDataCollection>((member, args) => member switch
      {
        "get_Description" => Description(id, title),
        "get_Categories" => Fake.Make<ICategories>((m, a) => m == "get_Count" ? 1L : m == "GetCategory" ? category : null),
        "get_Fields" => Fake.Make<IDCFields>((m, a) => m == "get_Count" ? (object)(long)fields.Length
          : m == "GetField" ? Fake.Make<IDCField>((f, _) => f == "get_FieldInfo"
            ? new DataCollectionField { name = fields[(int)(long)a[0]].name, alias = fields[(int)(long)a[0]].alias } : null) : null),
        _ => null
      });
    }

    [Fact]
    public async Task TheDataBrowserListsTheCategoriesAndVariablesOfALocalDatasetsCollections()
    {
      // Income comes first in the array but has DisplayOrder 2, while Key Facts has 1. The page
      // lists Population before Income, which follows DisplayOrder rather than the array.
      var collections = new[]
      {
        Collection("Income", "Income", new Category { Id = "income", Alias = "Income", DisplayOrder = 2 }, ("MEDHINC", "Median Household Income")),
        Collection("KeyFacts", "Key Facts", new Category { Id = "population", Alias = "Population", DisplayOrder = 1 }, ("TOTPOP", "Total Population"), ("TOTHH", "Households"))
      };
      string dataset = null;
      // Keeps the dataset ID the service was asked for, so the test can check that "USA" reached
      // it.
      IDataCollections Standard(string datasetID)
      {
        dataset = datasetID;
        return Fake.Make<IDataCollections>((m, a) => m == "get_Count" ? (object)(long)collections.Length : m == "GetDataCollection" ? collections[(int)(long)a[0]] : null);
      }
      // Standard collections come from the array. Custom collections are an empty proxy, so their
      // count is 0. Standard IDs join the two arguments with a dot.
      ServiceManager.Register<IDataCollectionService>(Fake.Make<IDataCollectionService>((member, args) => member switch
      {
        "GetStandardCollections" => Standard((string)args[0]),
        "GetCustomCollections" => Fake.Make<IDataCollections>((m, a) => null),
        "GetItemIdManager" => Fake.Make<IItemIdManager>((m, a) => m == "CreateStandardId" ? a[0] + "." + a[1] : null),
        _ => null
      }));
      try
      {
        var settings = new DataSourceInfoSettings(new DataSourceInfo { source = CalcSource.Local, datasetID = "USA" });
        // The root builds its model through this factory, from the collections of the local USA
        // dataset.
        var root = new DataBrowserViewModel(() => DataCollections.Instance.GetDataCollections(settings, ItemType.Variable));
        var categories = new CategoriesPageViewModel(root, "USA");

        // Loading the page fills ChildPages with one CategoryPageViewModel per category.
        await categories.InitializeAsync();

        Assert.Equal(new[] { "Population", "Income" }, categories.ChildPages.Select(page => Assert.IsType<CategoryPageViewModel>(page).DisplayName));
        Assert.Equal("USA", dataset);
        var provider = (await root.RootModel.ValueAsync).DataProvider;
        // The first group is Population, and its only collection header is Key Facts.
        var header = provider.GetDataCollectionsHeaders(provider.GetGroups().First().GroupID).Single();
        Assert.Equal("Key Facts", header.Alias);
        var variables = provider.GetDataCollection(header.DataCollectionID).Variables;
        Assert.Equal(new[] { "Total Population", "Households" }, variables.Select(variable => variable.Alias));
        // Variables keep the field order of the collection; ID.Value holds the field name and
        // Alias holds the field alias.
        Assert.Equal(new[] { "TOTPOP", "TOTHH" }, variables.Select(variable => variable.ID.Value));
      }
      finally
      {
        // Resets the service so later tests in the collection start without the fake.
        ServiceManager.Register<IDataCollectionService>(null);
      }
    }

    [Fact]
    public async Task RefreshingMyCustomDataPageLoadsTheDataSourceModelAnew()
    {
      int loads = 0;
      // Counts each time the root builds its model.
      var root = new DataBrowserViewModel(() => { loads++; return new Model(); });
      // The first load counts as one.
      var first = await root.RootModel.ValueAsync;
      var page = new MyCustomDataPageViewModel(new CategoriesPageViewModel(root, "Categories"), "My data");

      Assert.True(page.CanRefresh);
      // Refresh reports success and builds the root model again, so there is a new instance and
      // the count reaches 2.
      Assert.True(await page.Refresh());

      Assert.NotSame(first, await root.RootModel.ValueAsync);
      Assert.Equal(2, loads);
    }
  }
}
