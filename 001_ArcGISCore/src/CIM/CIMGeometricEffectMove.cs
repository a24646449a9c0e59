/*
 * Stores a move effect's x and y offsets, which start at 1 and -1. It copies them between the
 * object and XML elements, a JSON object and a binary stream. Each read and write path calls the
 * CIMGeometricEffect base first and then handles X before Y, so base data comes first in every
 * form.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM {
    public class CIMGeometricEffectMove : CIMGeometricEffect {

    /// <summary>
    /// Serialize writes this tag ahead of the fields only when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID {get { return new System.Guid(1159392472, 2703, 17129, 181, 217, 255, 121, 98, 36, 118, 66); }}


    private const string _xml_element_OffsetX = "OffsetX";
    private const string _xml_element_OffsetY = "OffsetY";

    private const string _json_property_offsetX = "offsetX";
    private const string _json_property_offsetY = "offsetY";

    #region Public Properties

    public double OffsetX {
      get { return _offsetX; }
      // Setters raise a notification named by the XML element constant. The readers below assign
      // the fields directly and raise none.
      set { _offsetX = value; RaisePropertyChanged(_xml_element_OffsetX); }
    }
    private double _offsetX = 1d;

    public double OffsetY {
      get { return _offsetY; }
      set { _offsetY = value; RaisePropertyChanged(_xml_element_OffsetY); }
    }
    /// <summary>
    /// The starting value -1 is also the offsetY default in the JSON Serialize call, so changing
    /// one without the other makes them disagree.
    /// </summary>
    private double _offsetY = -1d;

    #endregion

    #region XML I/O Overrides

    protected override bool ReadXmlElement(System.Xml.XmlReader reader) {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_OffsetX) {
        _offsetX = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_OffsetY) {
        _offsetY = reader.ReadBasicElement<double>();
        return true;
      }


      // Returning false marks the element as unknown to both this class and its base.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
      base.WriteXmlElements(writer);


      writer.WriteElement<double>(_xml_element_OffsetX, _offsetX, false);
      writer.WriteElement<double>(_xml_element_OffsetY, _offsetY, false);

    }

    #endregion

    #region JSON I/O Overrides

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings) {
      base.Serialize(jObject, settings);
      // Each offset is passed with its starting value as the default: 1 for X and -1 for Y.
      jObject.AddValueProperty(_json_property_offsetX, _offsetX, 1d, settings);
      jObject.AddValueProperty(_json_property_offsetY, _offsetY, -1d, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings) {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<double>(_json_property_offsetX, ref _offsetX);
      jObject.TrySetSimpleMember<double>(_json_property_offsetY, ref _offsetY);
    }

    public static CIMGeometricEffectMove FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMGeometricEffectMove>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    public CIMGeometricEffectMove Clone() {
      return ProJsonUtils.Clone<CIMGeometricEffectMove>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader) {
      base.Deserialize(reader);

      // Two 8-byte doubles, X then Y, are read in the order Serialize writes them. Swapping either
      // side exchanges the offsets.
      _offsetX = reader.ReadDouble();
      _offsetY = reader.ReadDouble();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false keeps the base from writing a second tag in front of its data.
      base.Serialize(writer, false);

      writer.Write(_offsetX);
      writer.Write(_offsetY);
    }
  }
}
