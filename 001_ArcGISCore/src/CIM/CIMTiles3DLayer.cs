using System;
using System.Xml;
using From=ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

using System.IO;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines a 3D tiles layer. An example of a 3D tiles layer is a 3D SLPK.
  /// </summary>
  public partial class CIMTiles3DLayer : CIMBaseLayer
  {
    #region Public Properties

    /// <summary>
    /// The data connection that points to the data.
    /// </summary>
    public CIMDataConnection DataConnection 
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        _dataConnection = value;
        // The base type is stored, so the data connection can be any CIMDataConnection subclass,
        // such as a CIMTiles3DDataConnection.
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }
    /// <summary>
    /// Get or set the snappable state
    /// </summary>
    public bool Snappable 
    {
      get
      {
        return _snappable;
      }
      set
      {
        _snappable = value;
        RaisePropertyChanged(_xml_element_Snappable);
      }
    }
    /// <summary>
    /// The type of tiled layer; IntegratedMesh.
    /// </summary>
    public Tiles3DLayerType Tiles3DLayerType 
    {
      get
      {
        return _tiles3DLayerType;
      }
      set
      {
        _tiles3DLayerType = value;
        RaisePropertyChanged(_xml_element_Tiles3DLayerType);
      }
    }
    /// <summary>
    /// URI of modification layer, if present.
    /// </summary>
    public string ModificationLayerURI 
    {
      get
      {
        return _modificationLayerURI;
      }
      set
      {
        _modificationLayerURI = value;
        RaisePropertyChanged(_xml_element_ModificationLayerURI);
      }
    }
    /// <summary>
    /// Indicates whether the modification layer is active.
    /// </summary>
    public bool ModificationLayerEnabled 
    {
      get
      {
        return _modificationLayerEnabled;
      }
      set
      {
        _modificationLayerEnabled = value;
        RaisePropertyChanged(_xml_element_ModificationLayerEnabled);
      }
    }

    #endregion

    #region Private Variables
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_Snappable = "Snappable";
    private const string _xml_element_Tiles3DLayerType = "Tiles3DLayerType";
    private const string _xml_element_ModificationLayerURI = "ModificationLayerURI";
    private const string _xml_element_ModificationLayerEnabled = "ModificationLayerEnabled";
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_snappable = "snappable";
    private const string _json_property_tiles3DLayerType = "tiles3DLayerType";
    private const string _json_property_modificationLayerURI = "modificationLayerURI";
    private const string _json_property_modificationLayerEnabled = "modificationLayerEnabled";
    private CIMDataConnection _dataConnection;
    /// <summary>
    /// Both flags default to true; the JSON and binary readers fall back to true as well.
    /// </summary>
    private bool _snappable = true;
    private Tiles3DLayerType _tiles3DLayerType;
    private string _modificationLayerURI;
    private bool _modificationLayerEnabled = true;
    #endregion

    #region IXmlSerializable interface
    /// <summary>
    /// Overrideable function for partially handling XML serailization.
    /// Handling code is auto-generated.
    /// </summary>
    /// <param name="reader">XmlReader.</param>
    /// <returns>returns true if XML was successfully handled</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // call base (if appropriate) and return if handled
      if (base.ReadXmlElement(reader))
        return true;

      // test the current element name 
      // and read appropriately
      if(reader.Name == _xml_element_DataConnection) 
      {
          // The element is read as a polymorphic CIM object of the declared base type.
          _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
          return true;
      }
      else if(reader.Name == _xml_element_Snappable) 
      {
          _snappable = reader.ReadBasicElement<bool>();
          return true;
      }
      else if(reader.Name == _xml_element_Tiles3DLayerType) 
      {
          _tiles3DLayerType = reader.ReadBasicElement<Tiles3DLayerType>();
          return true;
      }
      else if(reader.Name == _xml_element_ModificationLayerURI) 
      {
          _modificationLayerURI = reader.ReadBasicElement<string>();
          return true;
      }
      else if(reader.Name == _xml_element_ModificationLayerEnabled) 
      {
          _modificationLayerEnabled = reader.ReadBasicElement<bool>();
          return true;
      }

      return false;
    }

    /// <summary>
    /// Overrideable function for partially handling XML serailization.
    /// Handling code is auto-generated.
    /// </summary>
    /// <param name="writer">XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // call base
      base.WriteXmlElements(writer);

      // write all the members
	    writer.WriteElement(_xml_element_DataConnection, _dataConnection);
	    writer.WriteElement(_xml_element_Snappable, _snappable);
	    writer.WriteElement(_xml_element_Tiles3DLayerType, _tiles3DLayerType);
	    writer.WriteElement(_xml_element_ModificationLayerURI, _modificationLayerURI);
	    writer.WriteElement(_xml_element_ModificationLayerEnabled, _modificationLayerEnabled);
    }
    #endregion

    #region IJSONSerializable
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      // The default value of true is passed here, which the settings can use when deciding how to
      // write this value.
      jObject.AddValueProperty(_json_property_snappable, _snappable, true, settings);
      // The enum is written to JSON by name, so renaming an enum member breaks stored JSON, while
      // the binary format stores its integer value.
      jObject[_json_property_tiles3DLayerType] = _tiles3DLayerType.ToString();
      jObject.AddValueProperty(_json_property_modificationLayerURI, _modificationLayerURI);
      jObject.AddValueProperty(_json_property_modificationLayerEnabled, _modificationLayerEnabled, true, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleMember(_json_property_snappable, ref _snappable);
      // The JSON enum is read back by name, the same form that Serialize writes.
      jObject.TrySetEnumMember(_json_property_tiles3DLayerType, ref _tiles3DLayerType);
      jObject.TrySetSimpleMember(_json_property_modificationLayerURI, ref _modificationLayerURI);
      jObject.TrySetSimpleMember(_json_property_modificationLayerEnabled, ref _modificationLayerEnabled);
    }

    /// <summary>
    /// Serializes a JSON string into a new CIMTiles3DLayer structure.
    /// </summary>
    /// <param name="json">The JSON string containing data to fill the new CIMTiles3DLayer.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>The new CIMTiles3DLayer, or null if the JSON string does not contain valid CIM
    /// data.</returns>
    public static CIMTiles3DLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTiles3DLayer>(json, settings);
    }

    /// <summary>
    /// Serializes the current object to a JSON string using the specified settings.
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string containing the serialized object data.</returns>

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone
    /// <summary>
    /// Creates a deep copy of an object.
    /// </summary>
    /// 
    /// <returns> 
    /// A copy of the current object with all the same properties as original instance.
    /// </returns>
    public CIMTiles3DLayer Clone()
    {
        return ProJsonUtils.Clone<CIMTiles3DLayer>(this);
    }    
    #endregion

    #region BinaryDeserialization
    /// <summary>
    /// Overrideable function for partially handling binary deserialization.
    /// Handling code is auto-generated.
    /// </summary>
    /// <param name="reader">BinaryReader.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);


      // An object of any other type reads as null here because of the "as" cast.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      // The fallback value of true matches the field default.
      _snappable = BinaryUtil.ReadVariantBool(reader, true);
      // The enum is read as a 32-bit integer; changing the numeric values of the enum breaks
      // stored binary data.
      _tiles3DLayerType = (Tiles3DLayerType)reader.ReadInt32();
      _modificationLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _modificationLayerEnabled = BinaryUtil.ReadVariantBool(reader, true);
    }
    #endregion

    #region BinarySerialization
    /// <summary>
    /// Overrideable function for partially handling binary serialization.
    /// Handling code is auto-generated.
    /// </summary>
    /// <param name="writer">BinaryWriter.</param>
    /// <param name="writeCLSID">If true writes the CIMObject CLSID into the stream. Defaults to true.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteVariantBool(_snappable, writer);
      // Stored as an Int32 to match the ReadInt32 in Deserialize.
      writer.Write(Convert.ToInt32(_tiles3DLayerType));
      BinaryUtil.WriteString(_modificationLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_modificationLayerEnabled, writer);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a new CIMTiles3DLayer object with default values.
    /// </summary>
    public CIMTiles3DLayer() {}

    #endregion
    internal new static Guid CLSID { get; } = new Guid(0x9867CA32, 0x0E1D, 0x42BC, 0xB6, 0x67, 0xFE, 0xC6, 0x0E, 0x5E, 0xFC, 0x64);
  }
}
