using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Variables
{
  /// <summary>
  /// Keeps one view model per country (by its id), so that a country listed on several pages is the
  /// same entry everywhere.
  /// </summary>
  internal class VariableManagerViewModel
  {
    private readonly Dictionary<string, VariableViewModelBase> _countries = new Dictionary<string, VariableViewModelBase>();

    public Task<VariableViewModelBase> CreateCountryVariableViewModel(IGeoenrichmentCountryInfo country)
    {
      lock (_countries)
      {
        if (!_countries.TryGetValue(country.ID, out var variable))
          _countries[country.ID] = variable = new CountryVariableViewModel(country);
        return Task.FromResult(variable);
      }
    }
  }
}
