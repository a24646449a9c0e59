using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SavedLists;
using ArcGIS.Desktop.BusinessAnalyst.Services.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Services.VariableList;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// The data browser model of a data source's variables or survey profiles (as the countries model,
  /// its provider over the source).
  /// </summary>
  class DataCollectionsModel<TItem> : DataBrowserModelBase<TItem>
  {
    public override ISDCProvider SDCProvider { get; }
    public override IDataProvider<TItem> DataProvider { get; }
    public override IListsManager<IDataItemID> SavedListsManager { get; }
    public override IVariableListProvider VariableListProvider { get; }

    public DataCollectionsModel(IDataSource<TItem> source)
    {
      DataProvider = new BaseProvider<TItem>(source);
    }
  }
}
