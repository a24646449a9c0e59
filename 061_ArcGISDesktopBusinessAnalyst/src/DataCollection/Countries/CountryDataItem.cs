/*
 * Wraps a service country record as a data-collection item: the constructor derives the alias, a
 * first-letter category and filter value, a composite ID and a popularity score from a static
 * table of country codes. Similarity and NewAndNotable return fixed values.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.Services;
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries
{
  using ServiceContracts = global::ServiceContracts;
  internal class CountryDataItem : IDataItem<CountryItem>
  {
    private static Dictionary<string, int> _popularCountries;

    static CountryDataItem()
    {
      // The comparer ignores case, so "us" and "US" both score 90; any code not listed gets
      // popularity 0.
      _popularCountries = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase)
      {
        { "RU", 100 },
        { "US", 90 },
        { "DE", 85 },
        { "GB", 70 },
        { "FR", 60 },
        { "IT", 55 },
        { "BR", 50 },
        { "PL", 40 },
        { "GE", 33 }
      };
    }

    public CountryDataItem(ServiceContracts.ICountry country, ICollectionID collectionID)
    {
      Alias = country.Description.name;
      // The name must be non-empty, since Substring(0, 1) throws on an empty string; for "Germany"
      // the category and filter value are both "G".
      Category = new BaseCategory(Alias.Substring(0, 1));
      Data = new CountryItem(country);
      // The ID pairs the raw country id with a standard id built from the collection value and
      // that same id.
      ID =
        new DataItemID(collectionID,
        country.Description.id,
          DataCollectionItemIdManager.Instance.CreateStandardId(collectionID.Value, country.Description.id));
      var v = Alias.Substring(0, 1);
      var filteredValue = new EnumerableFilteredValue(v, v);
      FilterValues = new List<IFilteredValue>() { filteredValue };
      Popularity = _popularCountries.ContainsKey(country.Description.id) ?
        _popularCountries[country.Description.id] : 0;
    }

    #region IDataItem
    public string Alias { get; }

    public ICategory Category { get; }

    public CountryItem Data { get; }

    object IItem.Data { get { return Data; } }

    public IList<IFilteredValue> FilterValues { get; }

    public IDataItemID ID { get; }

    public int Popularity { get; }

    public double Similarity { get { return -1; } }

    public int Decimals { get { throw new NotImplementedException(); } }

    public bool NewAndNotable
    {
      get{
        return false;
      }
    }

    #endregion
  }
}
