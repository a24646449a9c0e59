namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// What a layer's own mapping of an attribute (a visual variable of its renderer) drives, which takes
  /// precedence over a symbol property's field mapping. None: a property no layer mapping drives.
  /// </summary>
  public enum LayerOverrideScope
  {
    None,
    Size,
    RotationX,
    RotationY,
    RotationZ
  }
}
