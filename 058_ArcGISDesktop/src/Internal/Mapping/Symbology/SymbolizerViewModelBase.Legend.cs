using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The legend class (and symbol of it) a page edits through the symbol picker.
  /// </summary>
  public abstract partial class SymbolizerViewModelBase
  {
    protected LegendClass _selectedLegendClass;
    protected int _symbolIndex = -1;

    /// <summary>
    /// The legend class whose symbol the picker applies to next; a symbol index of -1 is its main
    /// symbol.
    /// </summary>
    public void ResetSelectedLegendClass(LegendClass selectedLegendClass, int symbolIndex = -1)
    {
      _selectedLegendClass = selectedLegendClass;
      _symbolIndex = symbolIndex;
    }

    /// <summary>
    /// Starts the editing of a legend class's symbol: the pages open their picker on it.
    /// </summary>
    public virtual Task ShowSymbolPickerAsync(LegendClass selectedLegendClass, int symbolIndex = -1)
    {
      ResetSelectedLegendClass(selectedLegendClass, symbolIndex);
      return Task.CompletedTask;
    }

    /// <summary>
    /// A legend class of the layer changed (its label, description or symbol); in the background no
    /// busy state shows.
    /// </summary>
    public virtual Task LegendUpdated(LegendClass updatedLegendClass, bool background)
    {
      return Task.CompletedTask;
    }
  }
}
