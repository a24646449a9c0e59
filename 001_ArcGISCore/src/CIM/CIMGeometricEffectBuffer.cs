using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A geometric effect to expand or contract a line or polygon
  /// </summary>
  /// <remarks>
  /// The expansion is defined by a size in pixels, and the scale factors in the transformation are calculated by adding the size to the line or
  /// polygon extent and dividing by the unexpanded extent. This geometric effect is used the classified state and district boundaries in US election results (CIM tutorials).
  /// </remarks>
  public class CIMGeometricEffectBuffer : CIMGeometricEffect
  {
    /// <summary>
    /// Size of the effect
    /// </summary>
    public double Size
    {
      get { return _size; }
      set
      {
        _size = value;
        RaisePropertyChanged(_xml_element_Size);
      }
    }

    #region Xml Serialization constants

    private const string _xml_element_Size = "Size";  // double
    #endregion

    #region JSON Serialization properties

    private const string _json_property_size = "size";  // double
    #endregion

    private double _size = 1d;

    #region Xml Serialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Size) { _size = reader.ReadBasicElement<double>(); return true; }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Size, _size, false);
    }
    #endregion

#region JSON Serialization
#if NUJSON || NEWTONSOFTJSON 

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_size, _size, 1d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<double>(_json_property_size, ref _size);
    }

    /// <summary>
    /// Deserialize the JSON into a <see cref="CIMGeometricEffectBuffer"/>.
    /// </summary> 
    /// <param name="json">JSON string representation of a CIM object.</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> that specify optional deserialization settings.</param> 
    /// <returns>The deserialized <see cref="CIMGeometricEffectBuffer"/> object.</returns>
    public static CIMGeometricEffectBuffer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMGeometricEffectBuffer>(settings);
    }

    /// <summary>
    /// Serialize this <see cref="CIMGeometricEffectBuffer"/> into JSON.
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
    /// <returns>The cloned <see cref="CIMGeometricEffectBuffer"/>.</returns>
    public CIMGeometricEffectBuffer Clone()
    {
      return ProJsonUtils.Clone(this);
    }

#endif
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _size = reader.ReadDouble();
    }

    internal static Guid CLSID { get; } = new Guid(0xe3a223b3, 0x2b51, 0x400d, 0xa6, 0x92, 0xd9, 0xf6, 0xb8, 0xf7, 0x50, 0xab); // {E3A223B3-2B51-400D-A692-D9F6B8F750AB}

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(_size);
    }
    #endregion

  }
}
