namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Filters
{
  /// <summary>
  /// What the filter list shows of a filter; IFilterViewModel adds its values, counts and rules.
  /// </summary>
  internal interface IFilterInfoViewModel
  {
  }
}
