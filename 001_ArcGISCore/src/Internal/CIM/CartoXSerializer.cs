namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Serializes objects of the CIM schema (and plain values) to their XML documents, as
  /// <see cref="XmlUtil.SerializeCartoXObject"/> writes them.
  /// </summary>
  public static class CartoXSerializer
  {
    /// <summary>The XML document of the object.</summary>
    public static string SerializeObject(object value)
    {
      return XmlUtil.SerializeCartoXObject(value);
    }
  }
}
