using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  using ArcGIS.Core.CIM;

  /// <summary>
  /// Structure used to package properties used to create an anno feature class.
  /// The CIM objects it contains are passed serialised as XML.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct CreateAnnoFeatureClassProps
  {
    [MarshalAs(UnmanagedType.BStr)] public string name;
    [MarshalAs(UnmanagedType.BStr)] public string alias;
    [MarshalAs(UnmanagedType.BStr)] public string spatialReferenceWKT;
    /// <summary>
    /// Reference scale, read together with the units in refScaleUnits.
    /// </summary>
    public double refScale;

    public esriUnits refScaleUnits;
    [MarshalAs(UnmanagedType.BStr)] public string sourceFeatureClassDataConnectionXml;
    [MarshalAs(UnmanagedType.BStr)] public string labelClassesXml;
    [MarshalAs(UnmanagedType.BStr)] public string symbolCollectionXml;
    [MarshalAs(UnmanagedType.BStr)] public string generalPlacementPropertiesXml;
    [MarshalAs(UnmanagedType.BStr)] public string configKeyword;
    public double XYTolerance;
    /// <summary>
    /// Marshalled as VARIANT_BOOL, so true crosses as -1 and false as 0.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)] public bool acceptsDefaultTolerances;
  };
}
