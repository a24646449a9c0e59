namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The XML names that the dimension style's serialization attributes take (its root element
  /// and its type name in the schema).
  /// </summary>
  internal static class CIMObjectDefaults
  {
    public const string XmlRootName = "CIMDimensionStyle";
    public const string NsXmlTypeName = "CIMDimensionStyle";
  }
}
