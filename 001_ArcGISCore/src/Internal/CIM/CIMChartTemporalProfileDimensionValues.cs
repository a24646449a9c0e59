/*
 * Groups the chosen values of one dimension for one variable of a temporal-profile series and
 * serializes the group to XML. The two strings and the array of dimension-value objects each map
 * to an element of the same name. Setters raise change notifications under those names.
 */
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartTemporalProfileDimensionValues : CIMObject
  {
    #region Constants
    private const string _xml_element_Variable = "Variable";
    private const string _xml_element_Dimension = "Dimension";
    private const string _xml_element_Values = "Values";
    #endregion
    #region Fields

    private string _variable;
    private string _dimension;
    /// <summary>
    /// Held by reference and null until set or read. Swapping in a new array raises a notification,
    /// but editing existing entries does not.
    /// </summary>
    private CIMChartTemporalProfileDimensionValue[] _values;
    #endregion
    #region Properties
    public string Variable
    {
      get { return _variable; }
      set
      {
        _variable = value;
        RaisePropertyChanged(_xml_element_Variable);
      }
    }
    public string Dimension
    {
      get { return _dimension; }
      set
      {
        _dimension = value;
        RaisePropertyChanged(_xml_element_Dimension);
      }
    }
    public CIMChartTemporalProfileDimensionValue[] Values
    {
      get { return _values; }
      set
      {
        _values = value;
        RaisePropertyChanged(_xml_element_Values);
      }
    }
    #endregion
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Variable)
      {
        _variable = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Dimension)
      {
        _dimension = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Values)
      {
        // Each child is read as a full dimension-value object, so its own handling of Value,
        // Symbol, Label and LocationID applies, including the NaN and -1 starting values.
        _values = reader.ReadCIMArrayElement<CIMChartTemporalProfileDimensionValue>();
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Variable, _variable, false);
      writer.WriteElement(_xml_element_Dimension, _dimension, false);
      // Written after Variable and Dimension. This class's reading matches elements by name, so
      // the order affects only the output layout.
      writer.WriteArrayElement(_xml_element_Values, _values, false);
    }
    #region Public members
    public static CIMChartTemporalProfileDimensionValues FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartTemporalProfileDimensionValues>(xml);
    }
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMChartTemporalProfileDimensionValues>(this);
    }
    #endregion
  }
}
