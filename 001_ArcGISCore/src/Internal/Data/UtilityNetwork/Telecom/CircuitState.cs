/*
 * Seven circuit states, each a distinct power of two from 1 to 64, so each holds its own bit and
 * none is zero.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  public enum CircuitState
  {
    InvalidCircuitObject = 1,
    Dirty = 2,
    Clean = 4,
    CleanAndAcknowledged = 8,
    DirtyAndDeleted = 16,
    CleanAndDeleted = 32,
    InvalidWithErrors = 64
  }
}
