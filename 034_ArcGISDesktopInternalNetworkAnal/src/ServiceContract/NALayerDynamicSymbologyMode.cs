namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  /// <summary>
  /// Values must match the native numbering.
  /// </summary>
  internal enum NALayerDynamicSymbologyMode
  {
    None = 0, BreakValues = 1, OneToMany = 2
  }
}
