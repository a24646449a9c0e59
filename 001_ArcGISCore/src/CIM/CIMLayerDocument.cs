using System;
using System.Linq;
using System.Text.Json.Serialization;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// ArcGIS.Core.CIM.CIMLayerDocument
  /// </summary>
  public class CIMLayerDocument : CIMVersion
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMLayerDocument"/> class.
    /// </summary>
    public CIMLayerDocument()
    {
    }
    #endregion Constructors

    #region Internal Members
    #region Xml/Serialization Members
    /// <summary>
    /// These element names double as the property-changed names raised by the setters, so renaming
    /// one changes both the XML element read and written and the name listeners receive.
    /// </summary>
    private const string _xml_element_Layers = "Layers";
    private const string _xml_element_Tables = "Tables";
    private const string _xml_element_LayerDefinitions = "LayerDefinitions";
    private const string _xml_element_BinaryReferences = "BinaryReferences";
    private const string _xml_element_TableDefinitions = "TableDefinitions";
    private const string _xml_element_RGBColorProfile = "RGBColorProfile";
    private const string _xml_element_CMYKColorProfile = "CMYKColorProfile";
    private const string _xml_element_ElevationSurfaceLayerDefinitions = "ElevationSurfaceLayerDefinitions";
    #endregion Xml/Serialization Members

    #region Backing Members
    /// <summary>
    /// Backing fields are assigned directly by the XML, JSON and binary readers, so loading a
    /// document raises no property change notifications; only the public setters do.
    /// </summary>
    private string[] _layers;
    private string[] _tables;
    private CIMDefinition[] _layerDefinitions;
    private CIMBinaryReference[] _binaryReferences;
    private CIMDefinition[] _tableDefinitions;
    private string _rGBColorProfile;
    private string _cMYKColorProfile;
    private CIMDefinition[] _elevationSurfaceLayerDefinitions;
    #endregion Backing Members
    #endregion Internal Members

    #region Properties
    /// <summary>
    /// Array of URIs for layers in the document.
    /// </summary>
    /// <value>
    /// The layers.
    /// </value>
    /// <remarks>
    /// Used by the CIM dataset dictionary for quick and easy access to a list of layer URIs.
    /// </remarks>
    public string[] Layers
    {
      get 
      { 
        return _layers;
      }
      set
      {
        _layers = value; 
        RaisePropertyChanged(_xml_element_Layers);
      }
    }

    /// <summary>
    /// Array of URIs for tables in the document.
    /// </summary>
    /// <value>
    /// The tables.
    /// </value>
    /// <remarks>
    /// Used by the CIM dataset dictionary for quick and easy access to a list of table URIs.
    /// </remarks>
    public string[] Tables
    {
      get 
      { 
        return _tables;
      }
      set
      {
        _tables = value; 
        RaisePropertyChanged(_xml_element_Tables);
      }
    }

    /// <summary>
    /// Array of document definitions insteance.
    /// </summary>
    /// <value>
    /// An array of CIM Layer definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] LayerDefinitions
    {
      get 
      { 
        return _layerDefinitions;
      }
      set
      {
        _layerDefinitions = value; 
        RaisePropertyChanged(_xml_element_LayerDefinitions);
      }
    }

    /// <summary>
    /// Array of CIM Binary references associated with the layer document.
    /// </summary>
    /// <value>
    /// The binary references.
    /// </value>
    public CIMBinaryReference[] BinaryReferences
    {
      get 
      { 
        return _binaryReferences;
      }
      set
      {
        _binaryReferences = value; 
        RaisePropertyChanged(_xml_element_BinaryReferences);
      }
    }

    /// <summary>
    /// Array of table definitions instance.
    /// </summary>
    /// <value>
    /// The table definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] TableDefinitions
    {
      get 
      { 
        return _tableDefinitions;
      }
      set
      {
        _tableDefinitions = value; 
        RaisePropertyChanged(_xml_element_TableDefinitions);
      }
    }

    /// <summary>
    /// String that references an RGB color profile.
    /// </summary>
    /// <value>
    /// The RGB color profile.
    /// </value>
    public string RGBColorProfile
    {
      get 
      { 
        return _rGBColorProfile;
      }
      set
      {
        _rGBColorProfile = value; 
        RaisePropertyChanged(_xml_element_RGBColorProfile);
      }
    }

    /// <summary>
    /// String that references a CMYK color profile.
    /// </summary>
    /// <value>
    /// The CMYK color profile.
    /// </value>
    public string CMYKColorProfile
    {
      get 
      { 
        return _cMYKColorProfile;
      }
      set
      {
        _cMYKColorProfile = value; 
        RaisePropertyChanged(_xml_element_CMYKColorProfile);
      }
    }

    /// <summary>
    /// Array of elevation surface  layer definitions.
    /// </summary>
    /// <value>
    /// An array of elevation surface layer definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] ElevationSurfaceLayerDefinitions
    {
      get 
      { 
        return _elevationSurfaceLayerDefinitions;
      }
      set
      {
        _elevationSurfaceLayerDefinitions = value; 
        RaisePropertyChanged(_xml_element_ElevationSurfaceLayerDefinitions);
      }
    }

    #endregion Properties

    #region Xml/Serialization Overrides
    /// <summary>
    /// Override this method to read current element as a object in derived class
    /// </summary>
    /// <param name="reader">XmlReader instance</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets first claim on every element; returning true here stops this class
      // from also matching a name the base already consumed.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      // Element names are compared exactly and case-sensitively; an element whose name matches
      // none of these checks falls through to return false for the caller to handle.
      if (reader.Name == _xml_element_Layers)
      {
        _layers = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Tables)
      {
        _tables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_LayerDefinitions)
      {
        _layerDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_BinaryReferences)
      {
        _binaryReferences = reader.ReadCIMArrayElement<CIMBinaryReference>();
        return true;
      }

      if (reader.Name == _xml_element_TableDefinitions)
      {
        _tableDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_RGBColorProfile)
      {
        _rGBColorProfile = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_CMYKColorProfile)
      {
        _cMYKColorProfile = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ElevationSurfaceLayerDefinitions)
      {
        _elevationSurfaceLayerDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      // Returning false tells the caller this element was not recognised at this level.
      return false;
    }

    /// <summary>
    /// Override this method to write current instance's properties
    /// </summary>
    /// <param name="writer">XmlWriter instance</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's elements, matching the order the base class
      // reads them first.
      base.WriteXmlElements(writer);

      // Writing order here sets element order in the XML; reading is by name, so order matters to
      // readers of the output rather than to ReadXmlElement.
      writer.WriteArrayElement(_xml_element_Layers, _layers);
      writer.WriteArrayElement(_xml_element_Tables, _tables);
      writer.WriteArrayElement(_xml_element_LayerDefinitions, _layerDefinitions);
      writer.WriteArrayElement(_xml_element_BinaryReferences, _binaryReferences);
      writer.WriteArrayElement(_xml_element_TableDefinitions, _tableDefinitions);
      writer.WriteElement(_xml_element_RGBColorProfile, _rGBColorProfile);
      writer.WriteElement(_xml_element_CMYKColorProfile, _cMYKColorProfile);
      writer.WriteArrayElement(_xml_element_ElevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions);
    }
    #endregion Xml/Serialization Overrides

    #region Json Serialization Overrides
    /// <summary>
    /// Override this method to convert current instance to json string
    /// </summary>
    /// <param name="jObject">JObject instance</param>
    /// <param name="settings">CIM json serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The JSON names are camel-cased forms of the XML names and must stay identical in Serialize
      // and Deserialize, or a round trip drops the property.
      const string _json_property_layers = "layers";
      const string _json_property_tables = "tables";
      const string _json_property_layerDefinitions = "layerDefinitions";
      const string _json_property_binaryReferences = "binaryReferences";
      const string _json_property_tableDefinitions = "tableDefinitions";
      const string _json_property_rGBColorProfile = "rGBColorProfile";
      const string _json_property_cMYKColorProfile = "cMYKColorProfile";
      const string _json_property_elevationSurfaceLayerDefinitions = "elevationSurfaceLayerDefinitions";

      jObject.AddSimpleArrayProperty(_json_property_layers, _layers);
      jObject.AddSimpleArrayProperty(_json_property_tables, _tables);
      jObject.AddCIMObjectArrayProperty(_json_property_layerDefinitions, _layerDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_binaryReferences, _binaryReferences, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_tableDefinitions, _tableDefinitions, settings);
      // The colour profile strings are left out of the JSON when null or empty, so on reading back
      // a missing property leaves the field at whatever it held.
      jObject.AddValueProperty(_json_property_rGBColorProfile, _rGBColorProfile, skipNullOrEmptyValue: true);
      jObject.AddValueProperty(_json_property_cMYKColorProfile, _cMYKColorProfile, skipNullOrEmptyValue: true);
      jObject.AddCIMObjectArrayProperty(_json_property_elevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions, settings);
    }

    /// <summary>
    /// Override this method to convert json string to current instance
    /// </summary>
    /// <param name="jObject">JObject instance</param>
    /// <param name="settings">CIM json deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      const string _json_property_layers = "layers";
      const string _json_property_tables = "tables";
      const string _json_property_layerDefinitions = "layerDefinitions";
      const string _json_property_binaryReferences = "binaryReferences";
      const string _json_property_tableDefinitions = "tableDefinitions";
      const string _json_property_rGBColorProfile = "rGBColorProfile";
      const string _json_property_cMYKColorProfile = "cMYKColorProfile";
      const string _json_property_elevationSurfaceLayerDefinitions = "elevationSurfaceLayerDefinitions";

      // Each TrySet call changes its field only when the property is present, so properties absent
      // from the JSON keep their previous values rather than being reset to null.
      jObject.TrySetSimpleArrayMember(_json_property_layers, ref _layers);
      jObject.TrySetSimpleArrayMember(_json_property_tables, ref _tables);
      jObject.TrySetCIMObjectArrayMember(_json_property_layerDefinitions, ref _layerDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_binaryReferences, ref _binaryReferences, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_tableDefinitions, ref _tableDefinitions, settings);
      jObject.TrySetSimpleMember(_json_property_rGBColorProfile, ref _rGBColorProfile);
      jObject.TrySetSimpleMember(_json_property_cMYKColorProfile, ref _cMYKColorProfile);
      jObject.TrySetCIMObjectArrayMember(_json_property_elevationSurfaceLayerDefinitions, ref _elevationSurfaceLayerDefinitions, settings);
    }
    #endregion Json Serialization Overrides

    #region Public Methods

    /// <summary>
    /// Method to create an instance of CIMLayerDocument from JSON string
    /// </summary>
    /// <param name="json">JSON string</param>
    /// <param name="settings">CIM json deserialization settings</param>
    /// <returns>An instance of CIM class object</returns>
    public static CIMLayerDocument FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLayerDocument>(json, settings);
    }

    /// <summary>
    /// Override this method to convert current instance to json string
    /// </summary>
    /// <param name="settings">CIM json serialization settings</param>
    /// <returns>JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Both ToJson and FromJson route through JsonUtils, which calls the Serialize and
      // Deserialize overrides above.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Method to clone a new CIMLayerDocument instance based on current instance
    /// </summary>
    /// <returns>A new instance of CIMLayerDocument</returns>
    public CIMLayerDocument Clone()
    {
      // The copy is produced by a serialise-and-read round trip, so only state covered by the JSON
      // overrides is carried into the clone.
      return ProJsonUtils.Clone<CIMLayerDocument>(this);
    }
    #endregion Public Methods

    #region Binary Serialization

    /// <summary>
    /// Written ahead of the payload when a binary stream must say which CIM type follows; changing
    /// these values breaks reading of existing binary data.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1266755917,
                ((short)(26766)),
                ((short)(17814)),
                ((byte)(167)),
                ((byte)(47)),
                ((byte)(157)),
                ((byte)(157)),
                ((byte)(169)),
                ((byte)(121)),
                ((byte)(120)),
                ((byte)(110)));

    /// <summary>
    /// Deserializes CIM object from BinaryReader instance.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      // Binary fields carry no names, so this read sequence must match Serialize field for field
      // and in the same order; inserting, removing or reordering any step shifts every later read.
      base.Deserialize(reader);
      _layers = BinaryUtil.ReadStringArray(reader);
      _tables = BinaryUtil.ReadStringArray(reader);
      BinaryUtil.ReadCIMObjectArray(ref _layerDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _binaryReferences, reader);
      BinaryUtil.ReadCIMObjectArray(ref _tableDefinitions, reader);
      // Strings are length-prefixed by character count here and must use the same size type as the
      // matching write.
      _rGBColorProfile = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _cMYKColorProfile = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadCIMObjectArray(ref _elevationSurfaceLayerDefinitions, reader);
    }

    /// <summary>
    /// Serializes CIM object to BinaryWriter instance.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The type identifier is written only by the outermost call; the base is passed false so the
      // payload carries a single identifier.
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // Base data comes first, mirroring Deserialize, which calls the base reader before reading
      // this class's fields.
      base.Serialize(writer, false);
      BinaryUtil.WriteSimpleArray(_layers, writer);
      BinaryUtil.WriteSimpleArray(_tables, writer);
      BinaryUtil.WriteCIMObjectArray(_layerDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_binaryReferences, writer);
      BinaryUtil.WriteCIMObjectArray(_tableDefinitions, writer);
      BinaryUtil.WriteString(_rGBColorProfile, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_cMYKColorProfile, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_elevationSurfaceLayerDefinitions, writer);
    }
    #endregion Binary Serialization
  }
}
