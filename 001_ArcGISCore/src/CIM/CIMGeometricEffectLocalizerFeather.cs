/*
 * Holds a feather effect's settings and copies them between the object and three forms: XML
 * elements, a JSON object and a binary stream. The settings are a style enum plus length, width
 * and angle, which start at 50, 6 and 0. Each read and write path calls the CIMGeometricEffect
 * base first and then handles this class's four values. Base data therefore comes before them in
 * every form. The binary reader and writer must keep the same field order.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM {
    public class CIMGeometricEffectLocalizerFeather : CIMGeometricEffect {

    /// <summary>
    /// Serialize writes this value ahead of the binary fields when writeCLSID is true, tagging the
    /// record with this class. A new Guid is built on each access.
    /// </summary>
    internal static System.Guid CLSID {get { return new System.Guid(775771044, 28478, 20291, 169, 148, 244, 16, 125, 214, 64, 166); }}


    private const string _xml_element_Style = "Style";
    private const string _xml_element_Length = "Length";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Angle = "Angle";

    private const string _json_property_style = "style";
    private const string _json_property_length = "length";
    private const string _json_property_width = "width";
    private const string _json_property_angle = "angle";

    #region Public Properties

    public GeometricEffectLocalizerFeatherStyle Style {
      get { return _style; }
      // The change notification carries the XML element constant, which matches the property name.
      set { _style = value; RaisePropertyChanged(_xml_element_Style); }
    }
    private GeometricEffectLocalizerFeatherStyle _style;

    public double Length {
      get { return _length; }
      set { _length = value; RaisePropertyChanged(_xml_element_Length); }
    }
    /// <summary>
    /// The starting value 50 is repeated as the length default in the JSON Serialize call, so the
    /// two should change together.
    /// </summary>
    private double _length = 50d;

    public double Width {
      get { return _width; }
      set { _width = value; RaisePropertyChanged(_xml_element_Width); }
    }
    private double _width = 6d;

    public double Angle {
      get { return _angle; }
      set { _angle = value; RaisePropertyChanged(_xml_element_Angle); }
    }
    private double _angle;

    #endregion

    #region XML I/O Overrides

    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      // The base class sees each element first. Only elements it declines reach the name checks
      // below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Style) {
        _style = reader.ReadBasicElement<GeometricEffectLocalizerFeatherStyle>();
        return true;
      }
      if (reader.Name == _xml_element_Length) {
        _length = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Width) {
        _width = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Angle) {
        _angle = reader.ReadBasicElement<double>();
        return true;
      }


      // False tells the caller that neither this class nor its base recognized the element.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);


      writer.WriteElement<GeometricEffectLocalizerFeatherStyle>(_xml_element_Style, _style, false);
      writer.WriteElement<double>(_xml_element_Length, _length, false);
      writer.WriteElement<double>(_xml_element_Width, _width, false);
      writer.WriteElement<double>(_xml_element_Angle, _angle, false);

    }

    #endregion

    #region JSON I/O Overrides

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      // The style enum is written every time, as its name string. The numeric values go through
      // AddValueProperty with their starting values as defaults.
      jObject[_json_property_style] = _style.ToString();
      jObject.AddValueProperty(_json_property_length, _length, 50d, settings);
      jObject.AddValueProperty(_json_property_width, _width, 6d, settings);
      jObject.AddValueProperty(_json_property_angle, _angle, 0d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      // The fields are passed by ref, so the values are stored without running the setters and no
      // property-changed event is raised.
      jObject.TrySetEnumMember<GeometricEffectLocalizerFeatherStyle>(_json_property_style, ref _style);
      jObject.TrySetSimpleMember<double>(_json_property_length, ref _length);
      jObject.TrySetSimpleMember<double>(_json_property_width, ref _width);
      jObject.TrySetSimpleMember<double>(_json_property_angle, ref _angle);
    }

    public static CIMGeometricEffectLocalizerFeather FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMGeometricEffectLocalizerFeather>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    public CIMGeometricEffectLocalizerFeather Clone() {
      return ProJsonUtils.Clone<CIMGeometricEffectLocalizerFeather>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);

      // Reads must follow Serialize's order exactly. After the base data come a 4-byte int for the
      // style and three 8-byte doubles, 28 bytes in all.
      _style = (GeometricEffectLocalizerFeatherStyle)reader.ReadInt32();
      _length = reader.ReadDouble();
      _width = reader.ReadDouble();
      _angle = reader.ReadDouble();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false stops the base from writing its own tag, so the record holds only this
      // class's CLSID ahead of the base data.
      base.Serialize(writer, false);

      writer.Write(System.Convert.ToInt32(_style));
      writer.Write(_length);
      writer.Write(_width);
      writer.Write(_angle);
    }
  }
}
