namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The symbol property a layer-level attribute override (a primitive override of the renderer's symbols) drives.</summary>
  internal enum LayerOverrideScope
  {
    Size,
    RotationX,
    RotationY,
    RotationZ,
  }
}
