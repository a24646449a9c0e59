using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;

namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser
{
  internal partial class ValueRow
  {
    /// <summary>
    /// A row of one variable of the source, whose forms (presentation types) the user picks; the
    /// item's own form is picked to start with. The change callback is told when the picked forms
    /// change. The item type, source and last flag say how the row's browser opens.
    /// </summary>
    public ValueRow(Action<ValueRow> changed, IResultItem item, SelectionMode selectionMode, ItemType itemType, IDataSourceSettings dataSourceSettings, bool blockMoEReL)
      : this(item)
    {
      PresentationTypeManager.SelectedPresentationTypesChanged += () => changed?.Invoke(this);
    }

    /// <summary>The row's variable in each picked form (the first one alone in single selection).</summary>
    public IEnumerable<IResultItem> GetValues(SelectionMode selectionMode)
    {
      var values = PresentationTypeManager.PresentationTypes.Where(type => type.IsSelected)
        .Select(type => (IResultItem)new ResultItem(ResultItem.Item, type.Model));
      return selectionMode == SelectionMode.Single ? values.Take(1).ToList() : values.ToList();
    }
  }
}
