using System;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A line callout that adds a point symbol and a background scale setting on top of the base
  /// callout.
  /// </summary>
  public class CIMPointSymbolCallout : CIMLineCallout
  {
    private const string _xml_element_PointSymbol = "PointSymbol";
    private const string _xml_element_BackgroundScale = "BackgroundScale";

    private const string _json_property_pointSymbol = "pointSymbol";
    private const string _json_property_backgroundScale = "backgroundScale";

    /// <summary>
    /// Internal constructor class ID for the serialized object type
    /// <see cref="CLSID"/>
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(4262883360U, 51138, 18203, 142, 117, 255, 72, 59, 255, 106, 71);

    private CIMPointSymbol _pointSymbol;
    private PointSymbolCalloutScale _backgroundScale;

    public CIMPointSymbol PointSymbol
    {
      get => _pointSymbol; 
      set
      {
          _pointSymbol = value;
          // The notification name is the XML element name, shared with serialization.
          RaisePropertyChanged(_xml_element_PointSymbol);
      }
    }
    public PointSymbolCalloutScale BackgroundScale
    {
      get => _backgroundScale; 
      set
      {
          _backgroundScale = value;
          RaisePropertyChanged(_xml_element_BackgroundScale);
      }
    }

    /// XmlReader
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first; only names the base rejects are matched here.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_PointSymbol)
      {
            _pointSymbol = reader.ReadCIMElement<CIMPointSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_BackgroundScale)
      {
            _backgroundScale = reader.ReadBasicElement<PointSymbolCalloutScale>();
        return true;
      }
      return false;
    }
    /// XmlWriter
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<CIMPointSymbol>(_xml_element_PointSymbol, _pointSymbol, false);
      writer.WriteElement<PointSymbolCalloutScale>(_xml_element_BackgroundScale, _backgroundScale, false);
    }

    /// Json serialize
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      jObject.AddCIMObjectProperty(_json_property_pointSymbol,  _pointSymbol, settings);
      // BackgroundScale is always written by enum name, with no default skipping.
      jObject[_json_property_backgroundScale] = _backgroundScale.ToString();
    }
    /// Json deserialize
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      
      jObject.TrySetCIMObjectMember(_json_property_pointSymbol,  ref _pointSymbol, settings);
      // Read back by enum name; an absent member leaves the current value.
      jObject.TrySetEnumMember(_json_property_backgroundScale, ref _backgroundScale);
    }

    /// <summary>
    /// Deserialize the CIM Object from Json
    /// </summary>
    /// <param name="json">The json serialized CIMObject instance.</param>
    /// <param name="settings">The settings used to control the deserialization.</param>
    /// <returns>The deserialized <see cref="CIMPointSymbolCallout"/>.</returns>
    public static CIMPointSymbolCallout FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMPointSymbolCallout>(settings);
    }
    /// <summary>
    /// Serialize this object to Json.
    /// </summary>
    /// <param name="settings">The settings used to control the serialization.</param>
    /// <returns>The json serialized <see cref="CIMPointSymbolCallout"/> instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clone the CIM <see cref="CIMPointSymbolCallout"/> instance.
    /// </summary>
    /// <returns>A clone of the CIM <see cref="CIMPointSymbolCallout"/> instance.</returns>
    public CIMPointSymbolCallout Clone()
    {
      // Copying goes through JSON, so the clone holds only what the JSON members carry.
      return ProJsonUtils.Clone(this);
    }

    /// Internal binary deserialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _pointSymbol = reader.ReadCIMObject<CIMPointSymbol>();
      // The scale is stored as its Int32 value; the read order must match Serialize.
      _backgroundScale = (PointSymbolCalloutScale)reader.ReadInt32();
    }
    /// Internal binary serialization
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class ID; the base is told not to write its own.
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      base.Serialize(writer, false);
      writer.WriteCIMObject(_pointSymbol);      
      // Written as an integer, so renumbering PointSymbolCalloutScale changes how older binary
      // data is read.
      writer.Write(Convert.ToInt32(_backgroundScale));
    }
    /// constructor
    public CIMPointSymbolCallout() : base()
    {
    }

  }
}
