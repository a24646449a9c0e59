using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  /// <summary>
  /// A variable picked in the data browser, in one of the forms its field supports (the forms the
  /// browser's variable view model offers for it).
  /// </summary>
  internal class ResultItem : IResultItem
  {
    public ResultItem(IItem item, PresentationType presentationType = PresentationType.Default)
    {
      Item = item;
      SupportedPresentationTypes = new VariableViewModel(item).PresentationTypeManager.PresentationTypes.Select(type => type.Model).ToArray();
      PresentationType = presentationType;
    }

    public IItem Item { get; }

    public IDataItemID ItemId => Item.ID;

    public string Alias => Item.Alias;

    public IEnumerable<PresentationType> SupportedPresentationTypes { get; }

    public PresentationType PresentationType { get; }
  }

  /// <summary>
  /// The items the user picked in one data browser session.
  /// </summary>
  internal class DataBrowserResult : IDataBrowserResult
  {
    public DataBrowserResult(IResultItem[] items)
    {
      Items = items;
    }

    public IResultItem[] Items { get; }
  }
}
