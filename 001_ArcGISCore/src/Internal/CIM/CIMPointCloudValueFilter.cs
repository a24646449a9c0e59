/*
 * A concrete point-cloud filter that adds an array of double values and a mode enum after the
 * inherited Field element, with FromXml and ToXml for standalone use.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudValueFilter : CIMPointCloudFilter
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Values)
      {
        // Values is read with the simple-array reader for plain doubles, unlike the CIM array
        // reader used elsewhere for arrays of nested objects, and it is written back with
        // WriteArrayElement.
        _values = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Mode)
      {
        _mode = reader.ReadBasicElement<PointCloudValueFilterMode>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_Values, _values);
      writer.WriteElement(_xml_element_Mode, _mode);
    }

    #region Private

    private const string _xml_element_Values = "Values";
    private const string _xml_element_Mode = "Mode";

    private double[] _values;
    private PointCloudValueFilterMode _mode;

    #endregion

    #region CIMPointCloudValueFilter
    /// <summary>
    /// The getter returns the stored array itself, so a caller who edits it changes this filter
    /// without any property-change notification.
    /// </summary>
    public double[] Values
    {
      get { return _values; }
      set
      {
        _values = value;
        RaisePropertyChanged(_xml_element_Values);
      }
    }
    public PointCloudValueFilterMode Mode
    {
      get { return _mode; }
      set
      {
        _mode = value;
        RaisePropertyChanged(_xml_element_Mode);
      }
    }
    #endregion

    #region Static Methods

    public static CIMPointCloudValueFilter FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudValueFilter>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }


    #endregion
  }
}
