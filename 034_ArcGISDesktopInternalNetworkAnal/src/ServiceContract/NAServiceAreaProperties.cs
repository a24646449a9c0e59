/*
 * Describes service area solver settings as a COM-visible struct, plus four enums for its
 * geometry, quality, boundary and topology choices. Cutoffs and excluded source names travel as
 * SAFEARRAYs of doubles or BSTRs, and the trim string as a BSTR, so the field layout must match
 * the native side. In each enum None is an alias of Undefined, both 0, so a defaulted struct reads
 * as either.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  [ComVisible(true)]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal struct NAServiceAreaProperties
  {
    #region core members (from the interop library)

    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
    public double[] CostCutoffs;
    /// <summary>
    /// Marshalled as I1, so the bool takes one byte rather than the default four-byte Win32 BOOL;
    /// the other Supports flags follow the same rule.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public bool SupportsOutputLines;
    public NAServiceAreaGeometryType GeometryType;
    public NAServiceAreaQualityType QualityType;
    public NAServiceAreaBoundaryType BoundaryType;
    public NAServiceAreaTopologyType TopologyType;
    [MarshalAs(UnmanagedType.I1)]
    public bool SupportsPolygonExcludeEdgeSourcesEncodedNames;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] PolygonExcludeEdgeSourcesEncodedNames;
    [MarshalAs(UnmanagedType.I1)]
    public bool SupportsPolygonTrimDistanceEncodedValues;
    [MarshalAs(UnmanagedType.BStr)]
    public string PolygonTrimDistanceEncodedValues;
    #endregion
  }

  internal enum NAServiceAreaGeometryType
  {
    Undefined = 0,
    None = Undefined,
    Polygon = 1,
    Line = 2,
    PolygonAndLine = 3
  }

  internal enum NAServiceAreaQualityType
  {
    Undefined = 0,
    None = Undefined,
    Low = 1,
    Medium = 2,
    High = 3
  }

  internal enum NAServiceAreaBoundaryType
  {
    Undefined = 0,
    None = Undefined,
    Overlap = 1,
    Dissolve = 2,
    Split = 3
  }

  internal enum NAServiceAreaTopologyType
  {
    Undefined = 0,
    None = Undefined,
    Ring = 1,
    Disk = 2
  }
}
