/*
 * Combines worker and UI-thread helpers with access to the root view.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  internal interface IRootViewModel : IWorkerProviderViewModelBase, UIThreadProvider
  {
    IRootView RootView { get; }
  }
}
