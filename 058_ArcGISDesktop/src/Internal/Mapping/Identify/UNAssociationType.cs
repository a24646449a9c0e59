/*
 * Utility network association kinds numbered 1 to 6. They cover junction to junction connectivity,
 * containment, attachment, and junction to edge object connectivity at the from side, the midspan
 * or the to side. The value 0 matches no member.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Collections.Concurrent;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  internal enum UNAssociationType
  {
    JunctionJunctionConnectivity = 1,
    Containment = 2,
    Attachment = 3,
    JunctionEdgeObjectConnectivityFromSide = 4,
    JunctionEdgeObjectConnectivityMidspan = 5,
    JunctionEdgeObjectConnectivityToSide = 6,
  }
}
