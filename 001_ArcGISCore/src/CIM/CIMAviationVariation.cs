/*
 * Stores a set of variation display settings (a symbol reference, four flags and three strings)
 * and converts them to and from XML, JSON and a binary stream. Each property setter updates its
 * field and raises a change notification named after the field's XML element. Every format handler
 * calls the base class first, so inherited data always comes before these fields. The binary
 * reader and writer must keep the same field order and encodings. FromJson, ToJson and Clone hand
 * the whole object to shared helpers rather than touching the fields themselves.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProtoBuf;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Derives from CIMObject, which supplies the base serialization steps that each override here
  /// extends and the RaisePropertyChanged notification used by the setters.
  /// </summary>
  public class CIMAviationVariation : CIMObject
  {
    /// <summary>
    /// The empty constructor leaves every field at its initializer value; the deserializers below
    /// fill the fields afterward.
    /// </summary>
    public CIMAviationVariation() { }
    /// <summary>
    /// A fixed GUID that Serialize writes ahead of the binary payload when writeCLSID is true; it
    /// is static, so every instance shares it.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0xB78F23AD, 0xF989, 0x463D, 0x8B, 0x25, 0xBC, 0xB0, 0x9E, 0x8C, 0x9C, 0x94);
    /// <summary>
    /// These XML element names also serve as the property names passed to RaisePropertyChanged, so
    /// renaming one changes both the XML tag and the notification that listeners receive.
    /// </summary>
    private const string _xml_element_VariationTextSymbol = "VariationTextSymbol";
    private const string _xml_element_AlignVariationToLine = "AlignVariationToLine";
    private const string _xml_element_VariationTextOnLeft = "VariationTextOnLeft";
    private const string _xml_element_ShowYear = "ShowYear";
    private const string _xml_element_ShowYearInParenthesis = "ShowYearInParenthesis";
    private const string _xml_element_VariationYearSeparator = "VariationYearSeparator";
    private const string _xml_element_MagneticVariationIdentifier = "MagneticVariationIdentifier";
    private const string _xml_element_GridVariationIdentifier = "GridVariationIdentifier";
    /// <summary>
    /// The JSON keys are camelCase forms of the XML names. Serialize and Deserialize both use them,
    /// so a key changed here affects reading and writing alike.
    /// </summary>
    private const string _json_property_variationTextSymbol = "variationTextSymbol";
    private const string _json_property_alignVariationToLine = "alignVariationToLine";
    private const string _json_property_variationTextOnLeft = "variationTextOnLeft";
    private const string _json_property_showYear = "showYear";
    private const string _json_property_showYearInParenthesis = "showYearInParenthesis";
    private const string _json_property_variationYearSeparator = "variationYearSeparator";
    private const string _json_property_magneticVariationIdentifier = "magneticVariationIdentifier";
    private const string _json_property_gridVariationIdentifier = "gridVariationIdentifier";
    private CIMSymbolReference _variationTextSymbol;
    /// <summary>
    /// Alignment and left placement start true, while the two year flags start false. XML input
    /// that lacks these elements leaves them at these values.
    /// </summary>
    private bool _alignVariationToLine = true;
    private bool _variationTextOnLeft = true;
    private bool _showYear;
    private bool _showYearInParenthesis;
    /// <summary>
    /// The separator and identifier strings start null and are passed unchanged to every writer.
    /// </summary>
    private string _variationYearSeparator;
    private string _magneticVariationIdentifier;
    private string _gridVariationIdentifier;
    /// <summary>
    /// No setter checks whether the value has changed, so assigning the same value still raises a
    /// notification.
    /// </summary>
    public CIMSymbolReference VariationTextSymbol
    {
      get
      {
        return _variationTextSymbol;
      }
      set
      {
        _variationTextSymbol = value;
        RaisePropertyChanged(_xml_element_VariationTextSymbol);
      }
    }
    public bool AlignVariationToLine
    {
      get
      {
        return _alignVariationToLine;
      }
      set
      {
        _alignVariationToLine = value;
        RaisePropertyChanged(_xml_element_AlignVariationToLine);
      }
    }
    public bool VariationTextOnLeft
    {
      get
      {
        return _variationTextOnLeft;
      }
      set
      {
        _variationTextOnLeft = value;
        RaisePropertyChanged(_xml_element_VariationTextOnLeft);
      }
    }
    public bool ShowYear
    {
      get
      {
        return _showYear;
      }
      set
      {
        _showYear = value;
        RaisePropertyChanged(_xml_element_ShowYear);
      }
    }
    public bool ShowYearInParenthesis
    {
      get
      {
        return _showYearInParenthesis;
      }
      set
      {
        _showYearInParenthesis = value;
        RaisePropertyChanged(_xml_element_ShowYearInParenthesis);
      }
    }
    public string VariationYearSeparator
    {
      get
      {
        return _variationYearSeparator;
      }
      set
      {
        _variationYearSeparator = value;
        RaisePropertyChanged(_xml_element_VariationYearSeparator);
      }
    }
    public string MagneticVariationIdentifier
    {
      get
      {
        return _magneticVariationIdentifier;
      }
      set
      {
        _magneticVariationIdentifier = value;
        RaisePropertyChanged(_xml_element_MagneticVariationIdentifier);
      }
    }
    public string GridVariationIdentifier
    {
      get
      {
        return _gridVariationIdentifier;
      }
      set
      {
        _gridVariationIdentifier = value;
        RaisePropertyChanged(_xml_element_GridVariationIdentifier);
      }
    }
    /// <summary>
    /// Returns true when the current element was consumed, either by the base class or by one of
    /// the name matches below. False tells the caller that this class does not know the element.
    /// Fields whose elements never appear keep their initializer values.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance, so inherited elements are not mistaken for ones
      // declared here.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_VariationTextSymbol)
      {
        // Fields are assigned directly rather than through the properties, so reading XML raises
        // no change notifications.
        _variationTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_AlignVariationToLine)
      {
        _alignVariationToLine = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_VariationTextOnLeft)
      {
        _variationTextOnLeft = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowYear)
      {
        _showYear = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowYearInParenthesis)
      {
        _showYearInParenthesis = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_VariationYearSeparator)
      {
        _variationYearSeparator = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_MagneticVariationIdentifier)
      {
        _magneticVariationIdentifier = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_GridVariationIdentifier)
      {
        _gridVariationIdentifier = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Writes the base elements first, then one element per field. ReadXmlElement matches elements
    /// by name, so it does not depend on this order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_VariationTextSymbol, _variationTextSymbol);
      writer.WriteElement(_xml_element_AlignVariationToLine, _alignVariationToLine);
      writer.WriteElement(_xml_element_VariationTextOnLeft, _variationTextOnLeft);
      writer.WriteElement(_xml_element_ShowYear, _showYear);
      writer.WriteElement(_xml_element_ShowYearInParenthesis, _showYearInParenthesis);
      writer.WriteElement(_xml_element_VariationYearSeparator, _variationYearSeparator);
      writer.WriteElement(_xml_element_MagneticVariationIdentifier, _magneticVariationIdentifier);
      writer.WriteElement(_xml_element_GridVariationIdentifier, _gridVariationIdentifier);
    }
    /// <summary>
    /// Adds the base properties, then one property per field. For each flag, the third argument to
    /// AddValueProperty equals the field's initializer value: true for alignment and side, false
    /// for the two year flags.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_variationTextSymbol, _variationTextSymbol, settings);
      jObject.AddValueProperty(_json_property_alignVariationToLine, _alignVariationToLine, true, settings);
      jObject.AddValueProperty(_json_property_variationTextOnLeft, _variationTextOnLeft, true, settings);
      jObject.AddValueProperty(_json_property_showYear, _showYear, false, settings);
      jObject.AddValueProperty(_json_property_showYearInParenthesis, _showYearInParenthesis, false, settings);
      jObject.AddValueProperty(_json_property_variationYearSeparator, _variationYearSeparator, true);
      jObject.AddValueProperty(_json_property_magneticVariationIdentifier, _magneticVariationIdentifier, true);
      jObject.AddValueProperty(_json_property_gridVariationIdentifier, _gridVariationIdentifier, true);
    }
    /// <summary>
    /// After the base class reads its own members, this fills each field by reference. The symbol
    /// reference goes through the CIM object helper together with the settings, and the flags and
    /// strings go through the simple-member helper.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_variationTextSymbol, ref _variationTextSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_alignVariationToLine, ref _alignVariationToLine);
      jObject.TrySetSimpleMember(_json_property_variationTextOnLeft, ref _variationTextOnLeft);
      jObject.TrySetSimpleMember(_json_property_showYear, ref _showYear);
      jObject.TrySetSimpleMember(_json_property_showYearInParenthesis, ref _showYearInParenthesis);
      jObject.TrySetSimpleMember(_json_property_variationYearSeparator, ref _variationYearSeparator);
      jObject.TrySetSimpleMember(_json_property_magneticVariationIdentifier, ref _magneticVariationIdentifier);
      jObject.TrySetSimpleMember(_json_property_gridVariationIdentifier, ref _gridVariationIdentifier);
    }
    /// <summary>
    /// A static entry point that builds a new instance from a JSON string; a null settings argument
    /// is passed straight to JsonUtils.
    /// </summary>
    public static CIMAviationVariation FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMAviationVariation>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Returns a new instance produced by ProJsonUtils from this one, typed as this class rather
    /// than the base.
    /// </summary>
    public CIMAviationVariation Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    /// <summary>
    /// Reads base data first, then these fields in exactly the order Serialize writes them; no GUID
    /// is read here. Changing the order or a type in one method without the other misaligns every
    /// later read.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The as cast yields null instead of throwing when the object read is not a
      // CIMSymbolReference.
      _variationTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _alignVariationToLine = BinaryUtil.ReadVariantBool(reader, true);
      _variationTextOnLeft = BinaryUtil.ReadVariantBool(reader, true);
      _showYear = BinaryUtil.ReadVariantBool(reader, true);
      _showYearInParenthesis = BinaryUtil.ReadVariantBool(reader, true);
      // The strings use the CharacterCount size type, the same one Serialize uses; a different
      // size type on either side would misread the length prefix.
      _variationYearSeparator = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _magneticVariationIdentifier = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _gridVariationIdentifier = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }
    /// <summary>
    /// With writeCLSID true, this class's GUID is written first. The base is called with false, so
    /// only this GUID is written and not a second one from the base.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CIMAviationVariation.CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_variationTextSymbol, writer);
      BinaryUtil.WriteVariantBool(_alignVariationToLine, writer);
      BinaryUtil.WriteVariantBool(_variationTextOnLeft, writer);
      BinaryUtil.WriteVariantBool(_showYear, writer);
      BinaryUtil.WriteVariantBool(_showYearInParenthesis, writer);
      BinaryUtil.WriteString(_variationYearSeparator, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_magneticVariationIdentifier, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_gridVariationIdentifier, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
  }
}
