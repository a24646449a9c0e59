using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  /// <summary>
  /// A view model below a root view model (a section of its view): it reaches the root, and queues its
  /// work through it.
  /// </summary>
  internal abstract class ViewModelBase<TRootViewModel> : DefaultViewModelBase
    where TRootViewModel : IRootViewModel
  {
    protected ViewModelBase(TRootViewModel rootViewModel)
    {
      RootViewModel = rootViewModel;
    }

    public TRootViewModel RootViewModel { get; }

    protected Task QueuedTaskRun(Action action) => RootViewModel.QueuedTaskRun(action);
  }
}
