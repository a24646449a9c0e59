/*
 * Base for sub-category pages that show a variable total and a new-and-notable count, filled in
 * the background after initialization, and that search by opening a results page. Subclasses
 * supply grouped variables and the two counts; search flattens the groups, filters each variable's
 * item by the query text, and hands the results page a callback so it can search again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.DataBrowser;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories
{
  internal abstract class SubCategoryPageViewModelBase : DataCollectionPageViewModel
  {
    private string _variableCountText;
    /// <summary>
    /// False while the counts are loading; SetVariableInfo sets it to true.
    /// </summary>
    private bool _variableCountLoaded;
    private string _newAndNoticableText;

    public SubCategoryPageViewModelBase(PageViewModelBase parent, string alias)
      : base(parent, alias)
    {
    }

    public string VariableCountText
    {
      get => _variableCountText;
      set => SetProperty(ref _variableCountText, value, nameof (VariableCountText));
    }

    public bool VariableCountLoaded
    {
      get => _variableCountLoaded;
      set => SetProperty(ref _variableCountLoaded, value, nameof (VariableCountLoaded));
    }

    public string NewAndNotableText
    {
      get => _newAndNoticableText;
      set => SetProperty(ref _newAndNoticableText, value, nameof (NewAndNotableText));
    }

    protected abstract Task<int> GetVariableCount();

    protected abstract Task<int> GetNewAndNotableCount();

    protected async Task UpdateVariableInfo()
    {
      // The two counts are fetched one after the other, and nothing is published until both have
      // finished.
      int varCount = await GetVariableCount();
      int newAndNotable = await GetNewAndNotableCount();
      this.SetVariableInfo(varCount, newAndNotable);
    }

    /// <summary>
    /// Shows the incomplete placeholder, then starts the count query without awaiting it, so base
    /// initialization is not held up by loading counts.
    /// </summary>
    internal override Task InitializeAsync()
    {
      this.VariableCountText = CategoryPageRes.VariableCountIncomplete;
      this.VariableCountLoaded = false;
            BackgroundTask.Run(() => UpdateVariableInfo(), BackgroundProgressor.None, TaskContinuationOptions.None);
      return base.InitializeAsync();
    }

    public override Task SearchAsync(string text, CancellationToken cancellationToken)
    {
      // Filtering is deferred: the lambda gathers and filters variables only when invoked, using
      // this call's cancellation token.
      SearchVariablesCollectionPageViewModel page = new SearchVariablesCollectionPageViewModel(this.ParentPage, this, text, () => this.GetFilterVariables(cancellationToken, variable => TextFilter.Filter(variable, text)), new Func<string, CancellationToken, Task>(this.SearchAsync));
      return this.RunInUiThreadAsync(() =>
      {
        // A search cancelled before the UI thread runs this opens no page.
        if (cancellationToken.IsCancellationRequested)
          return;
        page.Open();
      });
    }

    private async Task<IEnumerable<IVariableViewModel>> GetFilterVariables(
      CancellationToken cancellationToken,
      Func<IItem, bool> filterFunc = null)
    {
      List<IVariableViewModel> variables = new List<IVariableViewModel>();
      foreach (IGroupVariableViewModel groupVariableViewModel in await this.GetGroupVariablesAsync())
      {
        // Cancellation stops the loops and returns the variables gathered so far rather than
        // throwing.
        if (cancellationToken.IsCancellationRequested)
          break;
        foreach (IVariableViewModel child in groupVariableViewModel.Children)
        {
          if (cancellationToken.IsCancellationRequested)
            break;
          if (filterFunc == null || filterFunc(child.Item))
            variables.Add(child);
        }
      }
      return variables;
    }

    protected void SetVariableInfo(int varCount, int newAndNotable)
    {
      this.VariableCountText = string.Format(CategoryPageRes.VariableCountFormat, varCount);
      // e.g. 3 new variables gives the formatted count text, while 0 sets the text to empty.
      if (newAndNotable > 0)
        this.NewAndNotableText = string.Format(CategoryPageRes.NewAndNotableCountFormat, newAndNotable);
      else
        this.NewAndNotableText = string.Empty;
      this.VariableCountLoaded = true;
    }
  }
}
