/*
 * Defines the kinds of network data source and of analysis sublayer, and a COM-visible struct that
 * carries one source's connection details. Each enum is backed by an int that follows declaration
 * order, so the first member of each enum is the zero default.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDSourceType
  {
    Undefined,
    None,
    AGOL,
    Portal,
    Geodatabase,
    Enterprise,
    Shapefile,
  }

  internal enum NASubDataLayerType
  {
    None,
    Incidents,
    Facilities,
    Stops,
    Origins,
    Destinations,
    PointBarriers,
    PolylineBarriers,
    PolygonBarriers,
    Routes,
    CFRoutes,
    SAPolygons,
    SALines,
    ODLines,
    DemandPoints,
    LALines,
    VRPOrders,
    VRPRoutes,
    VRPDepots,
    VRPBreaks,
    VRPRouteZones,
    VRPRouteSeedPoints,
    VRPRouteRenewals,
    VRPSpecialties,
    VRPOrderPairs,
    VRPDepotVisits,
  }

  /// <summary>
  /// ComVisible exposes the struct to COM, and EditorBrowsable(Never) keeps it out of IntelliSense.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never), ComVisible(true)]
  internal struct NDSourceConnectionData
  {
    public int SourceType;
    /// <summary>
    /// Each string field is marshaled as a BSTR, the length-prefixed COM string, whenever the
    /// struct crosses to native code.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string Url;
    [MarshalAs(UnmanagedType.BStr)]
    public string ConnectionFilePath;
    [MarshalAs(UnmanagedType.BStr)]
    public string DataConnectionXML;
    [MarshalAs(UnmanagedType.BStr)]
    public string ParentLocation;
    [MarshalAs(UnmanagedType.BStr)]
    public string Name;
    [MarshalAs(UnmanagedType.BStr)]
    public string Alias;
    [MarshalAs(UnmanagedType.BStr)]
    public string UserName;
    public int ProjectID;
    public int MapID;
  }
}
