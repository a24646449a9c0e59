/*
 * Root view contract: takes its view model, runs actions on the UI thread, and shows messages.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View
{
  public interface IRootView
  {
    void SetViewModel(IViewModel viewModel);
    Task RunInUiThreadAsync(Action action);
    void ShowMessage(MessageParameters message);
  }
}
