using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A geometric effect to add a circular sector at control points.
  /// </summary>
  /// <remarks>
  /// The primary use for this type is to make directional signs. In that case, the sectors point in a single direction, as specified in the symbol properties.
  /// </remarks>
  public class CIMGeometricEffectCircularSector : CIMGeometricEffect
  {
    /// <summary>
    /// Angle of the start ray for the circular sector.
    /// </summary>
    public double StartAngle
    {
      get { return _startAngle; }
      set
      {
        _startAngle = value;
        RaisePropertyChanged(_xml_element_StartAngle);
      }
    }


    /// <summary>
    /// Angle of the end ray for the circular sector.
    /// </summary>
    public double EndAngle
    {
      get { return _endAngle; }
      set
      {
        _endAngle = value;
        RaisePropertyChanged(_xml_element_EndAngle);
      }
    }

    /// <summary>
    /// Radius of the circular sector.
    /// </summary>
    public double Radius
    {
      get { return _radius; }
      set
      {
        _radius = value;
        RaisePropertyChanged(_xml_element_Radius);
      }
    }

    #region Xml Serialization constants

    private const string _xml_element_StartAngle = "StartAngle";  // double
    private const string _xml_element_EndAngle = "EndAngle";  // double
    private const string _xml_element_Radius = "Radius";  // double
    #endregion

    #region JSON Serialization properties

    private const string _json_property_startAngle = "startAngle";  // double
    private const string _json_property_endAngle = "endAngle";  // double
    private const string _json_property_radius = "radius";  // double
    #endregion

    private double _startAngle = default(double);
    private double _endAngle = 45d;
    private double _radius = 25d;

    #region Xml Serialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_StartAngle) { _startAngle = reader.ReadBasicElement<double>(); return true; }
      if (reader.Name == _xml_element_EndAngle) { _endAngle = reader.ReadBasicElement<double>(); return true; }
      if (reader.Name == _xml_element_Radius) { _radius = reader.ReadBasicElement<double>(); return true; }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_StartAngle, _startAngle, false);
      writer.WriteElement(_xml_element_EndAngle, _endAngle, false);
      writer.WriteElement(_xml_element_Radius, _radius, false);
    }
    #endregion

#region JSON Serialization
#if NUJSON || NEWTONSOFTJSON 

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_startAngle, _startAngle, 0d, settings);
      jObject.AddValueProperty(_json_property_endAngle, _endAngle, 45d, settings);
      jObject.AddValueProperty(_json_property_radius, _radius, 25d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<double>(_json_property_startAngle, ref _startAngle);
      jObject.TrySetSimpleMember<double>(_json_property_endAngle, ref _endAngle);
      jObject.TrySetSimpleMember<double>(_json_property_radius, ref _radius);
    }

    /// <summary>
    /// Deserialize the JSON into a <see cref="CIMGeometricEffectCircularSector"/>.
    /// </summary> 
    /// <param name="json">JSON string representation of a CIM object.</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> that specify optional deserialization settings.</param> 
    /// <returns>The deserialized <see cref="CIMGeometricEffectCircularSector"/> object.</returns>
    public static CIMGeometricEffectCircularSector FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMGeometricEffectCircularSector>(settings);
    }

    /// <summary>
    /// Serialize this <see cref="CIMGeometricEffectCircularSector"/> into JSON.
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
    /// <returns>The cloned <see cref="CIMGeometricEffectCircularSector"/>.</returns>
    public CIMGeometricEffectCircularSector Clone()
    {
      return ProJsonUtils.Clone(this);
    }

#endif
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _startAngle = reader.ReadDouble();
      _endAngle = reader.ReadDouble();
      _radius = reader.ReadDouble();
    }

    internal static Guid CLSID { get; } = new Guid(0xee758217, 0xd188, 0x41d5, 0xbd, 0xcd, 0x93, 0x36, 0x57, 0x8e, 0x32, 0xc8); // {EE758217-D188-41D5-BDCD-9336578E32C8}

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(_startAngle);
      writer.Write(_endAngle);
      writer.Write(_radius);
    }
    #endregion

  }
}
