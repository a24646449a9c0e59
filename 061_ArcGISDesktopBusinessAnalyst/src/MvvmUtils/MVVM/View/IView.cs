using System.Windows.Threading;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;

namespace ArcGIS.Desktop.BusinessAnalyst.MvvmUtils.MVVM.View
{
  /// <summary>
  /// A window that shows a view model: it takes the view model and gives its dispatcher.
  /// </summary>
  public interface IView
  {
    Dispatcher GetDispatcher();

    void SetViewModel(IViewModel viewModel);
  }
}
