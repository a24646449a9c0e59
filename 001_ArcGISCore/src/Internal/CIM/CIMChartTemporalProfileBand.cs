/*
 * Holds one band entry of a temporal profile, namely a band id, a symbol reference, a label and a
 * location id, and round-trips it through CIM XML. Setters store the value and raise a
 * notification named by the element constant, while ReadXmlElement sets the fields without
 * notifying. Reading tries the CIMObject elements first; writing emits them first and then these
 * four.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Derives directly from CIMObject rather than CIMChartSeries, so it carries none of the shared
  /// series fields.
  /// </summary>
  public class CIMChartTemporalProfileBand : ArcGIS.Core.CIM.CIMObject
  {
    private const string _xml_element_BandID = "BandID";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_LocationID = "LocationID";

    #region Private Members
    
    /// <summary>
    /// Both ids start at -1 rather than 0, so a band read from XML without BandID or LocationID
    /// keeps -1 for that id.
    /// </summary>
    private int _bandID = -1;
    private ArcGIS.Core.CIM.CIMSymbolReference _symbol;
    private string _label;
    private int _locationID = -1;

    #endregion
    #region Public Properties

    public int BandID
    {
      get => _bandID;
      set
      {
        _bandID = value;
        RaisePropertyChanged(_xml_element_BandID);
      }
    }
    public ArcGIS.Core.CIM.CIMSymbolReference Symbol
    {
      get => _symbol;
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }
    public string Label
    {
      get => _label;
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }
    public int LocationID
    {
      get => _locationID;
      set
      {
        _locationID = value;
        RaisePropertyChanged(_xml_element_LocationID);
      }
    }

    #endregion

    #region XML Serialization / Deserialization
    /// <summary>
    /// Returns true when CIMObject or one of the four branches consumes the element. Otherwise it
    /// returns false and leaves the element unread. Matching by name lets the four elements appear
    /// in any order.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_BandID)
      {
        _bandID = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_Symbol)
      {
        // The symbol is a nested CIM object, read with ReadCIMElement, while the ids and label use
        // ReadBasicElement.
        _symbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
        return true;
      }
      else if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_LocationID)
      {
        _locationID = reader.ReadBasicElement<int>();
        return true;
      }

      return false;
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // CIMObject elements come first, followed by BandID, Symbol, Label and LocationID in that
      // order.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_BandID, _bandID, false);
      writer.WriteElement(_xml_element_Symbol, _symbol, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_LocationID, _locationID, false);
    }
    /// <summary>
    /// Declared new so the parse returns a CIMChartTemporalProfileBand rather than the base type.
    /// </summary>
    public static new CIMChartTemporalProfileBand FromXml(string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChartTemporalProfileBand>(xml);
    }
    /// <summary>
    /// Serializes this instance through the shared writer extension.
    /// </summary>
    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
    }

    #endregion
  }
}
