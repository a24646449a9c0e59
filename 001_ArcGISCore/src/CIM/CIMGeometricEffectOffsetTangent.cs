/*
 * Keeps a tangent-offset effect's method enum and offset distance, and transfers them between the
 * object and XML, JSON and binary forms. The method starts at its zero value and the offset starts
 * at 5. Every path hands off to CIMGeometricEffect first and then handles method before offset. In
 * JSON the method is written as its name string, and in binary as a 32-bit integer.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM {
    public class CIMGeometricEffectOffsetTangent : CIMGeometricEffect {

    /// <summary>
    /// Serialize writes this type tag ahead of the fields when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID {get { return new System.Guid(2735535041, 57364, 18910, 164, 41, 202, 208, 0, 69, 83, 108); }}


    private const string _xml_element_Method = "Method";
    private const string _xml_element_Offset = "Offset";

    private const string _json_property_method = "method";
    private const string _json_property_offset = "offset";

    #region Public Properties

    public GeometricEffectOffsetTangentMethod Method {
      get { return _method; }
      // The notification is named by the XML element constant.
      set { _method = value; RaisePropertyChanged(_xml_element_Method); }
    }
    /// <summary>
    /// With no initializer, a new instance holds the enum's zero value, and Serialize still writes
    /// that value's name.
    /// </summary>
    private GeometricEffectOffsetTangentMethod _method;

    public double Offset {
      get { return _offset; }
      set { _offset = value; RaisePropertyChanged(_xml_element_Offset); }
    }
    private double _offset = 5d;

    #endregion

    #region XML I/O Overrides

    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      // Elements the base accepts never reach the name checks below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Method) {
        _method = reader.ReadBasicElement<GeometricEffectOffsetTangentMethod>();
        return true;
      }
      if (reader.Name == _xml_element_Offset) {
        _offset = reader.ReadBasicElement<double>();
        return true;
      }


      // False reports an element unknown to this class and its base.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);


      writer.WriteElement<GeometricEffectOffsetTangentMethod>(_xml_element_Method, _method, false);
      writer.WriteElement<double>(_xml_element_Offset, _offset, false);

    }

    #endregion

    #region JSON I/O Overrides

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      // The method is written every time as a name. The offset goes through AddValueProperty with
      // 5, its starting value, as the default.
      jObject[_json_property_method] = _method.ToString();
      jObject.AddValueProperty(_json_property_offset, _offset, 5d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      // The ref arguments update the fields without the setters, so no change events fire during
      // loading.
      jObject.TrySetEnumMember<GeometricEffectOffsetTangentMethod>(_json_property_method, ref _method);
      jObject.TrySetSimpleMember<double>(_json_property_offset, ref _offset);
    }

    public static CIMGeometricEffectOffsetTangent FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMGeometricEffectOffsetTangent>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    public CIMGeometricEffectOffsetTangent Clone() {
      return ProJsonUtils.Clone<CIMGeometricEffectOffsetTangent>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);

      // After the base data come an int32 method and a double offset, 12 bytes, in Serialize's
      // order.
      _method = (GeometricEffectOffsetTangentMethod)reader.ReadInt32();
      _offset = reader.ReadDouble();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Convert.ToInt32 pairs with the ReadInt32 and cast used when reading.
      writer.Write(System.Convert.ToInt32(_method));
      writer.Write(_offset);
    }
  }
}
