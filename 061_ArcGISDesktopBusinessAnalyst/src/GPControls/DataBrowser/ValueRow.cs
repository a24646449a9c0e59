using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;

namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser
{
  /// <summary>
  /// A variable row of the geoprocessing data browser controls: a variable picked in the data
  /// browser, in the form picked there.
  /// </summary>
  internal partial class ValueRow : VariableViewModel
  {
    public ValueRow(IResultItem item)
      : base(item.Item, new[] { item.PresentationType })
    {
      ResultItem = item;
    }

    public IResultItem ResultItem { get; }

    /// <summary>
    /// What a variable's id carries after it for each form of its values; the value itself has none.
    /// </summary>
    public static readonly IReadOnlyDictionary<PresentationType, string> Suffix = new Dictionary<PresentationType, string>
    {
      { PresentationType.Default, string.Empty },
      { PresentationType.Percent, "_P" },
      { PresentationType.Average, "_A" },
      { PresentationType.Index, "_I" },
      { PresentationType.MarginOfError, "_MOE" },
      { PresentationType.Reliability, "_REL" },
      { PresentationType.CoefficientOfVariation, "_CV" }
    };
  }
}
