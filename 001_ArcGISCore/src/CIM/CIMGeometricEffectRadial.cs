/*
 * Stores a radial effect's angle and length, which start at 0 and 5. It moves them between the
 * object and XML elements, a JSON object and a binary stream. Each path calls the
 * CIMGeometricEffect base first and then handles angle before length, so base data leads in every
 * form.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM {
    public class CIMGeometricEffectRadial : CIMGeometricEffect {

    /// <summary>
    /// The type tag precedes the binary fields only when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID {get { return new System.Guid(2813454016, 24872, 20319, 185, 192, 37, 75, 190, 17, 107, 206); }}


    private const string _xml_element_Angle = "Angle";
    private const string _xml_element_Length = "Length";

    private const string _json_property_angle = "angle";
    private const string _json_property_length = "length";

    #region Public Properties

    public double Angle {
      get { return _angle; }
      // Setters notify under the XML element name. The readers assign the fields and skip
      // notification.
      set { _angle = value; RaisePropertyChanged(_xml_element_Angle); }
    }
    /// <summary>
    /// With no initializer, the angle starts at 0, the same default passed for angle in the JSON
    /// Serialize call.
    /// </summary>
    private double _angle;

    public double Length {
      get { return _length; }
      set { _length = value; RaisePropertyChanged(_xml_element_Length); }
    }
    private double _length = 5d;

    #endregion

    #region XML I/O Overrides

    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      // The base class is asked first, and only elements it declines are checked here.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Angle) {
        _angle = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Length) {
        _length = reader.ReadBasicElement<double>();
        return true;
      }


      // False leaves an unrecognized element to the caller.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);


      writer.WriteElement<double>(_xml_element_Angle, _angle, false);
      writer.WriteElement<double>(_xml_element_Length, _length, false);

    }

    #endregion

    #region JSON I/O Overrides

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      // The defaults 0 and 5 mirror the fields' starting values.
      jObject.AddValueProperty(_json_property_angle, _angle, 0d, settings);
      jObject.AddValueProperty(_json_property_length, _length, 5d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<double>(_json_property_angle, ref _angle);
      jObject.TrySetSimpleMember<double>(_json_property_length, ref _length);
    }

    public static CIMGeometricEffectRadial FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMGeometricEffectRadial>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    public CIMGeometricEffectRadial Clone() {
      return ProJsonUtils.Clone<CIMGeometricEffectRadial>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);

      // Two doubles, angle then length, make up 16 bytes after the base data, and the order must
      // match Serialize.
      _angle = reader.ReadDouble();
      _length = reader.ReadDouble();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false keeps the base from writing its own tag before its data.
      base.Serialize(writer, false);

      writer.Write(_angle);
      writer.Write(_length);
    }
  }
}
