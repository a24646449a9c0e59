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
  /// <summary>Represents a decimal number as an angle. It includes properties to control the display of the angle to show Latitude or Longitude, to include a Directional suffix, and to include minute or second values.</summary>
  /// <remarks>
  /// - The CIMNumberFormat object is used primarily when you want to format a number for presentation purposes. For example, in a table, a
  /// number that is 2000000 could be formated using a CIMNumericFormat object so that it is presented as 2 million. The formating object
  /// CIMNumericFormat provides formatting capabilities to specify a suffix, or to specify a factor to scale the number must be multipled by,
  /// and to specify the number of decimal places, and the alignment. The CIMNumberformat does not affect the underlying value of the
  /// number.
  /// </remarks>
  public class CIMLatLonFormat : CIMNumericFormatBase
  {
    #region Fields

    #region XML Property Names: To be obsoleted in favor of Property names

    private const string _xml_element_ShowDirections = "ShowDirections";
    private const string _xml_element_IsLatitude = "IsLatitude";
    private const string _xml_element_ShowZeroMinutes = "ShowZeroMinutes";
    private const string _xml_element_ShowZeroSeconds = "ShowZeroSeconds";

    #endregion

    #region JSON Property Names

    private const string _json_property_showDirections = "showDirections";
    private const string _json_property_isLatitude = "isLatitude";
    private const string _json_property_showZeroMinutes = "showZeroMinutes";
    private const string _json_property_showZeroSeconds = "showZeroSeconds";

    #endregion

    /// <summary>
    /// ShowDirections is the only flag here that defaults to true, and the JSON writer uses true as
    /// its default to match.
    /// </summary>
    private bool _showDirections = true;
    private bool _isLatitude;
    private bool _showZeroMinutes;
    private bool _showZeroSeconds;

    #endregion

    #region Properties

    /// <summary>Declares whether the Directional Suffix should be presented.</summary>
    public bool ShowDirections
    {
      get { return _showDirections; }
      set
      {
        _showDirections = value;
        RaisePropertyChanged(_xml_element_ShowDirections);
      }
    }

    /// <summary>Declares whether to present the value as Latitude or Longitude.</summary>
    public bool IsLatitude
    {
      get { return _isLatitude; }
      set
      {
        _isLatitude = value;
        RaisePropertyChanged(_xml_element_IsLatitude);
      }
    }

    /// <summary>Declares whether the minutes that are zero should be shown or not should be presented.</summary>
    public bool ShowZeroMinutes
    {
      get { return _showZeroMinutes; }
      set
      {
        _showZeroMinutes = value;
        RaisePropertyChanged(_xml_element_ShowZeroMinutes);
      }
    }

    /// <summary>Declares whether the Seconds that are zero should be shown or not should be presented.</summary>
    public bool ShowZeroSeconds
    {
      get { return _showZeroSeconds; }
      set
      {
        _showZeroSeconds = value;
        RaisePropertyChanged(_xml_element_ShowZeroSeconds);
      }
    }
    #endregion

    /// <summary>Initializes a new instance of the CIMLatLonFormat class.</summary>
    public CIMLatLonFormat() { }

    #region Xml

    /// <summary>Reads the XML element.</summary>
    /// <param name="reader">The XmlReader object passed by the project item provider.</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base reader handles the shared numeric settings before these four flags are checked.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_ShowDirections)
      {
        _showDirections = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_IsLatitude)
      {
        _isLatitude = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowZeroMinutes)
      {
        _showZeroMinutes = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowZeroSeconds)
      {
        _showZeroSeconds = reader.ReadBasicElement<bool>();
        return true;
      }
      // An element with no matching name is reported as unhandled by returning false.
      return false;
    }


    /// <summary>Writes the XML elements.</summary>
    /// <param name="writer">The XmlWriter object passed by the project item provider.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ShowDirections, _showDirections, false);
      writer.WriteElement(_xml_element_IsLatitude, _isLatitude, false);
      writer.WriteElement(_xml_element_ShowZeroMinutes, _showZeroMinutes, false);
      writer.WriteElement(_xml_element_ShowZeroSeconds, _showZeroSeconds, false);

    }
    #endregion

    #region Json

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Each flag is written with its own default: true for showDirections, false for the rest, so
      // an omitted member reloads to the same value.
      jObject.AddValueProperty(_json_property_showDirections, _showDirections, true, settings);
      jObject.AddValueProperty(_json_property_isLatitude, _isLatitude, false, settings);
      jObject.AddValueProperty(_json_property_showZeroMinutes, _showZeroMinutes, false, settings);
      jObject.AddValueProperty(_json_property_showZeroSeconds, _showZeroSeconds, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Missing JSON members leave the flag unchanged, which keeps the field initialisers in
      // effect.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showDirections, ref _showDirections);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isLatitude, ref _isLatitude);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showZeroMinutes, ref _showZeroMinutes);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showZeroSeconds, ref _showZeroSeconds);
    }

    /// <summary>Deserializes a CIMLatLonFormat object from a Json serialization of the object.</summary>
    /// <param name="json">The Json serialization of the CIMLatLonFormat object</param>
    /// <param name="settings">Serialization settings for deserialization of embedded objects,
    /// tracking references and input source tracking.</param>
    /// <returns>The CIMLatLonFormat object</returns>
    public static CIMLatLonFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLatLonFormat>(json, settings);
    }

    /// <summary>Serializes a CIMLatLonFormat object into a Json serialization.</summary>
    /// <returns>The Json serialization of the object</returns>
    /// <param name="settings">Serialization settings for embedded objects and tracking references.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Clone returns a deep clone of a CIMLatLonFormat object</summary>
    public CIMLatLonFormat Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // The four flags are stored in a fixed order after the base fields; reading must follow the
      // order Serialize uses.
      base.Deserialize(reader);
      // Fields
      _showDirections = BinaryUtil.ReadVariantBool(reader, true);
      _isLatitude = BinaryUtil.ReadVariantBool(reader, true);
      _showZeroMinutes = BinaryUtil.ReadVariantBool(reader, true);
      _showZeroSeconds = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written once, at the top level, and the base call passes false to avoid a
      // second id.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_showDirections, writer);
      BinaryUtil.WriteVariantBool(_isLatitude, writer);
      BinaryUtil.WriteVariantBool(_showZeroMinutes, writer);
      BinaryUtil.WriteVariantBool(_showZeroSeconds, writer);
    }
    #endregion

    #region General Members

    /// <summary>
    /// This id marks CIMLatLonFormat in the binary stream and must not change.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(945424228u, 64802, 19091, 128, 100, 141, 231, 65, 84, 165, 28);

    #endregion

  }
}
