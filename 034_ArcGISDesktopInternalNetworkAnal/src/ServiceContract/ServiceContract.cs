/*
 * Enums for kinds of network attribute usage and for time-reference support flags that can be
 * combined.
 */
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDAttributeUsageType
  {
    Undefined,
    Cost,
    Descriptor,
    Restriction,
    Hierarchy
  }

  [Flags]
  internal enum NATimeReferenceSupportFlag
  {
    Undefined = 0,
    /// <summary>
    /// None is its own set bit, unlike Undefined, which is zero.
    /// </summary>
    None = 1,
    Day = 2,
    Time = 4,
    UTCDateTime = 8,
    UTCInputDateTimeFields = 16
  }
}
