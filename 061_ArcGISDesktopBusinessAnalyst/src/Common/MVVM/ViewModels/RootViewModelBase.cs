using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  /// <summary>
  /// The view model at the root of a view: it becomes the view's data context and holds the model that
  /// it shows (RootModel); ModelInitialize takes a model in (a new one replaces RootModel). Work is
  /// queued on the host's worker thread, UI work goes through the view.
  /// </summary>
  internal abstract class RootViewModelBase<TRootViewModel, TModel> : DefaultViewModelBase, IRootViewModel
    where TRootViewModel : RootViewModelBase<TRootViewModel, TModel>
  {
    protected RootViewModelBase(IRootView rootView, TModel model)
    {
      RootView = rootView;
      RootModel = new AsyncLazy<TModel>(() => Task.FromResult(model));
      rootView?.SetViewModel(this);
    }

    public IRootView RootView { get; }

    public AsyncLazy<TModel> RootModel { get; private set; }

    protected virtual void ModelInitialize(TModel model)
    {
      if (Equals(RootModel.Value, model))
        return;
      RootModel = new AsyncLazy<TModel>(() => Task.FromResult(model));
      NotifyPropertyChanged(nameof(RootModel));
    }

    public Task QueuedTaskRun(Action action) => QueuedTask.Run(action);

    public Task<T> QueuedTaskRun<T>(Func<T> func) => QueuedTask.Run(func);

    public void RunInUiThread(Action action) => RunInUiThreadAsync(action).GetAwaiter().GetResult();

    public Task RunInUiThreadAsync(Action action) => RootView.RunInUiThreadAsync(action);
  }
}
