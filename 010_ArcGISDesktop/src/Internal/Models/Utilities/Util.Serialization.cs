namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>The object's XML (a CIM object, or another type of the schema or a plain value), made on the calling thread; null for null.</summary>
    public static string SerializeCIMObject(object cimObject) =>
      cimObject == null ? null
        : cimObject is System.Xml.Serialization.IXmlSerializable xmlObject ? ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(xmlObject)
        : ArcGIS.Core.Internal.CIM.XmlUtil.SerializeObject(cimObject);
  }
}
