using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Variables;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Pages
{
  /// <summary>
  /// The country switcher's page of all countries.
  /// </summary>
  internal class AllCountriesPageViewModel
  {
    /// <summary>
    /// Puts the countries before the regions, each keeping the order it had (the sort is stable).
    /// </summary>
    public static void SortCountries(ObservableCollection<VariableViewModelBase> countries)
    {
      var sorted = countries.OrderBy(country => (country as CountryVariableViewModel)?.Country.IsRegion == true).ToList();
      for (int i = 0; i < sorted.Count; i++)
      {
        int index = countries.IndexOf(sorted[i]);
        if (index != i)
          countries.Move(index, i);
      }
    }
  }
}
