/*
 * A concrete point-size algorithm with two settings, a real-world-symbol-sizes flag and a numeric
 * size, serialized after the inherited algorithm elements. It can be loaded on its own through
 * FromXml or nested as a renderer's PointSizeAlgorithm, where the abstract declared type means the
 * object read must be a subclass such as this one.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudFixedSizeAlgorithm : CIMPointCloudAlgorithm
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_UseRealWorldSymbolSizes)
      {
        _useRealWorldSymbolSizes = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Size)
      {
        _size = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_UseRealWorldSymbolSizes, _useRealWorldSymbolSizes);
      // Size is written after the flag, but the reader matches each element by name, so input
      // order does not matter to ReadXmlElement.
      writer.WriteElement(_xml_element_Size, _size);
    }

    #region Private

    private const string _xml_element_UseRealWorldSymbolSizes = "UseRealWorldSymbolSizes";
    private const string _xml_element_Size = "Size";

    /// <summary>
    /// Both fields start at their type defaults, false and 0.0, unlike the splat algorithm's
    /// non-zero defaults.
    /// </summary>
    private bool _useRealWorldSymbolSizes;
    private double _size;

    #endregion

    #region CIMPointCloudFixedSizeAlgorithm
    public bool UseRealWorldSymbolSizes
    {
      get { return _useRealWorldSymbolSizes; }
      set
      {
        _useRealWorldSymbolSizes = value;
        RaisePropertyChanged(_xml_element_UseRealWorldSymbolSizes);
      }
    }
    public double Size
    {
      get { return _size; }
      set
      {
        _size = value;
        RaisePropertyChanged(_xml_element_Size);
      }
    }
    #endregion

    #region Static Methods

    public static CIMPointCloudFixedSizeAlgorithm FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudFixedSizeAlgorithm>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }


    #endregion
  }
}
