/*
 * Runs the world part page against fake engine services. Engine, a DispatchProxy, answers the
 * country list from the Countries table, and any other interface-returning call gets another
 * Engine proxy. Remaining calls return a default value. Both services are registered before the
 * page is built and unregistered in finally. The page is then initialized asynchronously and its
 * country list and name are read.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Pages;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Pages.PortalPages;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  /// <summary>
  /// xUnit runs tests of one collection one after another, so tests registering services through
  /// the static ServiceManager do not overlap.
  /// </summary>
  [Collection("BA engine services")]
  public class WorldPartPageTests
  {
    /// <summary>
    /// A country's position in this array is the number GetCountry receives. EU is the only region.
    /// </summary>
    private static readonly (string id, string name, string continent, bool region)[] Countries =
    {
      ("DE", "Germany", "Europe", false), ("EU", "European Union", "Europe", true), ("FR", "France", "Europe", false), ("US", "United States", "North America", false)
    };

    /// <summary>The engine's countries (one of them a region) and its services; other answers are empty.</summary>
    public class Engine : DispatchProxy
    {
      /// <summary>
      /// -1 means the proxy stands for no country; a value of 0 or more indexes Countries.
      /// </summary>
      internal int Country = -1;

      private static T Create<T>(int country = -1)
      {
        // The returned proxy forwards every call to a new Engine, which is cast back so its
        // country can be set.
        T proxy = DispatchProxy.Create<T, Engine>();
        ((Engine)(object)proxy).Country = country;
        return proxy;
      }

      /// <summary>
      /// Calls are matched by method name, and property reads arrive as "get_" plus the property
      /// name.
      /// </summary>
      protected override object Invoke(MethodInfo method, object[] args)
      {
        switch (method.Name)
        {
          case "get_Count" when method.DeclaringType == typeof(ICountries):
            // Count is answered only for ICountries, as a long.
            return (long)Countries.Length;
          case "GetCountry":
            // The argument arrives as a boxed long, so it is unboxed to long before narrowing;
            // casting it straight to int would throw InvalidCastException.
            return Create<ICountry>((int)(long)args[0]);
          case "get_ID" when Country >= 0:
            return Countries[Country].id;
          case "get_IsRegion":
            return Countries[Country].region;
          case "get_Description" when method.DeclaringType == typeof(ICountry):
            var (id, name, continent, _) = Countries[Country];
            // The region flag is not part of the description.
            return new CountryDescription { id = id, name = name, continent = continent };
        }
        // Unmatched interface results get an unbound proxy, so calls chained through the services
        // keep reaching Engine.
        if (method.ReturnType.IsInterface)
          return typeof(Engine).GetMethod(nameof(Create), BindingFlags.NonPublic | BindingFlags.Static)
            .MakeGenericMethod(method.ReturnType).Invoke(null, new object[] { -1 });
        // Value types get their default, such as 0 or false, while void and reference types get
        // null.
        return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
      }
    }

    /// <summary>
    /// Smallest concrete parent page, titled "World".
    /// </summary>
    private class WorldPage : PageViewModelBase
    {
      public WorldPage(CountrySwitcherViewModel root) : base(root, "World") { }
    }

    [Fact]
    public async Task AWorldPartPageListsTheCountriesOfItsContinentBeforeItsRegions()
    {
      ServiceManager.Register<IDataSourceService>(DispatchProxy.Create<IDataSourceService, Engine>());
      ServiceManager.Register<IDataCollectionService>(DispatchProxy.Create<IDataCollectionService, Engine>());
      try
      {
        var root = new CountrySwitcherViewModel(() => new CountriesModel());
        var page = new WorldPartPageViewModel(new WorldPage(root), new CollectionsGroup("Europe", "Europe"));

        await page.InitializeAsync();

        // United States is left out as North American, the region EU comes after the countries,
        // and France comes before Germany even though Germany is first in the table.
        Assert.Equal(new[] { "France", "Germany", "European Union" }, page.Variables.Select(country => country.Name));
        Assert.Equal("Europe", page.ToString());
      }
      finally
      {
        // Registering null removes the fakes so later tests do not see them.
        ServiceManager.Register<IDataSourceService>(null);
        ServiceManager.Register<IDataCollectionService>(null);
      }
    }
  }
}
