/*
 * Data browser model contract: SDC, variable list, data and data collection providers, a saved
 * lists manager over data item IDs, and an async portal sign-on check returning a bool. The
 * generic form hides DataProvider with new to return a provider typed by TItem.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SavedLists;
using ArcGIS.Desktop.BusinessAnalyst.Services.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Services.VariableList;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  internal interface IDataBrowserModel : IRootModel
  {
    ISDCProvider SDCProvider { get; }
    IVariableListProvider VariableListProvider { get; }
    IDataProvider DataProvider { get; }
    IListsManager<IDataItemID> SavedListsManager { get; }
    IDataCollectionProvider DataCollections { get; }
    Task<bool> IsPortalSignedOn();
  }

  internal interface IDataBrowserModel<TItem> : IDataBrowserModel, IRootModel
  {
    new IDataProvider<TItem> DataProvider { get; }
  }
}
