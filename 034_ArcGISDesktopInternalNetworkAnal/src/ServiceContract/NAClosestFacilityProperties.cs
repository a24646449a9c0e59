namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Sequential layout, so the field order must match the native struct.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  [StructLayout(LayoutKind.Sequential)]
  internal struct NAClosestFacilityProperties
  {
    public double CostCutoff;

    public int FacilityCountCutoff;
  }
}
