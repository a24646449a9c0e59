/*
 * Undefined is 0; kinds run 1 to 6, with junction-edge from side, midspan and to side last.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  public enum AssociationType {
    Undefined = 0,
    JunctionJunctionConnectivity = 1,
    Containment,
    Attachment,
    JunctionEdgeObjectConnectivityFromSide,
    JunctionEdgeObjectConnectivityMidspan,
    JunctionEdgeObjectConnectivityToSide,
  }
}
