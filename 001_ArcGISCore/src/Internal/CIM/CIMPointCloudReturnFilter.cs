/*
 * A concrete point-cloud filter that adds one integer bitmask element after the inherited Field
 * element. It reads and writes through the filter and CIMObject chain, and FromXml and ToXml let
 * it stand alone or sit inside a layer's Filters array.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudReturnFilter : CIMPointCloudFilter
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_IncludedReturnsBitmask)
      {
        _includedReturnsBitmask = reader.ReadBasicElement<int>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_IncludedReturnsBitmask, _includedReturnsBitmask);
    }

    #region Private

    private const string _xml_element_IncludedReturnsBitmask = "IncludedReturnsBitmask";

    /// <summary>
    /// Defaults to -1, which in two's complement has all 32 bits set; the setter accepts any int
    /// without masking.
    /// </summary>
    private int _includedReturnsBitmask = -1;

    #endregion

    #region CIMPointCloudReturnFilter
    public int IncludedReturnsBitmask
    {
      get { return _includedReturnsBitmask; }
      set
      {
        _includedReturnsBitmask = value;
        RaisePropertyChanged(_xml_element_IncludedReturnsBitmask);
      }
    }
    #endregion

    #region Static Methods

    public static CIMPointCloudReturnFilter FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudReturnFilter>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }


    #endregion
  }
}
