namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Sequential layout; field order must match the native struct.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  [StructLayout(LayoutKind.Sequential)]
  internal struct NAOriginDestinationCostMatrixProperties
  {
    public double CostCutoff;

    public int DestinationCountCutoff;
  }
}
