/*
 * Describes one dimension value in a temporal-profile series: a numeric value, a symbol reference,
 * a label and a location ID, each serialized as its own XML element. Properties raise change
 * notifications named after those elements. The read and write overrides handle the same four
 * names after the base class's own elements.
 */
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartTemporalProfileDimensionValue : CIMObject
  {
    #region Constants

    private const string _xml_element_Value = "Value";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_LocationID = "LocationID";
    #endregion
    #region Fields

    /// <summary>
    /// NaN is the starting value and survives reading when the XML has no Value element. Any
    /// comparison against NaN, including NaN == NaN, is false, so test this field with
    /// double.IsNaN.
    /// </summary>
    private double _value = double.NaN;
    private CIMSymbolReference _symbol;
    private string _label;
    /// <summary>
    /// -1 is the starting ID and likewise remains when LocationID is absent from the XML. Any
    /// integer that is read, including 0, replaces it.
    /// </summary>
    private int _locationID = -1;

    #endregion
    #region Properties
    public double Value
    {
      get { return _value; }
      set
      {
        _value = value;
        RaisePropertyChanged(_xml_element_Value);
      }
    }
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }
    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }
    public int LocationID
    {
      get { return _locationID; }
      set
      {
        _locationID = value;
        RaisePropertyChanged(_xml_element_LocationID);
      }
    }
    #endregion
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Value)
      {
        // Read as a double, so a fractional value such as 2.5 is kept as is rather than rounded.
        _value = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Symbol)
      {
        // A symbol element replaces the whole reference object instead of merging into an existing
        // one.
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_LocationID)
      {
        _locationID = XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Value, _value, false);
      writer.WriteElement(_xml_element_Symbol, _symbol, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_LocationID, _locationID, false);
    }
    #region Public members
    public static CIMChartTemporalProfileDimensionValue FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartTemporalProfileDimensionValue>(xml);
    }
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMChartTemporalProfileDimensionValue>(this);
    }
    #endregion
  }
}
