using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class PopupsDockPaneTests
  {
    // A page as the pane sees it (the home and element pages themselves load WPF types): it records its commits.
    private sealed class Page : PageViewModel
    {
      public Page(IPopupPageController pageController) : base(pageController) { }
      public int Commits;
      public void Edit() => SetIsDirty(true);
      protected override Task CommitInternal(string message = "")
      {
        Commits++;
        return Task.CompletedTask;
      }
    }

    // Job: the pop-ups pane keeps its pages as a stack over the first page: a page opened from it shows (once, not
    // over itself), and going back commits that page's edits and shows the first page again.
    [Fact]
    public async Task ThePaneGoesBackFromAnElementsPageToTheHomePageCommittingIt()
    {
      var pane = new PopupsDockPaneViewModel();
      var home = new Page(pane);
      pane.SetActivePage(home);
      Assert.False(pane.NavigateBackCmd.CanExecute(null));

      var element = new Page(pane);
      pane.NavigateForward(element);
      pane.NavigateForward(element);
      Assert.Same(element, pane.ActivePage);
      element.Edit();
      await pane.NavigateBackward();

      Assert.Same(home, pane.ActivePage);
      Assert.Equal(1, element.Commits);
      Assert.False(element.IsDirty);
      await pane.NavigateBackward();
      Assert.Same(home, pane.ActivePage);
      Assert.Equal(0, home.Commits);
    }
  }
}
