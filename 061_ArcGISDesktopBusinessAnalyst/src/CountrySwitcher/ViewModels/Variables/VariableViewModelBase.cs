using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Variables
{
  /// <summary>
  /// An entry that a page of the country switcher lists.
  /// </summary>
  internal abstract class VariableViewModelBase : PropertyChangedBase
  {
    public abstract string Name { get; }
  }

  /// <summary>
  /// A country (or region) listed by the country switcher.
  /// </summary>
  internal class CountryVariableViewModel : VariableViewModelBase
  {
    public CountryVariableViewModel(IGeoenrichmentCountryInfo country)
    {
      Country = country;
    }

    public IGeoenrichmentCountryInfo Country { get; }

    public override string Name => Country.Alias;
  }
}
