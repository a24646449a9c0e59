using System.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource
{
  /// <summary>
  /// The country of a data source: the data source service's country of that id.
  /// </summary>
  internal class DataSourceCountrySettings
  {
    private readonly string _countryId;

    public DataSourceCountrySettings(string countryId)
    {
      _countryId = countryId;
    }

    public IGeoenrichmentCountryInfo CountryInfo => DataCollections.Instance.Countries.FirstOrDefault(c => c.ID == _countryId);
  }
}
