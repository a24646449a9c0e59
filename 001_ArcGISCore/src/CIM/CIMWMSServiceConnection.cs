/*
 * Holds a layer name, a version string, a server connection object and two string-to-object
 * parameter dictionaries (capabilities and map parameters) on top of the base service connection's
 * state. It reads and writes them as XML, JSON and binary. Each path calls the base class first
 * and then handles the five local fields in the order LayerName, Version, ServerConnection,
 * CapabilitiesParameters, MapParameters. The binary reader uses that order alone to find each
 * field, so any field added or moved must be changed in Serialize and Deserialize together.
 * Setters replace the backing field and raise a notification named after the XML element, which
 * matches the property name.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared.Internal.CIM;//JsonSerializationSettings,JsonDeserializationSettings
using ArcGIS.Core.Internal.CIM;//JsonContainer

namespace ArcGIS.Core.CIM
{
  public class CIMWMSServiceConnection : ArcGIS.Core.CIM.CIMServiceConnection
  {
    #region Constructor
    public CIMWMSServiceConnection() : base()
    {
    }
    #endregion

    #region ReadWriteObject
    private const string _xml_element_LayerName = "LayerName";
    private const string _xml_element_Version = "Version";
    private const string _xml_element_ServerConnection = "ServerConnection";
    private const string _xml_element_CapabilitiesParameters = "CapabilitiesParameters";
    private const string _xml_element_MapParameters = "MapParameters";
    /// <summary>
    /// The base class is tried first, so inherited elements never reach the name checks below.
    /// Returns true once a local field has taken the element, and false for any other name.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) // loop up the inheritance chain
        return true;

      if (reader.Name == _xml_element_LayerName)
      {
        _layerName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Version)
      {
        _version = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ServerConnection)
      {
        _serverConnection = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMInternetServerConnectionBase>();
        return true;
      }
      if (reader.Name == _xml_element_CapabilitiesParameters)
      {
        _capabilitiesParameters = reader.ReadCIMPropertySetElement();
        return true;
      }
      if (reader.Name == _xml_element_MapParameters)
      {
        // MapParameters is read the same way as CapabilitiesParameters, and the result replaces
        // the field rather than merging with any entries already held.
        _mapParameters = reader.ReadCIMPropertySetElement();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); 

      // The element names written here are the constants ReadXmlElement matches on. Renaming one
      // side only would drop that field on the next read.
      writer.WriteElement(_xml_element_LayerName, _layerName, false);
      writer.WriteElement(_xml_element_Version, _version, false);
      writer.WriteElement(_xml_element_ServerConnection, _serverConnection, false);
      writer.WritePropertySet(_xml_element_CapabilitiesParameters, _capabilitiesParameters, false);
      writer.WritePropertySet(_xml_element_MapParameters, _mapParameters, false);
    }
    #endregion

    #region ReadWriteJson
    const string _json_property_layerName = "layerName";
    const string _json_property_version = "version";
    const string _json_property_serverConnection = "serverConnection";
    const string _json_property_capabilitiesParameters = "capabilitiesParameters";
    const string _json_property_mapParameters = "mapParameters";


    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_layerName, _layerName, true);
      jObject.AddValueProperty(_json_property_version, _version, true);
      jObject.AddCIMObjectProperty(_json_property_serverConnection, _serverConnection, settings);
      jObject.AddDictionaryProperty(_json_property_capabilitiesParameters, _capabilitiesParameters, settings);
      // Both dictionaries are written through the same settings as the nested server connection.
      // An empty dictionary and a null one are passed along as they are.
      jObject.AddDictionaryProperty(_json_property_mapParameters, _mapParameters, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each TrySet call looks up the key written by Serialize, so JSON property names must be
      // kept identical in both methods.
      jObject.TrySetSimpleMember(_json_property_layerName, ref _layerName);
      jObject.TrySetSimpleMember(_json_property_version, ref _version);
      jObject.TrySetCIMObjectMember(_json_property_serverConnection, ref _serverConnection, settings);
      jObject.TrySetDictionaryMember(_json_property_capabilitiesParameters, ref _capabilitiesParameters, settings);
      jObject.TrySetDictionaryMember(_json_property_mapParameters, ref _mapParameters, settings);
    }

    /// <summary>
		/// Create an instance of this class from a JSON string and optionally specify deserialization settings
		/// </summary>
		/// <returns> A <see cref="CIMWMSServiceConnection"/></returns>
    static public CIMWMSServiceConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMWMSServiceConnection>(json, settings);
    }

    /// <summary>
		/// Convert this object to a JSON string and optionally specify serialization settings
		/// </summary>
		/// <returns> JSON representation of this <see cref="CIMWMSServiceConnection"/> </returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone
    /// <summary>
		/// Deep clone operation for this object
		/// </summary>

		/// <returns> A deep copy of this <see cref="CIMWMSServiceConnection"/> </returns>
    public CIMWMSServiceConnection Clone()
    {
      return ProJsonUtils.Clone<CIMWMSServiceConnection>(this);
    }
    #endregion

    #region ReadWriteBinary
    internal static Guid CLSID { get; } = new Guid(2884009018u, 34737, 19260, 181, 80, 80, 215, 0, 97, 131, 22);

    /// <summary>
    /// The order must mirror Serialize exactly: base state, LayerName, Version, ServerConnection,
    /// CapabilitiesParameters, MapParameters. Swapping the two property-set reads would silently
    /// exchange their contents, because the two are stored in the same format.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _layerName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _version = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      // If the stored object is not a CIMInternetServerConnectionBase, the as cast gives null
      // rather than an exception.
      _serverConnection = reader.ReadCIMObject() as ArcGIS.Core.CIM.CIMInternetServerConnectionBase;
      _capabilitiesParameters = reader.ReadPropertySet();
      _mapParameters = reader.ReadPropertySet();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when writeCLSID is true. The base call receives false, so no
      // second GUID is emitted for the inherited part.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // The strings use CharacterCount here and in Deserialize; the two sides must use the same
      // size type for each field.
      BinaryUtil.WriteString(_layerName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_version, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_serverConnection, writer);
      BinaryUtil.WritePropertySet(_capabilitiesParameters, writer);
      BinaryUtil.WritePropertySet(_mapParameters, writer);
    }
    #endregion

    #region Properties
    private string _layerName;

    public string LayerName
    {
      get => _layerName;
      set { _layerName = value; RaisePropertyChanged(_xml_element_LayerName); }
    }
    private string _version;

    public string Version
    {
      get => _version;
      set { _version = value; RaisePropertyChanged(_xml_element_Version); }
    }
    private ArcGIS.Core.CIM.CIMInternetServerConnectionBase _serverConnection;

    public ArcGIS.Core.CIM.CIMInternetServerConnectionBase ServerConnection
    {
      get => _serverConnection;
      set { _serverConnection = value; RaisePropertyChanged(_xml_element_ServerConnection); }
    }
    private System.Collections.Generic.Dictionary<string, object> _capabilitiesParameters;

    public System.Collections.Generic.IDictionary<string, object> CapabilitiesParameters
    {
      get => _capabilitiesParameters;
      // A null value clears the field. Otherwise the entries are copied into a new Dictionary, so
      // the caller's dictionary can later change without affecting this object, although the
      // values are still shared references.
      set { _capabilitiesParameters = (value == null) ? null : new System.Collections.Generic.Dictionary<string, object>(value); RaisePropertyChanged(_xml_element_CapabilitiesParameters); }
    }
    private System.Collections.Generic.Dictionary<string, object> _mapParameters;

    public System.Collections.Generic.IDictionary<string, object> MapParameters
    {
      get => _mapParameters;
      // Same copy-on-set rule as CapabilitiesParameters. The two dictionaries are independent, so
      // assigning one never changes the other. The getter exposes the stored dictionary directly,
      // so changes made through it raise no notification.
      set { _mapParameters = (value == null) ? null : new System.Collections.Generic.Dictionary<string, object>(value); RaisePropertyChanged(_xml_element_MapParameters); }
    }
    #endregion
  }
}
