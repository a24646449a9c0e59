using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>
  /// The pages of a pop-up controller (the pop-ups pane, the options control), kept as a stack: the home page first,
  /// the page shown last. A page opened is initialized for editing; going back commits the page shown.
  /// </summary>
  internal class PopupPageStack
  {
    private readonly List<PageViewModel> _pages = new List<PageViewModel>();

    /// <summary>The page shown; null when the stack is empty.</summary>
    public PageViewModel ActivePage => _pages.LastOrDefault();

    public int Count => _pages.Count;

    /// <summary>Opens a page on top; false when the page is already shown and may not navigate to itself.</summary>
    public bool NavigateForward(PageViewModel popupPage, bool allowSelf)
    {
      var previous = ActivePage;
      if (popupPage == null || (!allowSelf && popupPage == previous))
        return false;

      _pages.Add(popupPage);
      popupPage.InitializeForEditing();
      previous?.OnNavigate(previous, popupPage, true);
      popupPage.OnNavigate(previous, popupPage, true);
      return true;
    }

    /// <summary>Commits the page shown and goes back to the one below it; the home page stays.</summary>
    public async Task<bool> NavigateBackward()
    {
      if (_pages.Count < 2)
        return false;

      var page = _pages[_pages.Count - 1];
      await page.Commit();
      page.UnInitializeFromEditing();
      _pages.Remove(page);
      var next = ActivePage;
      page.OnNavigate(page, next, false);
      next.OnNavigate(page, next, false);
      return true;
    }

    /// <summary>Shows a page of the stack again (the pages above it leave), or a new first page.</summary>
    public void SetActivePage(PageViewModel popupPage)
    {
      int index = popupPage == null ? -1 : _pages.IndexOf(popupPage);
      if (index >= 0)
        _pages.RemoveRange(index + 1, _pages.Count - index - 1);
      else
      {
        _pages.Clear();
        if (popupPage != null)
          _pages.Add(popupPage);
      }
    }
  }
}
