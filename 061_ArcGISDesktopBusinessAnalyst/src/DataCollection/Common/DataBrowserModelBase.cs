using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SavedLists;
using ArcGIS.Desktop.BusinessAnalyst.Services.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Services.VariableList;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// Represents model of data browsing.
  /// </summary>
  abstract class DataBrowserModelBase : RootModelBase, IDataBrowserModel
  {
    #region IDataBrowserModel Members

    /// <summary>
    /// The non-generic property goes through GetDataProvider, which the generic subclass overrides
    /// to return its typed DataProvider.
    /// </summary>
    IDataProvider IDataBrowserModel.DataProvider => this.GetDataProvider();
    /// <summary>
    /// Every model returns the same shared Instance.
    /// </summary>
    public IDataCollectionProvider DataCollections => BusinessAnalyst.DataCollection.DataCollections.Instance;
    public Task<bool> IsPortalSignedOn()
    {
      // Runs the sign-on check through the model's queued task runner and hands back that task.
      return ((IRootModel)this).QueuedTaskRun(DataSourceSettingsTools.IsPortalSignedOn);
    }
    #endregion
    public abstract ISDCProvider SDCProvider { get; }
    public abstract IVariableListProvider VariableListProvider { get; }
    protected abstract IDataProvider GetDataProvider();
    public abstract IListsManager<IDataItemID> SavedListsManager { get; }
  }

  /// <summary>
  /// Fixes the item type and supplies the typed provider that also backs the non-generic
  /// DataProvider.
  /// </summary>
  abstract class DataBrowserModelBase<TItem>: DataBrowserModelBase, IDataBrowserModel<TItem>
  {
    public abstract IDataProvider<TItem> DataProvider { get; }
    protected override IDataProvider GetDataProvider()
    {
      return DataProvider;
    }
  }
}
