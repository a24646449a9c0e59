/*
 * Pairs a variable name with an array of band objects for a temporal-profile series and
 * round-trips both through XML. Setters raise change notifications keyed by the element names.
 * Reading assigns the fields directly, so it raises none.
 */
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartTemporalProfileBands : CIMObject
  {
    #region Constants
    private const string _xml_element_Variable = "Variable";
    private const string _xml_element_Bands = "Bands";
    #endregion
    #region Fields
    private string _variable;
    /// <summary>
    /// Held by reference: replacing the array raises a notification, but editing its entries in
    /// place does not. An object read from XML that has no Bands element leaves it null.
    /// </summary>
    private CIMChartTemporalProfileBand[] _bands;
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
    public CIMChartTemporalProfileBand[] Bands
    {
      get { return _bands; }
      set
      {
        _bands = value;
        RaisePropertyChanged(_xml_element_Bands);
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
      if (reader.Name == _xml_element_Bands)
      {
        // The whole array is replaced on read rather than appended to, so a repeated Bands element
        // keeps only the last one.
        _bands = reader.ReadCIMArrayElement<CIMChartTemporalProfileBand>();
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Variable, _variable, false);
      writer.WriteArrayElement(_xml_element_Bands, _bands, false);
    }
    #region Public members
    public static CIMChartTemporalProfileBands FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartTemporalProfileBands>(xml);
    }
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMChartTemporalProfileBands>(this);
    }
    #endregion
  }
}
