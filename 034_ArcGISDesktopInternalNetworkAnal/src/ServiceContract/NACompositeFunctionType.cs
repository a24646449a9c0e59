namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  /// <summary>
  /// Numeric values are shared with native code; keep them as they are.
  /// </summary>
  internal enum NACompositeFunctionType
  {
    Undefined = 0, None = Undefined, Unknown = Undefined, Linear = 1, Power = 2, Exponential = 3
  }
}
