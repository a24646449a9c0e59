/*
 * Holds a custom map grid's layer URI, its array of grid lines and a clip-shape flag that starts
 * as true, and writes and reads them as XML, JSON and binary. Each format first hands off to the
 * base class, then handles these three members in the same order. Property setters raise change
 * notifications, but every read path assigns the fields directly, so loading raises none. The
 * binary stream has no member names, so reading depends on matching the write order exactly.
 */
using System.IO;
using System.Xml; //Needed for XML Serialization
using Newtonsoft.Json.Linq; //For serialization
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM; 

namespace ArcGIS.Core.CIM
{
  public class CIMCustomGrid : CIMMapGrid
  {

    // Private constants used by XmlSerialization.
    private const string _xml_element_LayerURI = "LayerURI"; 
    private const string _xml_element_GridLines = "GridLines"; 
    private const string _xml_element_UseMapClipShape = "UseMapClipShape"; 
 
    // Private constants used by JsonSerialization   
    private const string _json_property_layerURI = "layerURI"; 
    private const string _json_property_gridLines = "gridLines"; 
    private const string _json_property_useMapClipShape = "useMapClipShape"; 
     
    public CIMCustomGrid() {}

    private string _layerURI;
    public string LayerURI
    {
      get { return _layerURI; }
      // The notification name reuses the XML element constant, which is spelled the same as the
      // property name.
      set { _layerURI = value; RaisePropertyChanged(_xml_element_LayerURI); }
    }
    
    private CIMGridLine[] _gridLines;
    public CIMGridLine[] GridLines
    {
      get { return _gridLines; }
      set { _gridLines = value; RaisePropertyChanged(_xml_element_GridLines); }
    }
    
    /// <summary>
    /// XML reading only assigns this when a UseMapClipShape element is present, so documents
    /// without one keep true.
    /// </summary>
    private bool _useMapClipShape = true;
    public bool UseMapClipShape
    {
      get { return _useMapClipShape; }
      set { _useMapClipShape = value; RaisePropertyChanged(_xml_element_UseMapClipShape); }
    }
    
    // XML Deserialization.
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Returning true tells the caller the element was consumed. The base class gets the first
      // chance, and a false result at the end leaves unknown elements to the caller.
      if (base.ReadXmlElement(reader)) return true; 
      if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_GridLines)
      {
        _gridLines = reader.ReadCIMArrayElement<CIMGridLine>();
        return true;
      }
      if (reader.Name == _xml_element_UseMapClipShape)
      {
        _useMapClipShape = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }
 
    // XML Serialization.
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); 
      // Elements are written as base members first, then these three. Reading matches elements by
      // name, not position.
      writer.WriteElement<string>(_xml_element_LayerURI, _layerURI, false); 
      writer.WriteArrayElement<CIMGridLine>(_xml_element_GridLines, _gridLines, false); 
      writer.WriteElement<bool>(_xml_element_UseMapClipShape, _useMapClipShape, false); 
    }
    
    // Json Deserialization.
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // JSON uses camelCase keys that differ from the XML element names, so the two sets of
      // constants must be kept separately in sync.
      jObject.TrySetSimpleMember<string>(_json_property_layerURI, ref _layerURI);
      jObject.TrySetCIMObjectArrayMember<CIMGridLine>(_json_property_gridLines, ref _gridLines, settings); 
      jObject.TrySetSimpleMember<bool>(_json_property_useMapClipShape, ref _useMapClipShape);
    }
 
    // Json Serialization.
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_layerURI, _layerURI, true); 
      jObject.AddCIMObjectArrayProperty(_json_property_gridLines, _gridLines, settings); 
      jObject.AddValueProperty(_json_property_useMapClipShape, _useMapClipShape,true, settings); 
    }
 
    // JSON utilities.
    public static CIMCustomGrid FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMCustomGrid>(json, settings);
    }
 
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMCustomGrid Clone() => ProJsonUtils.Clone(this);
    
    // Binary deserialization.  
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The read order must mirror Serialize exactly, string, then array, then bool, or every
      // later value is misread.
      _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount); 
      BinaryUtil.ReadCIMObjectArray<CIMGridLine>(ref _gridLines, reader); 
      _useMapClipShape = BinaryUtil.ReadVariantBool(reader, true); 
    }
    
    // Binary serialization.
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the type GUID. The base is called with false so a single
      // identifier, this concrete type's, leads the record.
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }
      base.Serialize(writer, false); 
      BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount); 
      BinaryUtil.WriteCIMObjectArray<CIMGridLine>(_gridLines, writer); 
      BinaryUtil.WriteVariantBool(_useMapClipShape, writer); 
    }
    
    /// <summary>
    /// The `new` modifier hides the base CLSID, so Serialize writes this type's identifier rather
    /// than the parent's.
    /// </summary>
    internal static new System.Guid CLSID { get; } = new System.Guid("8F423AFB-FC06-4AB5-85C6-A6BFB6E1D354");
  }
}
