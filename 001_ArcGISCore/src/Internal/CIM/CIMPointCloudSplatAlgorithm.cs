/*
 * A concrete point-size algorithm with a scale factor and a minimum size, each serialized as a
 * double after the inherited algorithm elements. Like the fixed-size algorithm, it can be nested
 * as a renderer's PointSizeAlgorithm or loaded on its own through FromXml.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudSplatAlgorithm : CIMPointCloudAlgorithm
  {
    /// <summary>
    /// A repeated ScaleFactor or MinSize element overwrites the earlier value.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ScaleFactor)
      {
        _scaleFactor = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_MinSize)
      {
        _minSize = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ScaleFactor, _scaleFactor);
      writer.WriteElement(_xml_element_MinSize, _minSize);
    }

    #region Private

    private const string _xml_element_ScaleFactor = "ScaleFactor";
    private const string _xml_element_MinSize = "MinSize";

    /// <summary>
    /// Defaults are a scale factor of 1 and a minimum size of 4; neither setter checks its value,
    /// so zero or negative numbers are stored and written as given.
    /// </summary>
    private double _scaleFactor = 1;
    private double _minSize = 4;

    #endregion

    #region CIMPointCloudSplatAlgorithm
    public double ScaleFactor
    {
      get { return _scaleFactor; }
      set
      {
        _scaleFactor = value;
        RaisePropertyChanged(_xml_element_ScaleFactor);
      }
    }
    public double MinSize
    {
      get { return _minSize; }
      set
      {
        _minSize = value;
        RaisePropertyChanged(_xml_element_MinSize);
      }
    }
    #endregion

    #region Static Methods

    public static CIMPointCloudSplatAlgorithm FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudSplatAlgorithm>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }


    #endregion
  }
}
