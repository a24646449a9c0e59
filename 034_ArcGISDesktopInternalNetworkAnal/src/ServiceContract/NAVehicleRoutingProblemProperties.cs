/*
 * Carries vehicle routing solver settings across COM: the time and distance field units, the
 * candidate distance units, two penalty factors, and a toggle state for spatially clustering
 * orders.
 */
using ArcGIS.Core.CIM;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct NAVehicleRoutingProblemProperties
  {
    #region core members (from the interop library)
    public esriNetworkAttributeUnits TimeFieldUnits;
    public esriNetworkAttributeUnits DistanceFieldUnits;
    /// <summary>
    /// Candidate units travel as a SAFEARRAY of 32-bit ints, not as the enum type.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
    public int[] CandidateDistanceFieldUnits;
    public double TimeWindowViolationPenaltyFactor;
    public double ExcessTransitTimePenaltyFactor;
    public NAToggleItemStateFlag SpatiallyClusterOrdersToggleItemStateFlag;
    #endregion
  }
}
