/*
 * Countries browser model whose data provider is a BaseProvider over a CountriesSource.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SavedLists;
using ArcGIS.Desktop.BusinessAnalyst.Services.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Services.VariableList;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Countries
{
  /// <summary>
  /// Represents Countries MVVM model.
  /// </summary>
  class CountriesModel : DataBrowserModelBase<CountryItem>
  {
    #region Destructor / Constructors

    public override ISDCProvider SDCProvider { get; }
    public override IDataProvider<CountryItem> DataProvider { get; }
    public override IListsManager<IDataItemID> SavedListsManager { get; }
    public override IVariableListProvider VariableListProvider { get; }
    public CountriesModel()
    {
      // Only DataProvider is assigned; the SDC provider, saved lists manager and variable list
      // provider keep their default null.
      DataProvider = new BaseProvider<CountryItem>(new CountriesSource());
    }

    #endregion
  }
}
