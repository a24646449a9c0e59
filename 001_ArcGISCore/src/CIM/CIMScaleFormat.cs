/*
 * Holds twelve number-formatting settings and moves them between memory and three stored forms:
 * XML elements, a JSON object and a positional binary stream. The settings are format type,
 * separator, ordering, decimal places and threshold, thousand separator, page and map units, page
 * unit value, equals sign, and unit capitalization and abbreviation. Each property setter stores
 * its value and calls RaisePropertyChanged with the name of the matching XML element. Each reader
 * and writer first hands off to the CIMObject base, then handles this class's fields in one fixed
 * order. The binary pair stores no field names, so its read order must mirror its write order
 * exactly.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// All state lives in the private fields below. The XML, JSON and binary readers here assign
  /// those fields directly rather than through the setters, so loading an object makes no
  /// RaisePropertyChanged calls.
  /// </summary>
  public class CIMScaleFormat : CIMObject
  {
    public CIMScaleFormat() { }

    /// <summary>
    /// Type identifier that binary Serialize writes ahead of the data when writeCLSID is true.
    /// Binary Deserialize below does not read it, so whatever reads the stream must already have
    /// consumed it.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0xF9B1EA1A, 0x8269, 0x44B0, 0xA9, 0x6E, 0x69, 0x8C, 0x34, 0x0E, 0xB0, 0x42);

    /// <summary>
    /// XML element names. Each one is also the name the matching setter passes to
    /// RaisePropertyChanged, so renaming one changes both the XML format and the notification.
    /// </summary>
    private const string _xml_element_FormatType = "FormatType";
    private const string _xml_element_Separator = "Separator";
    private const string _xml_element_ReverseOrder = "ReverseOrder";
    private const string _xml_element_DecimalPlacesThreshold = "DecimalPlacesThreshold";
    private const string _xml_element_DecimalPlaces = "DecimalPlaces";
    private const string _xml_element_ShowThousandSeparator = "ShowThousandSeparator";
    private const string _xml_element_PageUnits = "PageUnits";
    private const string _xml_element_PageUnitValue = "PageUnitValue";
    private const string _xml_element_EqualsSign = "EqualsSign";
    private const string _xml_element_MapUnits = "MapUnits";
    private const string _xml_element_CapitalizeUnits = "CapitalizeUnits";
    private const string _xml_element_AbbreviateUnits = "AbbreviateUnits";

    /// <summary>
    /// JSON property names, kept apart from the XML names: the XML names start with a capital
    /// letter and these with a lower-case one, e.g. FormatType versus formatType.
    /// </summary>
    private const string _json_property_formatType = "formatType";
    private const string _json_property_separator = "separator";
    private const string _json_property_reverseOrder = "reverseOrder";
    private const string _json_property_decimalPlacesThreshold = "decimalPlacesThreshold";
    private const string _json_property_decimalPlaces = "decimalPlaces";
    private const string _json_property_showThousandSeparator = "showThousandSeparator";
    private const string _json_property_pageUnits = "pageUnits";
    private const string _json_property_pageUnitValue = "pageUnitValue";
    private const string _json_property_equalsSign = "equalsSign";
    private const string _json_property_mapUnits = "mapUnits";
    private const string _json_property_capitalizeUnits = "capitalizeUnits";
    private const string _json_property_abbreviateUnits = "abbreviateUnits";

    /// <summary>
    /// No initializer, so this starts at the enum's zero value. JSON Serialize writes it whatever
    /// its value, unlike the fields that carry a default.
    /// </summary>
    private ScaleFormatType _formatType;
    /// <summary>
    /// These initial values are the defaults of a new instance. The numeric and boolean ones
    /// reappear as literal default arguments in JSON Serialize (100.0, 2, true, 1.0, false), so a
    /// change here needs the same change there.
    /// </summary>
    private string _separator = ":";
    private bool _reverseOrder;
    private double _decimalPlacesThreshold = 100.0;
    private int _decimalPlaces = 2;
    private bool _showThousandSeparator = true;
    private ArcGIS.Core.Geometry.LinearUnit _pageUnits;
    private double _pageUnitValue = 1.0;
    private string _equalsSign = "=";
    private ArcGIS.Core.Geometry.LinearUnit _mapUnits;
    private bool _capitalizeUnits;
    private bool _abbreviateUnits;

    public ScaleFormatType FormatType
    {
      get
      {
        return _formatType;
      }
      set
      {
        // The setter neither validates nor compares with the old value. Every assignment, even of
        // the same value, calls RaisePropertyChanged.
        _formatType = value;
        RaisePropertyChanged(_xml_element_FormatType);
      }
    }

    public string Separator
    {
      get
      {
        return _separator;
      }
      set
      {
        _separator = value;
        RaisePropertyChanged(_xml_element_Separator);
      }
    }

    public bool ReverseOrder
    {
      get
      {
        return _reverseOrder;
      }
      set
      {
        _reverseOrder = value;
        RaisePropertyChanged(_xml_element_ReverseOrder);
      }
    }

    public double DecimalPlacesThreshold
    {
      get
      {
        return _decimalPlacesThreshold;
      }
      set
      {
        _decimalPlacesThreshold = value;
        RaisePropertyChanged(_xml_element_DecimalPlacesThreshold);
      }
    }

    public int DecimalPlaces
    {
      get
      {
        return _decimalPlaces;
      }
      set
      {
        _decimalPlaces = value;
        RaisePropertyChanged(_xml_element_DecimalPlaces);
      }
    }

    public bool ShowThousandSeparator
    {
      get
      {
        return _showThousandSeparator;
      }
      set
      {
        _showThousandSeparator = value;
        RaisePropertyChanged(_xml_element_ShowThousandSeparator);
      }
    }

    /// <summary>PageUnits Property</summary>
    public ArcGIS.Core.Geometry.LinearUnit PageUnits
    {
      get
      {
        return _pageUnits;
      }
      set
      {
        _pageUnits = value;
        RaisePropertyChanged(_xml_element_PageUnits);
      }
    }

    public double PageUnitValue
    {
      get
      {
        return _pageUnitValue;
      }
      set
      {
        _pageUnitValue = value;
        RaisePropertyChanged(_xml_element_PageUnitValue);
      }
    }

    public string EqualsSign
    {
      get
      {
        return _equalsSign;
      }
      set
      {
        _equalsSign = value;
        RaisePropertyChanged(_xml_element_EqualsSign);
      }
    }

    /// <summary>MapUnits Property</summary>
    public ArcGIS.Core.Geometry.LinearUnit MapUnits
    {
      get
      {
        return _mapUnits;
      }
      set
      {
        _mapUnits = value;
        RaisePropertyChanged(_xml_element_MapUnits);
      }
    }

    public bool CapitalizeUnits
    {
      get
      {
        return _capitalizeUnits;
      }
      set
      {
        _capitalizeUnits = value;
        RaisePropertyChanged(_xml_element_CapitalizeUnits);
      }
    }

    public bool AbbreviateUnits
    {
      get
      {
        return _abbreviateUnits;
      }
      set
      {
        _abbreviateUnits = value;
        RaisePropertyChanged(_xml_element_AbbreviateUnits);
      }
    }

    #region Xml

    /// <summary>
    /// Called once per XML element, and the base gets the element first so CIMObject takes the
    /// inherited ones. True means the element was consumed. False, returned for any name not listed
    /// here, leaves the element to the caller. Matching uses exact, case-sensitive comparison of
    /// reader.Name.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_FormatType)
      {
        _formatType = reader.ReadBasicElement<ScaleFormatType>();
        return true;
      }
      else if (reader.Name == _xml_element_Separator)
      {
        _separator = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_ReverseOrder)
      {
        _reverseOrder = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_DecimalPlacesThreshold)
      {
        _decimalPlacesThreshold = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_DecimalPlaces)
      {
        _decimalPlaces = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_ShowThousandSeparator)
      {
        _showThousandSeparator = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_PageUnits)
      {
        // Units are LinearUnit objects from the geometry library, so they use the geometry element
        // reader, not ReadBasicElement. MapUnits and the writer follow the same pairing.
        _pageUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
        return true;
      }
      else if (reader.Name == _xml_element_PageUnitValue)
      {
        _pageUnitValue = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_EqualsSign)
      {
        _equalsSign = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_MapUnits)
      {
        _mapUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
        return true;
      }
      else if (reader.Name == _xml_element_CapitalizeUnits)
      {
        _capitalizeUnits = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_AbbreviateUnits)
      {
        _abbreviateUnits = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Base elements are written first, then this class's twelve elements in declaration order. The
    /// XML reader matches by name, not by position.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_FormatType, _formatType);
      writer.WriteElement(_xml_element_Separator, _separator);
      writer.WriteElement(_xml_element_ReverseOrder, _reverseOrder);
      writer.WriteElement(_xml_element_DecimalPlacesThreshold, _decimalPlacesThreshold);
      writer.WriteElement(_xml_element_DecimalPlaces, _decimalPlaces);
      writer.WriteElement(_xml_element_ShowThousandSeparator, _showThousandSeparator);
      writer.WriteGeometryElement(_xml_element_PageUnits, _pageUnits);
      writer.WriteElement(_xml_element_PageUnitValue, _pageUnitValue);
      writer.WriteElement(_xml_element_EqualsSign, _equalsSign);
      writer.WriteGeometryElement(_xml_element_MapUnits, _mapUnits);
      writer.WriteElement(_xml_element_CapitalizeUnits, _capitalizeUnits);
      writer.WriteElement(_xml_element_AbbreviateUnits, _abbreviateUnits);
    }

    #endregion // Xml

    #region Json
    /// <summary>
    /// Base properties are added first. formatType is stored as the enum member's name via
    /// ToString, with no default argument. Most other value fields pass the same default as their
    /// field initializer, e.g. decimalPlaces with 2 and pageUnitValue with 1.0.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject[_json_property_formatType] = _formatType.ToString();
      // Strings pass a boolean flag in place of a default value and no settings object; equalsSign
      // uses the same form.
      jObject.AddValueProperty(_json_property_separator, _separator, true);
      jObject.AddValueProperty(_json_property_reverseOrder, _reverseOrder, false, settings);
      jObject.AddValueProperty(_json_property_decimalPlacesThreshold, _decimalPlacesThreshold, 100.0, settings);
      jObject.AddValueProperty(_json_property_decimalPlaces, _decimalPlaces, 2, settings);
      jObject.AddValueProperty(_json_property_showThousandSeparator, _showThousandSeparator, true, settings);
      // The LinearUnit fields go through the external-object helper with no default argument;
      // mapUnits is handled the same way.
      jObject.AddExternalObjectProperty(_json_property_pageUnits, _pageUnits, settings);
      jObject.AddValueProperty(_json_property_pageUnitValue, _pageUnitValue, 1.0, settings);
      jObject.AddValueProperty(_json_property_equalsSign, _equalsSign, true);
      jObject.AddExternalObjectProperty(_json_property_mapUnits, _mapUnits, settings);
      jObject.AddValueProperty(_json_property_capitalizeUnits, _capitalizeUnits, false, settings);
      jObject.AddValueProperty(_json_property_abbreviateUnits, _abbreviateUnits, false, settings);
    }

    /// <summary>
    /// Mirrors JSON Serialize: the base first, then each field by name. Every field is passed by
    /// ref, so the helpers decide whether the field is replaced. These names must match the ones
    /// Serialize writes.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetEnumMember(_json_property_formatType, ref _formatType);
      jObject.TrySetSimpleMember(_json_property_separator, ref _separator);
      jObject.TrySetSimpleMember(_json_property_reverseOrder, ref _reverseOrder);
      jObject.TrySetSimpleMember(_json_property_decimalPlacesThreshold, ref _decimalPlacesThreshold);
      jObject.TrySetSimpleMember(_json_property_decimalPlaces, ref _decimalPlaces);
      jObject.TrySetSimpleMember(_json_property_showThousandSeparator, ref _showThousandSeparator);
      jObject.TrySetExternalObjectMember(_json_property_pageUnits, ref _pageUnits);
      jObject.TrySetSimpleMember(_json_property_pageUnitValue, ref _pageUnitValue);
      jObject.TrySetSimpleMember(_json_property_equalsSign, ref _equalsSign);
      jObject.TrySetExternalObjectMember(_json_property_mapUnits, ref _mapUnits);
      jObject.TrySetSimpleMember(_json_property_capitalizeUnits, ref _capitalizeUnits);
      jObject.TrySetSimpleMember(_json_property_abbreviateUnits, ref _abbreviateUnits);
    }

    /// <summary>
    /// Static entry point that builds a new instance from a JSON string through JsonUtils; ToJson
    /// below is its counterpart.
    /// </summary>
    public static CIMScaleFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMScaleFormat>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns the copy already typed as CIMScaleFormat through the generic Clone&lt;T&gt; helper,
    /// so callers need no cast.
    /// </summary>
    public CIMScaleFormat Clone()
    {
      return this.Clone<CIMScaleFormat>();
    }
    #endregion // Json

    #region Binary

    /// <summary>
    /// Reads by position only: base data, then the twelve values in the exact order Serialize
    /// writes them. BinaryWriter stores an Int32 in 4 bytes and a double in 8. So after the
    /// separator string and reverseOrder, decimalPlacesThreshold takes the next 8 bytes and
    /// decimalPlaces the 4 after that. Reading any field out of turn shifts every later one.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The enum is rebuilt by casting the Int32 that Serialize produced with Convert.ToInt32.
      _formatType = (ScaleFormatType)reader.ReadInt32();
      // Strings are read with the character-count size type, matching the WriteString calls in
      // Serialize; equalsSign uses the same form.
      _separator = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _reverseOrder = BinaryUtil.ReadVariantBool(reader, true);
      _decimalPlacesThreshold = reader.ReadDouble();
      _decimalPlaces = reader.ReadInt32();
      _showThousandSeparator = BinaryUtil.ReadVariantBool(reader, true);
      // BinaryUtil fills the unit through a ref argument rather than returning it; mapUnits
      // follows the same pattern.
      BinaryUtil.ReadUnit(ref _pageUnits, reader);
      _pageUnitValue = reader.ReadDouble();
      _equalsSign = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadUnit(ref _mapUnits, reader);
      _capitalizeUnits = BinaryUtil.ReadVariantBool(reader, true);
      _abbreviateUnits = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// When writeCLSID is true, this class's CLSID comes first. The base is then called with false
    /// for writeCLSID, whatever this call received. The field order below is the layout Deserialize
    /// relies on.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);

      // Convert.ToInt32 gives the enum's underlying integer, which Deserialize reads back with
      // ReadInt32 and casts.
      writer.Write(Convert.ToInt32(_formatType));
      BinaryUtil.WriteString(_separator, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_reverseOrder, writer);
      writer.Write(_decimalPlacesThreshold);
      writer.Write(_decimalPlaces);
      BinaryUtil.WriteVariantBool(_showThousandSeparator, writer);
      BinaryUtil.WriteUnit(_pageUnits, writer);
      writer.Write(_pageUnitValue);
      BinaryUtil.WriteString(_equalsSign, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteUnit(_mapUnits, writer);
      BinaryUtil.WriteVariantBool(_capitalizeUnits, writer);
      BinaryUtil.WriteVariantBool(_abbreviateUnits, writer);
    }

    #endregion // Binary
  }
}
