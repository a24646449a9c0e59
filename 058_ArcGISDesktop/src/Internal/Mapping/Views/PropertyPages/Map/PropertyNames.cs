namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map
{
  /// <summary>
  /// The keys of the engine's transformation property sets that the transformation pages read (a transform's name,
  /// its CIM XML, whether it is a horizontal/vertical one, and its error); each key is its own name, as the details
  /// window's other keys ("NAME", "SOURCE_CS_NAME", ...) are.
  /// </summary>
  internal static class PropertyNames
  {
    public const string NAME = "NAME";
    public const string CIM_XML = "CIM_XML";
    public const string IS_HV = "IS_HV";
    public const string TRANSFORM_ERROR = "TRANSFORM_ERROR";
    // A stored transformation path: its source and target coordinate systems, the transforms offered and the one chosen.
    public const string SOURCE_CS = "SOURCE_CS";
    public const string TARGET_CS = "TARGET_CS";
    public const string AVAILABLE_TRANSFORMS = "AVAILABLE_TRANSFORMS";
    public const string SELECTED_TRANSFORM = "SELECTED_TRANSFORM";
    // A coordinate system pair's horizontal and vertical parts.
    public const string WKID = "WKID";
    public const string WKT = "WKT";
    public const string VCS_NAME = "VCS_NAME";
    public const string VCS_WKID = "VCS_WKID";
    public const string VCS_WKT = "VCS_WKT";
  }
}
