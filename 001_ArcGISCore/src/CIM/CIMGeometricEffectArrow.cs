using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Geometric effect for adding an arrow along a line or at the end points of a line or polygon
  /// </summary>
  public class CIMGeometricEffectArrow : CIMGeometricEffect
  {
    /// <summary>
    /// Defines whether the arrow is placed on the line or does it have a start and / or tail
    /// </summary>
    public GeometricEffectArrowType ArrowType
    {
      get { return _arrowType; }
      set
      {
        _arrowType = value;
        RaisePropertyChanged(_xml_element_ArrowType);
      }
    }

    /// <summary>
    /// Width of the arrow to draw
    /// </summary>
    public double Width
    {
      get { return _width; }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    #region Xml Serialization constants

    private const string _xml_element_ArrowType = "ArrowType";  // CIMGeometricEffectArrowType
    private const string _xml_element_Width = "Width";  // double
    #endregion

    #region JSON Serialization properties

    private const string _json_property_arrowType = "arrowType";  // CIMGeometricEffectArrowType
    private const string _json_property_width = "width";  // double
    #endregion

    private GeometricEffectArrowType _arrowType = default(GeometricEffectArrowType);
    private double _width = 5d;

    #region Xml Serialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ArrowType) { _arrowType = reader.ReadBasicElement<GeometricEffectArrowType>(); return true; }
      if (reader.Name == _xml_element_Width) { _width = reader.ReadBasicElement<double>(); return true; }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ArrowType, _arrowType, false);
      writer.WriteElement(_xml_element_Width, _width, false);
    }
    #endregion

#region JSON Serialization
#if NUJSON || NEWTONSOFTJSON 

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject[_json_property_arrowType] = _arrowType.ToString();
      jObject.AddValueProperty(_json_property_width, _width, 5d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetEnumMember<GeometricEffectArrowType>(_json_property_arrowType, ref _arrowType);
      jObject.TrySetSimpleMember<double>(_json_property_width, ref _width);
    }

    /// <summary>
    /// Deserialize the JSON into a <see cref="CIMGeometricEffectArrow"/>.
    /// </summary> 
    /// <param name="json">JSON string representation of a CIM object.</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> that specify optional deserialization settings.</param> 
    /// <returns>The deserialized <see cref="CIMGeometricEffectArrow"/> object.</returns>
    public static CIMGeometricEffectArrow FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMGeometricEffectArrow>(settings);
    }

    /// <summary>
    /// Serialize this <see cref="CIMGeometricEffectArrow"/> into JSON.
    /// </summary>
    /// <param name="settings"><see cref="JsonSerializationSettings"/> that specify optional serialization settings.</param> 
    /// <returns>The JSON representation of this CIM object.</returns> 
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this object.
    /// </summary>
    /// <returns>The cloned <see cref="CIMGeometricEffectArrow"/>.</returns>
    public CIMGeometricEffectArrow Clone()
    {
      return ProJsonUtils.Clone(this);
    }

#endif
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _arrowType = (GeometricEffectArrowType)reader.ReadInt32();
      _width = reader.ReadDouble();
    }

    internal static Guid CLSID { get; } = new Guid(0x118fa361, 0xf72d, 0x48d2, 0x9d, 0xe0, 0x71, 0x61, 0x1f, 0x72, 0xe1, 0xea); // {118FA361-F72D-48D2-9DE0-71611F72E1EA}

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(Convert.ToInt32(_arrowType));
      writer.Write(_width);
    }
    #endregion

  }
}
