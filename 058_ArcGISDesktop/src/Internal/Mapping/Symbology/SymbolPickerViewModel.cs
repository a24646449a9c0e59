namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The symbology pane's symbol picker page. This piece holds its style search, which the style item
  /// picker dialog invalidates when it closes; the rest of the page stands in no file yet.
  /// </summary>
  public partial class SymbolPickerViewModel
  {
    public StyleItemSearchViewModel SymbolSearch { get; protected set; }

    /// <summary>Whether the page shows the gallery of style symbols (else the symbol's editor).</summary>
    public bool ShowGallery { get; set; }
  }
}
