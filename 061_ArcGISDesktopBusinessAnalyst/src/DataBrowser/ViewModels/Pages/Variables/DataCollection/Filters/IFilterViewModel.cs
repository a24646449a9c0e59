/*
 * View model for one variable filter: ID, caption, underlying filter, active flag, and total and
 * filtered counts set by their setters. Filter and CheckSupported each return a bool for one
 * variable, Union takes another filter, and the change event's delegate passes a filter view
 * model.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Filters
{
  internal delegate void FilterChangedArg(IFilterViewModel sender);

  internal interface IFilterViewModel : IFilterInfoViewModel
  {
    string Id { get; }
    IFilter FilterModel { get; }
    string Caption { get; }
    bool IsActive { get; }
    int Count { get; }
    int FilteredCount { get; }
    event FilterChangedArg FilterParametersChanged;
    bool Filter(IVariableViewModel item);
    bool CheckSupported(IVariableViewModel item);
    void Union(IFilter filter);
    void SetCount(int value);
    void SetFilteredCount(int value);
    IEnumerable<IFilterViewModel> GetFlatFilters();
  }
}
