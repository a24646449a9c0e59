/*
 * COM-visible record of one lock on a route or line: its network, service layer, holding user and
 * version, lock time, event feature class and whether it can be released.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.LocationReferencing
{
  [ComVisible(true)]
  public struct DetailedLockInfo
  {
    public int ServiceLayerId;

    public int NetworkId;

    [MarshalAs(UnmanagedType.BStr)]
    public string NetworkName;

    [MarshalAs(UnmanagedType.BStr)]
    public string RouteId;

    [MarshalAs(UnmanagedType.BStr)]
    public string RouteName;

    [MarshalAs(UnmanagedType.BStr)]
    public string LockUser;

    [MarshalAs(UnmanagedType.BStr)]
    public string LockVersion;

    [MarshalAs(UnmanagedType.BStr)]
    public string LockVersionGuid;

    /// <summary>
    /// The lock time is held as a plain double, not a DateTime.
    /// </summary>
    public double LockDateTime;

    [MarshalAs(UnmanagedType.BStr)]
    public string EventFeatureClassName;

    /// <summary>
    /// Marshaled as a one-byte bool, the same way as IsDominant in the concurrency record.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public bool IsLineId;

    public ReleasableStatus LockReleasableStatus;
  }
}
