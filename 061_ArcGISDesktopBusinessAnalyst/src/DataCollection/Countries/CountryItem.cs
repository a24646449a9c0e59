using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries
{
  /// <summary>
  /// A country as the countries data browser lists it: the engine's description of it.
  /// </summary>
  internal class CountryItem
  {
    public CountryItem(ICountry country)
    {
      Description = country.Description;
    }

    public CountryDescription Description { get; }
  }
}
