using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>How the symbol searcher draws the style items it finds.</summary>
  public class SymbolSearcherSearchOutputOptions
  {
    /// <summary>Whether a point symbol's preview is fitted to its patch (else drawn at its own size).</summary>
    public bool FitSizeForPointSymbol { get; set; }

    /// <summary>The patch that each kind of style item's preview is drawn in; a kind not named gets the default patch.</summary>
    public Dictionary<StyleItemType, SymbolPatchType> DefaultPatchTypes { get; set; } = new Dictionary<StyleItemType, SymbolPatchType>();

    /// <summary>The patches as the engine's preview calls name them.</summary>
    internal IReadOnlyDictionary<StyleItemType, PatchType> DefaultPatchTypesInternal =>
      DefaultPatchTypes?.ToDictionary(pair => pair.Key, pair => ToPatchType(pair.Value));

    private static PatchType ToPatchType(SymbolPatchType patchType) => patchType switch
    {
      SymbolPatchType.HorizontalLine => PatchType.eHorizontalLine,
      SymbolPatchType.ZigzagLine => PatchType.eZigzagLine,
      SymbolPatchType.ArcLine => PatchType.eArcLine,
      SymbolPatchType.CurveLine => PatchType.eCurveLine,
      SymbolPatchType.TrailLine => PatchType.eTrailLine,
      SymbolPatchType.HydroLine => PatchType.eHydroLine,
      SymbolPatchType.CirclePoly => PatchType.eCircle,
      SymbolPatchType.FootprintPoly => PatchType.eFootprint,
      SymbolPatchType.BoundaryPoly => PatchType.eBoundary,
      SymbolPatchType.HydroPoly => PatchType.eHydroPoly,
      SymbolPatchType.NaturalPoly => PatchType.eNaturalPoly,
      SymbolPatchType.SquarePoly => PatchType.eSquare,
      _ => PatchType.eDefault,
    };
  }

  /// <summary>The style items a symbol search found, and the kind it searched for.</summary>
  public class SymbolSearcherSearchCompletedEventArgs : System.EventArgs
  {
    public SymbolSearcherSearchCompletedEventArgs(System.Collections.ObjectModel.ObservableCollection<StyleItem> styleItems, StyleItemType searchFilterType)
    {
      StyleItems = styleItems;
      SearchFilterType = searchFilterType;
    }

    public System.Collections.ObjectModel.ObservableCollection<StyleItem> StyleItems { get; }

    public StyleItemType SearchFilterType { get; }
  }
}
