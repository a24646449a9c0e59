using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Width and height of a presentation aspect ratio. Serialized to XML, JSON and binary.
  /// </summary>
  public class CIMAspectRatio : CIMObject
  {
    #region Constructors
    public CIMAspectRatio() {}
    #endregion
    #region XmlProperty Name constants

    private const string _xml_element_Width = "Width";
    private const string _xml_element_Height = "Height";

    #endregion
    #region JSON Property Name constants

    private const string _json_property_width = "width";
    private const string _json_property_height = "height";

    #endregion
    #region Members
    /// <summary>
    /// Defaults of 16 by 9 match the JSON default values below, so an unchanged ratio is left out
    /// of JSON.
    /// </summary>
    private double _width = 16; // Magic value to avoid serialization
    private double _height = 9; // Magic value to avoid serialization

    #endregion
    #region Properties
    public double Width
    {
      get { return _width; }
      set
      {
        _width = value;
        // Change notifications use the XML element name as the property name.
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    public double Height
    {
      get { return _height; }
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }

    #endregion
    #region Read XML implementation
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Width)
      {
        // XML elements may come in any order. Unknown elements return false so the caller can
        // handle them.
        _width = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    #endregion
    #region Write XML implementation
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // XML always writes both values, even when they are the defaults.
      writer.WriteElement(_xml_element_Width, _width, false);
      writer.WriteElement(_xml_element_Height, _height, false);
    }

    #endregion
    #region CIM <=> JSON Implementation

    /// <summary>
    /// Serializes the current object to a JSON Object (JObject).
    /// </summary>
    /// <param name="jObject"> The JObject that will be serialized. </param>
    /// <param name="settings"> The <see cref="JsonSerializationSettings"/> that will be used to control serialization. </param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The third argument is the default. A width of 16 or a height of 9 is omitted from the JSON
      // output.
      jObject.AddValueProperty(_json_property_width, _width, 16D);
      jObject.AddValueProperty(_json_property_height, _height, 9D);
    }

    /// <summary>
    /// Deserializes the specified JSON Object (JObject) to the current object.
    /// </summary>
    /// <param name="jObject"> The JObject that will be deserialized. </param>
    /// <param name="settings"> The <see cref="JsonDeserializationSettings"/> that will be used to control deserialization. </param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A missing property leaves the current value, so an omitted width or height reads back as
      // 16 or 9.
      jObject.TrySetSimpleMember<double>(_json_property_width, ref _width);
      jObject.TrySetSimpleMember<double>(_json_property_height, ref _height);
    }

    /// <summary>
    /// Deserializes a JSON string into a new object.
    /// </summary>
    /// <param name="json">
    /// The JSON string.
    /// </param>
    /// <param name="settings">
    /// Can be null. When not null, these settings will be used to deserialize the object.
    /// </param>
    /// <returns>
    /// The object created from the <paramref name="json"/> is returned.
    /// </returns>
    public static CIMAspectRatio FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMAspectRatio>(settings);
    }

    /// <summary>
    /// Returns this object serialized as a JSON string.
    /// </summary>
    /// <param name="settings">
    /// Can be null. When not null, these settings will be used to serialize the object.
    /// </param>
    /// <returns>
    /// A JSON string is returned.
    /// </returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Makes a deep copy of the current object.
    /// <para/>This method serializes the current object to a JSON string and then creates a new object from that string.
    /// </summary>
    /// <returns>
    /// A copy of the object.
    /// </returns>
    public CIMAspectRatio Clone()
    {
      return JsonUtils.Clone<CIMAspectRatio>(this);
    }
    #endregion
    #region Binary Read
    /// <summary>
    /// Must read in the same order Serialize writes: base data, then width, then height, as 8-byte
    /// doubles each.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      this._width = reader.ReadDouble();
      this._height = reader.ReadDouble();
    }

    #endregion
    #region Binary Write
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when requested. The base is called with false so the id is never
      // written twice.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(_width);
      writer.Write(_height);
    }
    #endregion
    #region ICIMRequiresRootObject Implementation
    #endregion
    #region ICIMCLSID Implementation
    /// <summary>
    /// Identifies this type in the binary stream. Changing it breaks reading of data that has
    /// already been stored.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(unchecked((int)167746019), unchecked((short)15955), unchecked((short)18155), 128, 16, 230, 226, 161, 201, 20, 240);
    #endregion
  }
}
