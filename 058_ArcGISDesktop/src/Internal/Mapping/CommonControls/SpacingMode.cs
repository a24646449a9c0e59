namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Spacing Mode
  /// </summary>
  public enum SpacingMode
  {
    /// <summary>
    /// No item spacing
    /// </summary>
    None = 0,
    /// <summary>
    /// Uniform item spacing (evenly spaces items including from the panel border and the first/last item)
    /// </summary>
    Uniform = 1,
    /// <summary>
    /// Space items evenly between (excluding border and items next to the border)
    /// </summary>
    BetweenItemsOnly = 2,
    /// <summary>
    /// Spaces only the first and/or last item from the border
    /// </summary>
    StartAndEndOnly = 3,
  }
}
