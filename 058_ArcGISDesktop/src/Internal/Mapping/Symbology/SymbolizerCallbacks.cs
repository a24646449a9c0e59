using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A page showing callout properties (the chart page's leader line): told when the callouts it handed
  /// to the callout editor were changed in place, so it puts them into its renderer.
  /// </summary>
  public interface ISymbologyCalloutUpdated
  {
    Task CalloutUpdated();

    /// <summary>The picker the callouts' symbols are chosen in; none unless the page holds one.</summary>
    StyleItemPickerViewModelBase SymbolPicker => null;
  }
}
