using System;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels
{
  /// <summary>
  /// The data browser's root view model: the model of the browsed data source (loaded on the worker
  /// thread when first asked for, again after ResetModel), the variables' view models and the open page.
  /// </summary>
  internal class DataBrowserViewModel : PropertyChangedBase
  {
    private readonly Func<IDataBrowserModel> _createModel;
    private AsyncLazy<IDataBrowserModel> _rootModel;
    private PageViewModelBase _currentPage;

    public DataBrowserViewModel(Func<IDataBrowserModel> createModel)
    {
      _createModel = createModel;
      ResetModel();
    }

    public AsyncLazy<IDataBrowserModel> RootModel => _rootModel;

    public VariablesManagerViewModel VariablesManager { get; } = new VariablesManagerViewModel();

    public PageViewModelBase CurrentPage
    {
      get => _currentPage;
      set => SetProperty(ref _currentPage, value, nameof(CurrentPage));
    }

    /// <summary>
    /// Drops the loaded model; the next await of RootModel loads it again.
    /// </summary>
    public void ResetModel()
    {
      _rootModel = new AsyncLazy<IDataBrowserModel>(() => QueuedTask.Run(_createModel));
      NotifyPropertyChanged(nameof(RootModel));
    }
  }
}
