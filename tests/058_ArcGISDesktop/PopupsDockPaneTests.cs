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
      private string _name = string.Empty;
      public string Name { get => _name; set => SetDirtyProperty(ref _name, value); }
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

    // Job: setting a page's edited value to the one it has leaves the page clean, also when its title changes next.
    [Fact]
    public void AnUnchangedValueLeavesThePageClean()
    {
      var page = new Page(new PopupsDockPaneViewModel());
      page.Name = string.Empty;
      page.Title = "Fields";

      Assert.False(page.IsDirty);
    }
  }
}
