/*
 * Navigation page in a tree: image, parent, children and a settable selection flag, with GetTrail
 * returning a page list. It also exposes an options page, enabled and refresh flags, a search
 * command, an async search taking a cancellation token, and StopSearch.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Pages.Navigation
{
  internal interface INavigationPageViewModel : IPageViewModel
  {
    ImageSource ItemImageSource { get; }
    INavigationPageViewModel Parent { get; }
    bool IsItemSelected { get; set; }
    IEnumerable<INavigationPageViewModel> ChildPages { get; }
    List<INavigationPageViewModel> GetTrail();
    ICommand SearchCommand { get; }
    INavigationPageViewModel Options { get; }
    void StopSearch();
    Task SearchAsync(string searchText, CancellationToken token);
    bool IsEnabled { get; }
    bool CanRefresh { get; }
  }
}
