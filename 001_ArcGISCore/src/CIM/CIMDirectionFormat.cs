using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>Represents a decimal number as a direction. It includes properties to control the display of the direction in Clockwise or Counterclockwise, Positive or Negative, calculated in Azimuth, Bearing, or Angle, and with Units in Degree, Degree Minutes, or Degree Minutes Seconds.</summary>
  /// <remarks>
  /// - The CIMNumberFormat object is used primarily when you want to format a number for presentation purposes. For example, in a table, a
  /// number that is 2000000 could be formated using a CIMNumericFormat object so that it is presented as 2 million. The formating object
  /// CIMNumericFormat provides formatting capabilities to specify a suffix, or to specify a factor to scale the number must be multipled by,
  /// and to specify the number of decimal places, and the alignment. The CIMNumberformat does not affect the underlying value of the
  /// number.
  /// </remarks>
  public class CIMDirectionFormat : CIMNumberFormat
  {
    #region Fields

    #region XML Property Names: To be obsoleted in favor of Property names

    private const string _xml_element_DecimalPlaces = "DecimalPlaces";
    private const string _xml_element_Format = "Format";
    private const string _xml_element_DirectionType = "DirectionType";
    private const string _xml_element_Units = "Units";
    private const string _xml_element_UseNegativeAngles = "UseNegativeAngles";

    #endregion

    #region JSON Property Names

    private const string _json_property_decimalPlaces = "decimalPlaces";
    private const string _json_property_format = "format";
    private const string _json_property_directionType = "directionType";
    private const string _json_property_units = "units";
    private const string _json_property_useNegativeAngles = "useNegativeAngles";

    #endregion

    /// <summary>
    /// Defaults to 3, the same value the JSON writer treats as the default, so an omitted
    /// "decimalPlaces" property reads back as 3.
    /// </summary>
    private int _decimalPlaces = 3;
    private DirectionFormatOption _format;
    private DirectionType _directionType;
    private DirectionUnits _units;
    private bool _useNegativeAngles;

    #endregion

    #region Properties

    /// <summary>The decimal precision.</summary>
    public int DecimalPlaces
    {
      get { return _decimalPlaces; }
      set
      {
        _decimalPlaces = value;
        // The change notification carries the XML element name, which matches the public property
        // name here.
        RaisePropertyChanged(_xml_element_DecimalPlaces);
      }
    }

    /// <summary>The way that the real number is formatted for the Direction presentation class.</summary>
    public DirectionFormatOption Format
    {
      get => _format;
      set
      {
        _format = value;
        RaisePropertyChanged(_xml_element_Format);
      }
    }

    /// <summary>Declares whether the direction is to be calculated in Azimuth, Bearing, or in Angle.</summary>
    public DirectionType DirectionType
    {
      get => _directionType;
      set
      {
        _directionType = value;
        RaisePropertyChanged(_xml_element_DirectionType);
      }
    }

    /// <summary>Is the direction in Degrees, Degree Minutes, or Degree Minutes Seconds.</summary>
    public DirectionUnits Units
    {
      get => _units;
      set
      {
        _units = value;
        RaisePropertyChanged(_xml_element_Units);
      }
    }

    /// <summary>Declares whether the direction is to be calculated using negative angles.</summary>
    public bool UseNegativeAngles
    {
      get => _useNegativeAngles;
      set
      {
        _useNegativeAngles = value;
        RaisePropertyChanged(_xml_element_UseNegativeAngles);
      }
    }
    #endregion

    /// <summary>Initializes a new instance of the CIMDirectionFormat class.</summary>
    public CIMDirectionFormat() { }

    #region Xml

    /// <summary>Reads the XML element.</summary>
    /// <param name="reader">The XmlReader object passed by the project item provider.</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, and a field is set only when the
      // base did not consume it.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_DecimalPlaces)
      {
        _decimalPlaces = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_Format)
      {
        _format = reader.ReadBasicElement<DirectionFormatOption>();
        return true;
      }

      if (reader.Name == _xml_element_DirectionType)
      {
        _directionType = reader.ReadBasicElement<DirectionType>();
        return true;
      }

      if (reader.Name == _xml_element_Units)
      {
        _units = reader.ReadBasicElement<DirectionUnits>();
        return true;
      }

      if (reader.Name == _xml_element_UseNegativeAngles)
      {
        _useNegativeAngles = reader.ReadBasicElement<bool>();
        return true;
      }
      // Returning false leaves an unrecognised element to the caller rather than failing the read.
      return false;
    }


    /// <summary>Writes the XML elements.</summary>
    /// <param name="writer">The XmlWriter object passed by the project item provider.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_DecimalPlaces, _decimalPlaces, false);
      writer.WriteElement(_xml_element_Format, _format, false);
      writer.WriteElement(_xml_element_DirectionType, _directionType, false);
      writer.WriteElement(_xml_element_Units, _units, false);
      writer.WriteElement(_xml_element_UseNegativeAngles, _useNegativeAngles, false);

    }
    #endregion

    #region Json

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The value is passed with its default of 3 so the settings can decide whether a default
      // value is written at all.
      jObject.AddValueProperty(_json_property_decimalPlaces, _decimalPlaces, 3, settings);
      // The enum properties are always written as their names, with no default check, so they
      // appear in every JSON output.
      jObject[_json_property_format] = _format.ToString();
      jObject[_json_property_directionType] = _directionType.ToString();
      jObject[_json_property_units] = _units.ToString();
      jObject.AddValueProperty(_json_property_useNegativeAngles, _useNegativeAngles, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each TrySet call leaves the field untouched when the property is absent, so missing
      // members keep the constructor defaults.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_decimalPlaces, ref _decimalPlaces);
      JsonUtils.TrySetEnumMember(jObject, _json_property_format, ref _format);
      JsonUtils.TrySetEnumMember(jObject, _json_property_directionType, ref _directionType);
      JsonUtils.TrySetEnumMember(jObject, _json_property_units, ref _units);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_useNegativeAngles, ref _useNegativeAngles);
    }

    /// <summary>Deserializes a CIMDirectionFormat object from a Json serialization of the object.</summary>
    /// <param name="json">The Json serialization of the CIMDirectionFormat object</param>
    /// <param name="settings">Serialization settings for deserialization of embedded objects,
    /// tracking references and input source tracking.</param>
    /// <returns>The CIMDirectionFormat object</returns>
    public static CIMDirectionFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMDirectionFormat>(json, settings);
    }

    /// <summary>Serializes a CIMDirectionFormat object into a Json serialization.</summary>
    /// <returns>The Json serialization of the object</returns>
    /// <param name="settings">Serialization settings for embedded objects and tracking references.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Clone returns a deep clone of a CIMDirectionFormat object</summary>
    public CIMDirectionFormat Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // The binary layout is positional: the base fields come first, then these five in exactly
      // the order Serialize writes them.
      base.Deserialize(reader);
      // Fields
      _decimalPlaces = reader.ReadInt32();
      // Enums travel as raw Int32 values, so renumbering any of these enums changes how stored
      // data is read.
      _format = (DirectionFormatOption)reader.ReadInt32();
      _directionType = (DirectionType)reader.ReadInt32();
      _units = (DirectionUnits)reader.ReadInt32();
      _useNegativeAngles = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written only for the outermost call; the base is asked not to write its
      // own, so the stream holds one id.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(_decimalPlaces);
      writer.Write(Convert.ToInt32(_format));
      writer.Write(Convert.ToInt32(_directionType));
      writer.Write(Convert.ToInt32(_units));
      BinaryUtil.WriteVariantBool(_useNegativeAngles, writer);
    }

    #endregion

    #region General Members

    /// <summary>
    /// The binary form identifies this type by this id, so it must stay fixed once data has been
    /// written.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1890038542, 28979, 19892, 144, 41, 92, 234, 51, 140, 56, 151);

    #endregion

  }
}
