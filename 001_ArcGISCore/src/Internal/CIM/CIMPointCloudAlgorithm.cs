/*
 * Abstract base for point-cloud point-size algorithms; it adds no XML elements of its own and only
 * forwards reading and writing to its base.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public abstract class CIMPointCloudAlgorithm : CIMObject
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
  }
}
