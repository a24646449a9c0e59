using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Field order matches the native struct layout.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  [StructLayout(LayoutKind.Sequential)]
  internal struct NALastMileDeliveryProperties
  {
    public esriNetworkAttributeUnits TimeUnits;

    public esriNetworkAttributeUnits DistanceUnits;

    /// <summary>
    /// Holds the units as raw 32-bit integers rather than the units enum.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
    public int[] CandidateDistanceUnits;

    public double MaxRouteTotalTime;

    public int SequenceGap;
  }
}
