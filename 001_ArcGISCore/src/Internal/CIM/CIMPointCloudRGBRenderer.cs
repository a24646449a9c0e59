/*
 * A concrete point-cloud renderer that adds nothing to the abstract renderer's elements, so its
 * XML consists only of inherited settings. FromXml and ToXml let this kind be created and
 * round-tripped on its own.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudRGBRenderer : CIMPointCloudRenderer
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    #region Static Methods

    public static CIMPointCloudRGBRenderer FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudRGBRenderer>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }


    #endregion
  }
}
