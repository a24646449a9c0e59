using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Each bool is marshalled as one byte, so changing a field or its order breaks the native
  /// layout.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  [StructLayout(LayoutKind.Sequential)]
  internal struct NADirectionsDataContext
  {
    [MarshalAs(UnmanagedType.I1)]
    public bool IsVRP;

    [MarshalAs(UnmanagedType.I1)]
    public bool IsLMD;

    [MarshalAs(UnmanagedType.I1)]
    public bool IsWC;

    [MarshalAs(UnmanagedType.I1)]
    public bool TimeFieldsAreUTC;

    [MarshalAs(UnmanagedType.BStr)]
    public string TimeAttributeName;

    [MarshalAs(UnmanagedType.BStr)]
    public string LengthAttributeName;

    public esriNetworkAttributeUnits TimeUnits;

    public esriNetworkAttributeUnits LengthUnits;

    public esriNetworkAttributeUnits TimeFieldUnits;

    public esriNetworkAttributeUnits LengthFieldUnits;

    /// <summary>
    /// Only meaningful when HasStartTimeOnly is true.
    /// </summary>
    public DateTime StartTimeOnly;

    [MarshalAs(UnmanagedType.I1)]
    public bool HasStartTimeOnly;
  }
}
