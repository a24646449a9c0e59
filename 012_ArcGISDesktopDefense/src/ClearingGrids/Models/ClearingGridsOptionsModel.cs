using ArcGIS.Desktop.Defense.Common.Enums;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
  /// <summary>
  /// The clearing grids options: numbering and lettering (NLO), the grids' omitted letters and side labels (GO), the
  /// reference and MGRS grid labels, the grid line symbol and the spatial sort of auto numbering. New, it holds the
  /// defaults that the reset page restores; it is exported and imported as JSON.
  /// </summary>
  public class ClearingGridsOptionsModel
  {
    public bool NLOIsUseCustomFormat { get; set; }
    public string NLOInputFormat { get; set; } = "#";
    public string NLOOmitLetters { get; set; } = string.Empty;
    public StylingOptionsModel NumberStylingOptions { get; set; } = new StylingOptionsModel();
    public StylingOptionsModel LetterStylingOptions { get; set; } = new StylingOptionsModel();

    public string GOOmitLetters { get; set; } = string.Empty;
    public SideLabelsVisibility GOReferenceGridSidesLabelsVisibility { get; set; } = new SideLabelsVisibility();
    public SideLabelsVisibility GOMGRSGridSidesLabelsVisibility { get; set; } = new SideLabelsVisibility();

    public string ReferenceLabelStartAlpha { get; set; } = "A";
    public string ReferenceLabelStartNumber { get; set; } = "1";
    public string ReferenceLabelFontName { get; set; }
    public string ReferenceLabelFontType { get; set; }
    public string ReferenceLabelFontStyleName { get; set; }
    public string ReferenceLabelColor { get; set; }
    public int ReferenceLabelSize { get; set; }

    public string MGRSLabelFontName { get; set; }
    public string MGRSLabelFontType { get; set; }
    public string MGRSLabelFontStyleName { get; set; }
    public string MGRSLabelColor { get; set; }
    public int MGRSLabelSize { get; set; }

    public string GridSymbolColor { get; set; }
    public double GridSymbolSize { get; set; }
    public string GridSymbolStylePath { get; set; }
    public string GridSymbolStyleKey { get; set; }

    public SpatialSortEmum SelectedSpatialSort { get; set; } = SpatialSortEmum.PEANO;

    /// <summary>A deep copy: the options as they are now, kept apart from later edits.</summary>
    public ClearingGridsOptionsModel Clone() =>
      System.Text.Json.JsonSerializer.Deserialize<ClearingGridsOptionsModel>(System.Text.Json.JsonSerializer.Serialize(this));
  }
}
