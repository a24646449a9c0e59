/*
 * Keeps an offset effect's settings and moves them between the object and XML, JSON and binary
 * forms. The settings are a method enum that starts as Square, a double distance that starts at 1
 * and an option enum left at its zero value. Every read and write path calls CIMGeometricEffect
 * first and then handles method, offset and option in that order. Enums travel as name strings in
 * JSON and as 32-bit integers in binary.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM {
    public class CIMGeometricEffectOffset : CIMGeometricEffect {

    /// <summary>
    /// Serialize writes this type tag ahead of the binary fields when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID {get { return new System.Guid(2650857848, 62196, 19828, 173, 7, 247, 1, 236, 42, 211, 157); }}


    private const string _xml_element_Method = "Method";
    private const string _xml_element_Offset = "Offset";
    private const string _xml_element_Option = "Option";

    private const string _json_property_method = "method";
    private const string _json_property_offset = "offset";
    private const string _json_property_option = "option";

    #region Public Properties

    public GeometricEffectOffsetMethod Method {
      get { return _method; }
      // The notification name is the XML element constant, which equals the property name.
      set { _method = value; RaisePropertyChanged(_xml_element_Method); }
    }
    /// <summary>
    /// The method starts as Square, while _option starts at its enum's zero value.
    /// </summary>
    private GeometricEffectOffsetMethod _method = GeometricEffectOffsetMethod.Square;

    public double Offset {
      get { return _offset; }
      set { _offset = value; RaisePropertyChanged(_xml_element_Offset); }
    }
    private double _offset = 1d;

    public GeometricEffectOffsetOption Option {
      get { return _option; }
      set { _option = value; RaisePropertyChanged(_xml_element_Option); }
    }
    private GeometricEffectOffsetOption _option;

    #endregion

    #region XML I/O Overrides

    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      // Base elements are matched first, so a name the base also handles would never reach the
      // checks below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Method) {
        _method = reader.ReadBasicElement<GeometricEffectOffsetMethod>();
        return true;
      }
      if (reader.Name == _xml_element_Offset) {
        _offset = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Option) {
        _option = reader.ReadBasicElement<GeometricEffectOffsetOption>();
        return true;
      }


      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);


      writer.WriteElement<GeometricEffectOffsetMethod>(_xml_element_Method, _method, false);
      writer.WriteElement<double>(_xml_element_Offset, _offset, false);
      writer.WriteElement<GeometricEffectOffsetOption>(_xml_element_Option, _option, false);

    }

    #endregion

    #region JSON I/O Overrides

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      // Both enums are written every time as their names. The offset goes through AddValueProperty
      // with 1, its starting value, as the default.
      jObject[_json_property_method] = _method.ToString();
      jObject.AddValueProperty(_json_property_offset, _offset, 1d, settings);
      jObject[_json_property_option] = _option.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      // The fields are filled by ref, which bypasses the setters, so loading raises no
      // property-changed events here.
      jObject.TrySetEnumMember<GeometricEffectOffsetMethod>(_json_property_method, ref _method);
      jObject.TrySetSimpleMember<double>(_json_property_offset, ref _offset);
      jObject.TrySetEnumMember<GeometricEffectOffsetOption>(_json_property_option, ref _option);
    }

    public static CIMGeometricEffectOffset FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMGeometricEffectOffset>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    public CIMGeometricEffectOffset Clone() {
      return ProJsonUtils.Clone<CIMGeometricEffectOffset>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);

      // After the base data the layout is int32 method, double offset, int32 option: 4 + 8 + 4 =
      // 16 bytes, read in exactly the order Serialize writes them.
      _method = (GeometricEffectOffsetMethod)reader.ReadInt32();
      _offset = reader.ReadDouble();
      _option = (GeometricEffectOffsetOption)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Convert.ToInt32 turns each enum into an int, and the reader's ReadInt32 plus a cast turns
      // it back.
      writer.Write(System.Convert.ToInt32(_method));
      writer.Write(_offset);
      writer.Write(System.Convert.ToInt32(_option));
    }
  }
}
