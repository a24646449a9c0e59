/*
 * Object tracking error codes as HRESULT ints, and the tracking status of an object.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.MotionImagery.ObjectTracking
{
  internal static class HRESULT
  {
    /// <summary>
    /// The literals exceed int.MaxValue, so unchecked is needed. They already have the top bit set,
    /// so the OR leaves them unchanged and each constant is negative, which marks an HRESULT as a
    /// failure.
    /// </summary>
    internal const int E_REGISTRYVALUE_NOTFOUND = unchecked((int)0x80049001 | (int)0x80000000);
    internal const int E_ENVIRONMENTVARIABLE_PATH = unchecked((int)0x80049002 | (int)0x80000000);
    internal const int E_ESRIOBJECTTRACKER_LOADFAIL = unchecked((int)0x80049003 | (int)0x80000000);
    internal const int E_OBJECTTRACKER_ENABLED = unchecked((int)0x80049101 | (int)0x80000000);
    internal const int E_OBJECTTRACKER_DISABLED = unchecked((int)0x80049102 | (int)0x80000000);
    internal const int E_OBJECTTRACKER_CONSTRUCTION = unchecked((int)0x80049103 | (int)0x80000000);
    internal const int E_OBJECTTRACKER_EMPTYSELECTION = unchecked((int)0x80049104 | (int)0x80000000);
    internal const int E_OBJECTTRACKER_CLICK2TRACKBB = unchecked((int)0x80049201 | (int)0x80000000);
  }

  /// <summary>
  /// The values are spaced by 8: Lost is 0, Searching 8, Tracking 16, and Removed -8, the only
  /// negative status.
  /// </summary>
  internal enum TrackedObjectStatus
  {
    Lost = 0,
    Searching = 0 + 8,
    Tracking = Searching + 8,
    Removed = -Searching,
  }
}
