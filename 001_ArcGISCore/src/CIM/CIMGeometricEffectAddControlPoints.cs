using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A geometric effect to add control points to a line or polygon
  /// </summary>
  /// <remarks>
  /// Control points are vertices with attributes attached. 
  /// They are created at the first point and last point of disjoint paths of a line or polygon geometry. 
  /// Those disjoint paths are separated by distances on the input geometry that exceed the specified angle tolerance.
  /// </remarks>
  public class CIMGeometricEffectAddControlPoints : CIMGeometricEffect
  {
    /// <summary>
    /// Minimum angle of rotation between two adjacent segments required to split a polyline into two
    /// </summary>
    public double AngleTolerance
    {
      get { return _angleTolerance; }
      set
      {
        _angleTolerance = value;
        RaisePropertyChanged(_xml_element_AngleTolerance);
      }
    }

    #region Xml Serialization constants

    private const string _xml_element_AngleTolerance = "AngleTolerance";  // double
    #endregion

    #region JSON Serialization properties

    private const string _json_property_angleTolerance = "angleTolerance";  // double
    #endregion

    private double _angleTolerance = 120d;

    #region Xml Serialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_AngleTolerance) { _angleTolerance = reader.ReadBasicElement<double>(); return true; }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_AngleTolerance, _angleTolerance, false);
    }
    #endregion

#region JSON Serialization
#if NUJSON || NEWTONSOFTJSON 

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_angleTolerance, _angleTolerance, 120d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<double>(_json_property_angleTolerance, ref _angleTolerance);
    }

    /// <summary>
    /// Deserialize the JSON into a <see cref="CIMGeometricEffectAddControlPoints"/>.
    /// </summary> 
    /// <param name="json">JSON string representation of a CIM object.</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> that specify optional deserialization settings.</param> 
    /// <returns>The deserialized <see cref="CIMGeometricEffectAddControlPoints"/> object.</returns>
    public static CIMGeometricEffectAddControlPoints FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMGeometricEffectAddControlPoints>(settings);
    }

    /// <summary>
    /// Serialize this <see cref="CIMGeometricEffectAddControlPoints"/> into JSON.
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
    /// <returns>The cloned <see cref="CIMGeometricEffectAddControlPoints"/>.</returns>
    public CIMGeometricEffectAddControlPoints Clone()
    {
      return ProJsonUtils.Clone(this);
    }

#endif
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _angleTolerance = reader.ReadDouble();
    }

    internal static Guid CLSID { get; } = new Guid(0x97b9fcc5, 0x4a79, 0x487d, 0x8b, 0x19, 0xc3, 0xf3, 0x6c, 0xe3, 0x49, 0x39); // {97B9FCC5-4A79-487D-8B19-C3F36CE34939}

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(_angleTolerance);
    }
    #endregion

  }
}
