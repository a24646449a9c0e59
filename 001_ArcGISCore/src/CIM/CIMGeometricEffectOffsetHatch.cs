/*
 * Holds a hatch effect's length and spacing, which start at 5 and 2.5. It moves them between the
 * object and XML elements, a JSON object and a binary stream. Each path runs the
 * CIMGeometricEffect base first and then handles length followed by spacing, so base data comes
 * first in every form.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM {
    public class CIMGeometricEffectOffsetHatch : CIMGeometricEffect {

    /// <summary>
    /// The type tag is written before the base data only when Serialize gets writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID {get { return new System.Guid(3357617482, 46220, 16505, 155, 69, 228, 5, 190, 31, 95, 214); }}


    private const string _xml_element_Length = "Length";
    private const string _xml_element_Spacing = "Spacing";

    private const string _json_property_length = "length";
    private const string _json_property_spacing = "spacing";

    #region Public Properties

    public double Length {
      get { return _length; }
      // Setters notify under the XML element name. The readers below set the fields directly
      // without notifying.
      set { _length = value; RaisePropertyChanged(_xml_element_Length); }
    }
    private double _length = 5d;

    public double Spacing {
      get { return _spacing; }
      set { _spacing = value; RaisePropertyChanged(_xml_element_Spacing); }
    }
    /// <summary>
    /// The starting value 2.5 is repeated as the spacing default in the JSON Serialize call.
    /// </summary>
    private double _spacing = 2.5;

    #endregion

    #region XML I/O Overrides

    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      // The base class gets the first chance at every element.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Length) {
        _length = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Spacing) {
        _spacing = reader.ReadBasicElement<double>();
        return true;
      }


      // False means neither the base nor this class claimed the element.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);


      writer.WriteElement<double>(_xml_element_Length, _length, false);
      writer.WriteElement<double>(_xml_element_Spacing, _spacing, false);

    }

    #endregion

    #region JSON I/O Overrides

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      // The defaults 5 and 2.5 are the same values a new instance starts with.
      jObject.AddValueProperty(_json_property_length, _length, 5d, settings);
      jObject.AddValueProperty(_json_property_spacing, _spacing, 2.5, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<double>(_json_property_length, ref _length);
      jObject.TrySetSimpleMember<double>(_json_property_spacing, ref _spacing);
    }

    public static CIMGeometricEffectOffsetHatch FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMGeometricEffectOffsetHatch>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    public CIMGeometricEffectOffsetHatch Clone() {
      return ProJsonUtils.Clone<CIMGeometricEffectOffsetHatch>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);

      // After the base data come two doubles, length then spacing, 16 bytes in the same order
      // Serialize writes them.
      _length = reader.ReadDouble();
      _spacing = reader.ReadDouble();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false avoids a second tag from the base, leaving at most this class's CLSID at the
      // front.
      base.Serialize(writer, false);

      writer.Write(_length);
      writer.Write(_spacing);
    }
  }
}
