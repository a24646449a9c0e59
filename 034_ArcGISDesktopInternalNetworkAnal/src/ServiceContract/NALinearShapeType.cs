namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  /// <summary>
  /// A value of 0 means not set; None (1) means no linear output is produced.
  /// </summary>
  internal enum NALinearShapeType
  {
    Undefined = 0, None = 1, Straight = 2, TrueShapeNoMeasures = 3, TrueShapeAndMeasures = 4
  }
}
