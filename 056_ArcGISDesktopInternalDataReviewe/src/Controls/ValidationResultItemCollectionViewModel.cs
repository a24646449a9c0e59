using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  /// <summary>
  /// The validation results list of the ribbon (ValidationResultItemsView): the runs that the results helper keeps, a
  /// double-clicked run opened again as its check, the chosen runs exported to CSV.
  /// </summary>
  internal class ValidationResultItemCollectionViewModel : CustomControl
  {
    public IEnumerable<ValidationResultItemViewModel> Items => ValidationResultsHelper.Instance.ValidationResultGalleries;

    public void OpenSelected(object item)
    {
      if (item is ValidationResultItemViewModel result)
        ValidationResultsHelper.Instance.OpenRunCheck(result.ExecutionID);
    }

    public void ExportSelectedToCsv(IReadOnlyList<ValidationResultItemViewModel> items) =>
      ValidationResultsHelper.Instance.ExportSelectedExecutionsToCsv(items.Select(item => item.ExecutionID).ToList());
  }
}
