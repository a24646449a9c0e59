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
  /// Defines the data connection for 3D tile layers.
  /// </summary>
  public partial class CIMTiles3DDataConnection : CIMDataConnection
  {
    #region Public Properties

    /// <summary>
    /// User-specified custom parameters.
    /// </summary>
    public CIMStringMap[] CustomParameters 
    {
      get
      {
        return _customParameters;
      }
      set
      {
        _customParameters = value;
        // Replacing the array raises a notification, but changing one element of the array in
        // place does not.
        RaisePropertyChanged(_xml_element_CustomParameters);
      }
    }
    /// <summary>
    /// Path to the Tile Profile file.
    /// </summary>
    public string URI 
    {
      get
      {
        return _uRI;
      }
      set
      {
        _uRI = value;
        RaisePropertyChanged(_xml_element_URI);
      }
    }

    #endregion

    #region Private Variables
    private const string _xml_element_CustomParameters = "CustomParameters";
    private const string _xml_element_URI = "URI";
    private const string _json_property_customParameters = "customParameters";
    private const string _json_property_uRI = "uRI";
    private CIMStringMap[] _customParameters;
    private string _uRI;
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
      if(reader.Name == _xml_element_CustomParameters) 
      {
          // The whole array is replaced by what is read from XML.
          _customParameters = reader.ReadCIMArrayElement<CIMStringMap>();
          return true;
      }
      else if(reader.Name == _xml_element_URI) 
      {
          _uRI = reader.ReadBasicElement<string>();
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
	    writer.WriteArrayElement(_xml_element_CustomParameters, _customParameters);
	    writer.WriteElement(_xml_element_URI, _uRI);
    }
    #endregion

    #region IJSONSerializable
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Each array element is written as a nested CIM object using the same settings.
      jObject.AddCIMObjectArrayProperty(_json_property_customParameters, _customParameters, settings);
      jObject.AddValueProperty(_json_property_uRI, _uRI);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // When the property is absent, the existing array is kept.
      jObject.TrySetCIMObjectArrayMember(_json_property_customParameters, ref _customParameters, settings);
      // The JSON name is "uRI", with a lower case u and upper case RI; stored JSON uses this exact
      // casing.
      jObject.TrySetSimpleMember(_json_property_uRI, ref _uRI);
    }

    /// <summary>
    /// Serializes a JSON string into a new CIMTiles3DDataConnection structure.
    /// </summary>
    /// <param name="json">The JSON string containing data to fill the new CIMTiles3DDataConnection.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>The new CIMTiles3DDataConnection, or null if the JSON string does not contain valid CIM
    /// data.</returns>
    public static CIMTiles3DDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTiles3DDataConnection>(json, settings);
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
    public CIMTiles3DDataConnection Clone()
    {
        return ProJsonUtils.Clone<CIMTiles3DDataConnection>(this);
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


      // The array is read through a ref, before the string, to match the write order.
      BinaryUtil.ReadCIMObjectArray<CIMStringMap>(ref _customParameters, reader);
      _uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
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

      // The write order is the array first, then the URI, and it must match Deserialize.
      BinaryUtil.WriteCIMObjectArray<CIMStringMap>(_customParameters, writer);
      BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a new CIMTiles3DDataConnection object with default values.
    /// </summary>
    public CIMTiles3DDataConnection() {}

    #endregion
    internal new static Guid CLSID { get; } = new Guid(0x28896BC5, 0xDB5A, 0x4CDC, 0x82, 0x2F, 0x70, 0x88, 0xAE, 0xC4, 0xC4, 0xEC);
  }
}
