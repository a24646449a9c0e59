/*
 * Eleven read-only text fields describing a variable, such as alias, source, units, vintage and
 * definition, plus its average and percent bases and index type.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Views.Controls
{
  internal interface IVariableInfo
  {
    string Alias { get; }
    string Source { get; }
    string Units { get; }
    string Vintage { get; }
    string Definition { get; }
    string Description { get; }
    string Variable { get; }
    string AverageBase { get; }
    string PercentBase { get; }
    string IndexType { get; }
    string SourceInfo { get; }
  }
}
