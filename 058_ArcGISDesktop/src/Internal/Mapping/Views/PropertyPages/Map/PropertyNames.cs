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
  }
}
