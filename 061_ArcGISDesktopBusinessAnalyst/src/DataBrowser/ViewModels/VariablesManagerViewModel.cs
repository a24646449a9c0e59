using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels
{
  /// <summary>
  /// Keeps one view model per variable (by its full id), so that a variable listed on several pages
  /// shows the same selection everywhere.
  /// </summary>
  internal class VariablesManagerViewModel
  {
    private readonly Dictionary<string, IVariableViewModel> _variables = new Dictionary<string, IVariableViewModel>();

    public IVariableViewModel GetVariableViewModel(IItem item)
    {
      lock (_variables)
      {
        string id = item.ID?.FullId ?? item.Alias;
        if (!_variables.TryGetValue(id, out var variable))
          _variables[id] = variable = new VariableViewModel(item);
        return variable;
      }
    }

    public IEnumerable<IVariableViewModel> GetVariableViewModels(IEnumerable<IItem> items)
    {
      return items.Select(GetVariableViewModel).ToArray();
    }

    /// <summary>
    /// Marks a variable picked before, in the forms it was picked in.
    /// </summary>
    public void Select(IItem item, IEnumerable<PresentationType> types)
    {
      lock (_variables)
        _variables[item.ID?.FullId ?? item.Alias] = new VariableViewModel(item, types) { IsVariableSelected = true };
    }

    /// <summary>
    /// The picked variables, each in every form chosen for it.
    /// </summary>
    public IEnumerable<IResultItem> GetSelectedItems()
    {
      lock (_variables)
        return _variables.Values.Where(variable => variable.IsVariableSelected == true)
          .SelectMany(variable => variable.PresentationTypeManager.PresentationTypes.Where(type => type.IsSelected)
            .Select(type => (IResultItem)new ResultItem(variable.Item, type.Model)))
          .ToArray();
    }
  }
}
