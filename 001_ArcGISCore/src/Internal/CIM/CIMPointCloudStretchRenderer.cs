/*
 * A concrete point-cloud renderer that adds a numeric range, RangeMin to RangeMax, and a nested
 * colour ramp to the shared renderer settings, serialized in that order after them.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudStretchRenderer : CIMPointCloudRenderer
  {
    /// <summary>
    /// The base renderer is tried first, so shared names such as Field or PointShape never reach
    /// these branches; a repeated RangeMin or RangeMax element overwrites the earlier value.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_RangeMin)
      {
        _rangeMin = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_RangeMax)
      {
        _rangeMax = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_RangeMin, _rangeMin);
      writer.WriteElement(_xml_element_RangeMax, _rangeMax);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
    }

    #region Private

    private const string _xml_element_RangeMin = "RangeMin";
    private const string _xml_element_RangeMax = "RangeMax";
    private const string _xml_element_ColorRamp = "ColorRamp";

    /// <summary>
    /// The range defaults to 0 through 500. Nothing keeps RangeMin below RangeMax: the setters
    /// accept any doubles, so a reversed pair such as 600 and 500 is stored and written unchanged.
    /// </summary>
    private double _rangeMin;
    private double _rangeMax = 500;
    private CIMColorRamp _colorRamp;

    #endregion

    #region CIMPointCloudStretchRenderer
    /// <summary>
    /// Each bound raises its own notification, so changing both raises two.
    /// </summary>
    public double RangeMin
    {
      get { return _rangeMin; }
      set
      {
        _rangeMin = value;
        RaisePropertyChanged(_xml_element_RangeMin);
      }
    }
    public double RangeMax
    {
      get { return _rangeMax; }
      set
      {
        _rangeMax = value;
        RaisePropertyChanged(_xml_element_RangeMax);
      }
    }
    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }
    #endregion

    #region Static Methods

    public static CIMPointCloudStretchRenderer FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudStretchRenderer>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }


    #endregion
  }
}
