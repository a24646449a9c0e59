/*
 * Gives managed spatial reference types their native operations. Most calls take a native handle.
 * Others take a SpatialReferenceTiny with horizontal and vertical WKT strings, so values come
 * straight from managed properties without a handle. The calls cover creation, domains, horizons,
 * datums, units, tolerances, false origins and scales, JSON, XML and WKT2 text, comparison and
 * stream persistence.
 */
using ArcGIS.Core.Geometry;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("3FC0AFB2-F944-4021-889A-028592757045")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface ISpatialReferenceIOP
  {
    /// <summary>
    /// The four creators cover each mix of horizontal and vertical input: both as WKT, both as
    /// well-known IDs, an ID with vertical WKT, and WKT with a vertical ID.
    /// </summary>
    IntPtr CreateSpatialReferenceFromString(string wkt, string verticalWkt);
    IntPtr CreateSpatialReferenceFromID(int wkID, int wkvID);
    IntPtr CreateVCS(string wkt, int wkid);
    /// <summary>
    /// Returns the vertical coordinate system's text and reports its well-known ID through the out
    /// parameter.
    /// </summary>
    string GetVCSInfo(IntPtr vcsAOhandle, out int wkid);
    IntPtr CreateSpatialReferenceFromIDAndString(int wkID, string verticalWkt);
    IntPtr CreateSpatialReferenceFromStringAndID(string wkt, int wkvID);
    void SetSpatialReferenceVID(IntPtr handle, int wkvID);
    void SetSpatialReferenceVCSByWkt(IntPtr handle, string verticalWkt);
    /// <summary>
    /// Fills the name, horizontal and vertical IDs and vertical WKT in one call.
    /// </summary>
    void GetSpatialReferenceInfo(IntPtr handle, out string outName, out int wkID, out int vwkID, out string vWkt);
    IntPtr GetSpatialReferenceDomainFromHandle(IntPtr handle);
    /// <summary>
    /// Computes the domain as minimum and maximum coordinates from properties alone.
    /// </summary>
    void GetSpatialReferenceDomainFromProps(SpatialReferenceTiny srTiny, string wkt, string vWkt,
                                            out Geometry.Coordinate minCoord, out Geometry.Coordinate maxCoord);
    void SetSpatialReferenceDomain(IntPtr handle, Geometry.Coordinate minCoord, Geometry.Coordinate maxCoord);
    /// <summary>
    /// A projected horizon comes back as a byte array with two flags, while the geographic horizon
    /// below comes back as two 2D corner coordinates.
    /// </summary>
    byte[] GetPCSHorizonFromProps(SpatialReferenceTiny srTiny, string wkt, out bool isInclusive, out bool isKnownSimple);
    void GetGCSHorizonFromProps(SpatialReferenceTiny srTiny, string wkt, 
                                out Coordinate2D minCoord, out Coordinate2D maxCoord);
    void GetDatum(IntPtr handle, out DatumProperties datum, out string name, out string spheroidName);
    bool IsPannable(IntPtr handle);
    bool IsProjectedCoordinateSystem(IntPtr handle);
    bool IsGeographicCoordinateSystem(IntPtr handle);
    bool IsImageCoordinateSystem(IntPtr handle);
    bool IsUnknownCoordinateSystem(IntPtr handle);
    IntPtr GetBaseSpatialReference(IntPtr handle);
    void GetSpatialReferenceXYUnit(IntPtr handle, out UnitProperties unitProperties, out string name, out string wkt);
    void SetSpatialReferenceXYUnit(IntPtr handle, int unitWkid, string unitWkt, bool isAngular);
    /// <summary>
    /// Unlike the XY unit getter, the Z unit getter also returns an int.
    /// </summary>
    int GetSpatialReferenceZUnit(IntPtr handle, out UnitProperties unitProperties, out string name, out string wkt);
    void SetSpatialReferenceZUnit(IntPtr handle, int unitWkid, string unitWkt);
    void CreateSpatialReferencePropsFromHandle(IntPtr handle, out SpatialReferenceProperties srProps);
    /// <summary>
    /// Turns managed properties into a new native handle, the reverse of the handle-to-properties
    /// call above.
    /// </summary>
    IntPtr CreateSpatialReferenceHandleFromProps(SpatialReferenceTiny srTiny, string wkt, string vWkt);
    void CreateSpatialReferencePropsFromID(int wkid, int vWkid, out SpatialReferenceProperties srProps);
    void CreateSpatialReferencePropsFromString(string wkt, string vWkt, out SpatialReferenceProperties srProps);
    void SetXYTolerance(IntPtr handle, double xyTolerance);
    double GetXYTolerance(IntPtr handle);
    void SetXYResolution(IntPtr handle, double xyResolution);
    double GetXYResolution(IntPtr handle);

    void SetZTolerance(IntPtr handle, double zTolerance);
    double GetZTolerance(IntPtr handle);
    void SetMTolerance(IntPtr handle, double mTolerance);
    double GetMTolerance(IntPtr handle);
    /// <summary>
    /// XY, Z and M each have a false origin and scale that are read together but set by separate
    /// calls.
    /// </summary>
    void GetFalseOriginAndUnits(IntPtr handle, out double falseX, out double falseY, out double scale);
    void SetXYScale(IntPtr handle, double xyScale);
    void SetFalseXY(IntPtr handle, double falseX, double falseY);
    void GetZFalseOriginAndUnits(IntPtr handle, out double falseZ, out double zScale);
    void SetZScale(IntPtr handle, double zScale);
    void SetFalseZ(IntPtr handle, double falseZ);
    void GetMFalseOriginAndUnits(IntPtr handle, out double falseM, out double mScale);
    void SetMScale(IntPtr handle, double mScale);
    void SetFalseM(IntPtr handle, double falseM);
    string SpatialReferenceToJSON(SpatialReferenceTiny srTiny, string wkt, string vWkt);
    IntPtr JSONToSpatialReference(string strJson);
    string SpatialReferenceToXML(SpatialReferenceTiny srTiny, string wkt, string vWkt);
    IntPtr XMLToSpatialReference(string strXML);
    /// <summary>
    /// Compares two spatial references given entirely as properties, so neither side needs a native
    /// handle.
    /// </summary>
    bool SpatialReferenceAreClone(SpatialReferenceTiny srTiny1, string wkt1, string vWkt1,
                                  SpatialReferenceTiny srTiny2, string wkt2, string vWkt2);
    double GetConvergenceAngle(IntPtr handle, Coordinate2D coordinate);
    string GetSpatialReferenceWkt2(SpatialReferenceTiny srTiny, string wkt, string vWkt, int outputFormat);
    string GetSpatialReferenceWkt2FromHandle(IntPtr handle, int outputFormat);
    int GetPositiveDirection(IntPtr handle);
    double GetVerticalShift(IntPtr handle);
    /// <summary>
    /// Streams are marshaled as COM IStream interface pointers, so native code reads and writes the
    /// managed stream through that interface.
    /// </summary>
    IntPtr LoadSpatialReferenceFromStream([MarshalAs(UnmanagedType.Interface)] IStream stream);
    void SaveSpatialReferenceToStream(IntPtr handle, [MarshalAs(UnmanagedType.Interface)] IStream stream);
  }
}
