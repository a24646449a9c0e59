/*
 * Holds the result of a search as a page of its own. The variables are fetched through the given
 * delegate only when GroupVariables is first awaited, and they come back as one group titled with
 * the searched page's display name. Searching again from this page hands the text and token to the
 * given search delegate instead of the base class's no-op.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection
{
  /// <summary>
  /// The variables that a search of a page found, in one group named after the searched page; a
  /// search from this page searches the searched page again.
  /// </summary>
  internal class SearchVariablesCollectionPageViewModel : DataCollectionPageViewModel
  {
    private readonly Func<Task<IEnumerable<IVariableViewModel>>> _getVariables;
    private readonly Func<string, CancellationToken, Task> _search;

    /// <summary>
    /// The search text becomes this page's display name, so the trail of pages shows what was
    /// searched for.
    /// </summary>
    public SearchVariablesCollectionPageViewModel(PageViewModelBase parent, PageViewModelBase searchedPage, string searchText,
      Func<Task<IEnumerable<IVariableViewModel>>> getVariables, Func<string, CancellationToken, Task> search)
      : base(parent, searchText)
    {
      SearchedPage = searchedPage;
      _getVariables = getVariables;
      _search = search;
    }

    public PageViewModelBase SearchedPage { get; }

    protected override async Task<IEnumerable<IGroupVariableViewModel>> GetGroupVariablesAsync()
    {
      return new[] { new GroupVariableViewModel(RootViewModel, SearchedPage.DisplayName, await _getVariables()) };
    }

    public override Task SearchAsync(string text, CancellationToken cancellationToken)
    {
      return _search(text, cancellationToken);
    }

    protected override bool CanWriteDetailedEUEILog => false;

    protected override string PageName => "search_page";
  }
}
