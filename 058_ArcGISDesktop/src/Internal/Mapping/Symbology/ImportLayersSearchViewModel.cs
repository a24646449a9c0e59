using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The search of the import layers picker: a selection loads the symbol whose layers the picker imports.</summary>
  public class ImportLayersSearchViewModel : StyleItemSearchViewModel
  {
    private readonly ImportLayersFromSymbolPicker _picker;

    public ImportLayersSearchViewModel(ImportLayersFromSymbolPicker picker, StyleItemType itemType)
      : base(itemType, SymbolRes.SymbolsFound, null)
    {
      _picker = picker;
    }

    /// <summary>Searches for items of another kind from the next search on.</summary>
    public void Init(StyleItemType itemType) => SetItemType(itemType);

    protected override void OnNewSelection(StyleItemInternal item) => _ = _picker.OnNewSelection(item);
  }
}
