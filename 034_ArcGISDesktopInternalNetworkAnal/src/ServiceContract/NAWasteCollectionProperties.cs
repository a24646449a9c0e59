/*
 * Holds waste collection solver settings for COM: time and distance units, the candidate distance
 * units, a maximum total route time, and a collection mode of one side or both sides.
 */
using ArcGIS.Core.CIM;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NAWasteCollectionModeType
  {
    Undefined = 0,
    None = 1,
    OneSide = 2,
    BothSides = 3
  }

  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct NAWasteCollectionProperties
  {
    #region core members (from the interop library)
    public esriNetworkAttributeUnits TimeUnits;
    public esriNetworkAttributeUnits DistanceUnits;
    /// <summary>
    /// Passed as a SAFEARRAY of 32-bit ints rather than as enum values.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
    public int[] CandidateDistanceUnits;
    public double MaxRouteTotalTime;
    public NAWasteCollectionModeType CollectionMode;
    #endregion
  }
}
