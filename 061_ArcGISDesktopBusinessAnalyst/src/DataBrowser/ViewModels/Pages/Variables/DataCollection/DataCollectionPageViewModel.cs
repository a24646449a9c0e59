using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection
{
  /// <summary>
  /// A page that lists variables in groups; the groups are loaded once, when first asked for.
  /// </summary>
  internal abstract class DataCollectionPageViewModel : PageViewModelBase
  {
    protected DataCollectionPageViewModel(PageViewModelBase parent, string name)
      : base(parent, name)
    {
      GroupVariables = new AsyncLazy<IEnumerable<IGroupVariableViewModel>>(GetGroupVariablesAsync);
    }

    public AsyncLazy<IEnumerable<IGroupVariableViewModel>> GroupVariables { get; }

    protected abstract Task<IEnumerable<IGroupVariableViewModel>> GetGroupVariablesAsync();
  }
}
