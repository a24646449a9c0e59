/*
 * CIMPointSymbol adds callout, halo size and symbol, primitive name, x-axis scale, 3D properties,
 * rotation angle and angle alignment to a multi-layer symbol, and carries these through three
 * encodings: XML, JSON and a positional binary stream. Each setter stores its field and raises a
 * change notification named by the matching XML element constant. Every reader and writer hands
 * off to the base class first, so base members always precede this class's members. The XML and
 * JSON handlers name each value, but the binary pair must read fields in exactly the order they
 * are written.
 */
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
  /// Point Symbol
  /// </summary>
  public class CIMPointSymbol : CIMMultiLayerSymbol
  {
    /// <summary>
    /// These XML element names also serve as the property-change notification names in the setters,
    /// so renaming one changes both the XML tag and the notification raised.
    /// </summary>
    private const string _xml_element_Callout = "Callout";
    private const string _xml_element_HaloSize = "HaloSize";
    private const string _xml_element_HaloSymbol = "HaloSymbol";
    private const string _xml_element_PrimitiveName = "PrimitiveName";
    private const string _xml_element_ScaleX = "ScaleX";
    private const string _xml_element_Symbol3DProperties = "Symbol3DProperties";
    private const string _xml_element_Angle = "Angle";
    private const string _xml_element_AngleAlignment = "AngleAlignment";

    /// <summary>
    /// The JSON names are camelCase and kept apart from the XML names, so each of the two formats
    /// can be renamed without affecting the other.
    /// </summary>
    private const string _json_property_callout = "callout";
    private const string _json_property_haloSize = "haloSize";
    private const string _json_property_haloSymbol = "haloSymbol";
    private const string _json_property_primitiveName = "primitiveName";
    private const string _json_property_scaleX = "scaleX";
    private const string _json_property_symbol3DProperties = "symbol3DProperties";
    private const string _json_property_angle = "angle";
    private const string _json_property_angleAlignment = "angleAlignment";

    /// <summary>
    /// Internal constructor class ID for the serialized object type
    /// <see cref="CLSID"/>
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1876051213U, 42767, 16513, 149, 15, 35, 164, 120, 13, 223, 16);

    /// <summary>
    /// The serializers below assign these fields directly rather than going through the setters, so
    /// loading from XML, JSON or binary raises no property-change notifications.
    /// </summary>
    private CIMCallout _callout;
    /// <summary>
    /// The initial value 1 is the same default passed to AddValueProperty for haloSize in the JSON
    /// writer; changing one without the other makes the two disagree.
    /// </summary>
    private double _haloSize = 1;
    private CIMPolygonSymbol _haloSymbol;
    private string _primitiveName;
    /// <summary>
    /// The initial value 1 matches the default given for scaleX in the JSON writer.
    /// </summary>
    private double _scaleX = 1;
    private CIM3DSymbolProperties _symbol3DProperties;
    /// <summary>
    /// The angle starts at 0, which is also the default handed to the JSON writer for this
    /// property.
    /// </summary>
    private double _angle;
    /// <summary>
    /// It starts as the enum's zero value; binary stores it as a 32-bit integer and JSON stores it
    /// as the member's name string.
    /// </summary>
    private AngleAlignment _angleAlignment;

    /// <summary>
    /// The callout that gets activated when this Point symbol is rendered.
    /// </summary>
    public CIMCallout Callout
    {
      get => _callout; 
      set
      {
          _callout = value;
          RaisePropertyChanged(_xml_element_Callout);
      }
    }
    /// <summary>
    /// The size of the halo for this symbol when halo is enabled.
    /// </summary>
    public double HaloSize
    {
      get => _haloSize; 
      set
      {
          _haloSize = value;
          RaisePropertyChanged(_xml_element_HaloSize);
      }
    }
    /// <summary>
    /// The polygon symbol used to draw the halo.
    /// </summary>
    public CIMPolygonSymbol HaloSymbol
    {
      get => _haloSymbol; 
      set
      {
          _haloSymbol = value;
          RaisePropertyChanged(_xml_element_HaloSymbol);
      }
    }
    /// <summary>
    /// Primitive name
    /// </summary>
    public string PrimitiveName
    {
      get => _primitiveName; 
      set
      {
          _primitiveName = value;
          RaisePropertyChanged(_xml_element_PrimitiveName);
      }
    }
    /// <summary>
    /// The x-axis scale factor for this symbol.
    /// </summary>
    public double ScaleX
    {
      get => _scaleX; 
      set
      {
          _scaleX = value;
          RaisePropertyChanged(_xml_element_ScaleX);
      }
    }
    /// Symbol3DProperties
    public CIM3DSymbolProperties Symbol3DProperties
    {
      get => _symbol3DProperties; 
      set
      {
          _symbol3DProperties = value;
          RaisePropertyChanged(_xml_element_Symbol3DProperties);
      }
    }
    /// <summary>
    /// The angle by which this symbol is rotated when drawn.
    /// </summary>
    public double Angle
    {
      get => _angle; 
      set
      {
          _angle = value;
          RaisePropertyChanged(_xml_element_Angle);
      }
    }
    /// <summary>
    /// Angle alignment
    /// </summary>
    public AngleAlignment AngleAlignment
    {
      get => _angleAlignment; 
      set
      {
          _angleAlignment = value;
          RaisePropertyChanged(_xml_element_AngleAlignment);
      }
    }

    /// XmlReader
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, and a true result returns at once,
      // so an element name the base handles is never tested against this class's names.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Callout)
      {
            _callout = reader.ReadCIMElement<CIMCallout>();
        return true;
      }
      if (reader.Name == _xml_element_HaloSize)
      {
            _haloSize = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_HaloSymbol)
      {
            _haloSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_PrimitiveName)
      {
            _primitiveName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ScaleX)
      {
            _scaleX = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Symbol3DProperties)
      {
            _symbol3DProperties = reader.ReadCIMElement<CIM3DSymbolProperties>();
        return true;
      }
      if (reader.Name == _xml_element_Angle)
      {
            _angle = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_AngleAlignment)
      {
            _angleAlignment = reader.ReadBasicElement<AngleAlignment>();
        return true;
      }
      // Returning false reports that neither this class nor its bases recognized the current
      // element.
      return false;
    }
    /// XmlWriter
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, so this class's eight elements follow them in the order
      // the fields are declared.
      base.WriteXmlElements(writer);
      writer.WriteElement<CIMCallout>(_xml_element_Callout, _callout, false);
      writer.WriteElement(_xml_element_HaloSize, _haloSize, false);
      writer.WriteElement<CIMPolygonSymbol>(_xml_element_HaloSymbol, _haloSymbol, false);
      writer.WriteElement(_xml_element_PrimitiveName, _primitiveName, false);
      writer.WriteElement(_xml_element_ScaleX, _scaleX, false);
      writer.WriteElement<CIM3DSymbolProperties>(_xml_element_Symbol3DProperties, _symbol3DProperties, false);
      writer.WriteElement(_xml_element_Angle, _angle, false);
      writer.WriteElement<AngleAlignment>(_xml_element_AngleAlignment, _angleAlignment, false);
    }

    /// Json serialize
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      // Nested CIM objects such as the callout go through AddCIMObjectProperty with the settings,
      // while plain values go through AddValueProperty.
      jObject.AddCIMObjectProperty(_json_property_callout,  _callout, settings);
      jObject.AddValueProperty(_json_property_haloSize, _haloSize, (double) 1, settings);
      jObject.AddCIMObjectProperty(_json_property_haloSymbol,  _haloSymbol, settings);
      // Unlike the other value properties, the string primitive name is added with no default
      // value and no settings.
      jObject.AddValueProperty(_json_property_primitiveName, _primitiveName); 
      jObject.AddValueProperty(_json_property_scaleX, _scaleX,  (double) 1, settings); 
      jObject.AddCIMObjectProperty(_json_property_symbol3DProperties,  _symbol3DProperties, settings);
      jObject.AddValueProperty(_json_property_angle, _angle, (double) 0, settings); 
      // The alignment is always set as the enum member's name through ToString, bypassing the
      // value helpers; TrySetEnumMember in Deserialize reads that name back.
      jObject[_json_property_angleAlignment] = _angleAlignment.ToString();
    }
    /// Json deserialize
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      
      // Callout, halo symbol and 3D properties are read with the deserialization settings, while
      // the simple members are read without them.
      jObject.TrySetCIMObjectMember(_json_property_callout,  ref _callout, settings);
      jObject.TrySetSimpleMember(_json_property_haloSize, ref _haloSize); 
      jObject.TrySetCIMObjectMember(_json_property_haloSymbol,  ref _haloSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_primitiveName, ref _primitiveName); 
      jObject.TrySetSimpleMember(_json_property_scaleX, ref _scaleX);
      jObject.TrySetCIMObjectMember(_json_property_symbol3DProperties,  ref _symbol3DProperties, settings);
      jObject.TrySetSimpleMember(_json_property_angle, ref _angle); 
      jObject.TrySetEnumMember(_json_property_angleAlignment, ref _angleAlignment);
    }

    /// <summary>
    /// Deserialize the CIM Object from Json
    /// </summary>
    /// <param name="json">The json serialized CIMObject instance.</param>
    /// <param name="settings">The settings used to control the deserialization.</param>
    /// <returns>The deserialized <see cref="CIMPointSymbol"/>.</returns>
    public static CIMPointSymbol FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMPointSymbol>(settings);
    }
    /// <summary>
    /// Serialize this object to Json.
    /// </summary>
    /// <param name="settings">The settings used to control the serialization.</param>
    /// <returns>The json serialized <see cref="CIMPointSymbol"/> instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clone the CIM <see cref="CIMPointSymbol"/> instance.
    /// </summary>
    /// <returns>A clone of the CIM <see cref="CIMPointSymbol"/> instance.</returns>
    public CIMPointSymbol Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// Internal binary deserialization
    internal override void Deserialize(BinaryReader reader)
    {
      // The binary layout has no names or tags: the base payload comes first, then the eight
      // fields in this fixed order, mirroring Serialize exactly, so inserting, removing or
      // reordering a field in one method shifts every later read unless the other changes the same
      // way.
      base.Deserialize(reader);
      _callout = reader.ReadCIMObject<CIMCallout>();
      // ReadDouble consumes the 8 bytes that BinaryWriter.Write(double) produced for the halo size
      // in Serialize.
      _haloSize = reader.ReadDouble();
      _haloSymbol = reader.ReadCIMObject<CIMPolygonSymbol>();
      _primitiveName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _scaleX = reader.ReadDouble();
      _symbol3DProperties = reader.ReadCIMObject<CIM3DSymbolProperties>();
      _angle = reader.ReadDouble();
      // The enum comes back as a 32-bit integer cast to AngleAlignment, pairing with the
      // Convert.ToInt32 write; C# lets any integer be cast, so a value with no named member still
      // loads.
      _angleAlignment = (AngleAlignment)reader.ReadInt32();
    }
    /// Internal binary serialization
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class ID is written only when the caller asks for it, and the base is always called
      // with false, so when a CIMPointSymbol is serialized directly its own GUID alone precedes
      // the base fields.
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      base.Serialize(writer, false);
      writer.WriteCIMObject(_callout);
      writer.Write(_haloSize);
      writer.WriteCIMObject(_haloSymbol);
      writer.WriteString(_primitiveName, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_scaleX);
      // Nested objects go through WriteCIMObject, which ReadCIMObject of the same type reverses at
      // the matching position in Deserialize.
      writer.WriteCIMObject(_symbol3DProperties);      
      writer.Write(_angle);
      // Convert.ToInt32 turns the enum into its underlying integer, giving a fixed 4-byte field
      // for the ReadInt32 in Deserialize.
      writer.Write(Convert.ToInt32(_angleAlignment));
    }
    /// constructor
    public CIMPointSymbol() : base()
    {
    }

  }
}
