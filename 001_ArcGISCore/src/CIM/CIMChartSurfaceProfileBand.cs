/*
 * Holds one band entry of a chart surface profile (an integer band id, a symbol reference and a
 * text label) and moves it to and from XML, JSON and a binary stream. Each format uses a
 * read/write pair of overrides that first hands off to CIMObject and then handles these three
 * fields, so inherited data always comes before them. A round trip works only while both halves of
 * a pair agree on names, sentinels and field order. Property setters store the value and raise a
 * change notification named after the XML element.
 */
using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

// WARNING - Generated file.

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM representation of a ArcGIS.ArcGISServer.Internal.GenericClasses::Profile::CIMChartSurface::Band&gt;
  /// </summary>
  public class CIMChartSurfaceProfileBand : CIMObject 
  {
     #region Constructor
     /// <summary>
     /// Creates an instance of ArcGIS.ArcGISServer.Internal.GenericClasses::Profile::CIMChartSurface::Band&gt;
     /// </summary>
     public CIMChartSurfaceProfileBand() { }
     #endregion


#region Protected method
    /// <summary>
    /// The base class gets the first chance at each element, so inherited elements are never
    /// claimed here. Returning false tells the caller the element was not recognised. Each field is
    /// matched by an exact, case-sensitive name test, so the elements may arrive in any order.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_BandID)
      {
        _bandID = reader.ReadBasicElement<Int32>();
        return true;
      }
      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then BandID, Symbol and Label; the reader above does not
      // depend on that order.
      base.WriteXmlElements(writer);

      // write out the members of the class
      writer.WriteElement<Int32>(_xml_element_BandID, _bandID);
      writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, _symbol);
      writer.WriteElement<string>(_xml_element_Label, _label);
    }
    #endregion
#region JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // -1 is passed as the default and equals the _bandID initializer, so the two values must be
      // changed together.
      jObject.AddValueProperty(_json_property_bandID, _bandID, -1, settings);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddValueProperty(_json_property_label, _label, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each field is passed by ref so the helper can assign it in place; any field it leaves
      // alone keeps the value it already held.
      JsonUtils.TrySetSimpleMember<Int32>(jObject, _json_property_bandID, ref _bandID);
      JsonUtils.TrySetCIMObjectMember<CIMSymbolReference>(jObject, _json_property_symbol, ref _symbol, settings);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_label, ref _label);
    }
    /// <summary>
    /// Creates an object from its JSON string representation
    /// </summary>
    /// <param name="json">The JSON string</param>
    /// <param name="settings">Optional deserialization settings</param>
    /// <returns>The CIM object</returns>
    public static CIMChartSurfaceProfileBand FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartSurfaceProfileBand>(json, settings);
    }

    /// <summary>
    /// Returns a JSON string representation of the object
    /// </summary>
    /// <param name="settings">JSON serialization settings</param>
    /// <returns>The JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clones an instance of a CIMChartSurfaceProfileBand
    /// </summary>
    public CIMChartSurfaceProfileBand Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
#region Binary Serialization
    /// <summary>
    /// The CLSID GUID is not read here, so it must already be consumed before this runs. The fields
    /// are then read in exactly the order Serialize writes them: base, int, symbol, label.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _bandID = reader.ReadInt32();
      // The as cast yields null, not an exception, when the stored object is not a
      // CIMSymbolReference.
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the type GUID; the base call gets false, so each instance
      // emits one GUID ahead of all its fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(_bandID);
      BinaryUtil.WriteCIMObject(_symbol, writer);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
    #region Private members
    /// <summary>
    /// This type tag is written ahead of the fields when writeCLSID is true, so changing it changes
    /// the bytes of every instance written in binary form.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0xF0606994, 0x03EF, 0x4150, 0xB4, 0xA9, 0x09, 0x60, 0x8F, 0x6D, 0xBC, 0x69);

    // define the xml field names for this instance
    private const string _xml_element_BandID = "BandID";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Label = "Label";

    // define the json field names for this instance
    private const string _json_property_bandID = "bandID";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_label = "label";

    /// <summary>
    /// -1 marks a band id that has not been set, and it is the same sentinel passed to the JSON
    /// writer.
    /// </summary>
    private int _bandID = -1;
    private CIMSymbolReference _symbol = null;
    private string _label = null;
    #endregion

    #region Public properties
    /// <summary>("int")
    /// <para>Profile:C|O</para>
    /// </summary>
    public int BandID
    {
      get { return _bandID; }
      set
      {
        _bandID = value;
        // The notification carries the XML element name, not the JSON name, and it fires even when
        // the new id equals the old one.
        RaisePropertyChanged(_xml_element_BandID);
      }
    }

    /// <summary>("CIMSymbolReference")
    /// <para>Profile:O|O</para>
    /// </summary>
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>("string")
    /// <para>Profile:O|C</para>
    /// </summary>
    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    #endregion

  }

}
