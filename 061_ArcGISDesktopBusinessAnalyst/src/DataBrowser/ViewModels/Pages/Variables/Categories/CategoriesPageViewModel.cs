/*
 * Builds the root page's children the first time PageViewModelBase loads this page. It awaits the
 * data source model, reads its groups through the model's QueuedTaskRun and wraps each group in a
 * category page whose parent is this page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories
{
  /// <summary>
  /// The data browser's root page: a category page for each collections group of the data source.
  /// </summary>
  internal class CategoriesPageViewModel : PageViewModelBase
  {
    public CategoriesPageViewModel(DataBrowserViewModel rootViewModel, string name)
      : base(rootViewModel, name)
    {
    }

    protected override async Task<IEnumerable<PageViewModelBase>> GetChildrenAsync()
    {
      var model = await RootViewModel.RootModel.ValueAsync;
      // A model that loads as null leaves the page with no children instead of failing.
      if (model == null)
        return Enumerable.Empty<PageViewModelBase>();
      var groups = await model.QueuedTaskRun(() => model.DataProvider.GetGroups().ToArray());
      return groups.Select(group => new CategoryPageViewModel(this, group)).ToArray();
    }

    protected override bool CanWriteDetailedEUEILog => true;

    protected override string PageName => "categories_page";
  }
}
