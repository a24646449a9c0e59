/*
 * Holds a layer name, a version string, a server connection object and a string-to-object
 * parameter dictionary on top of the base service connection's state. It reads and writes these in
 * XML, JSON and binary forms. Each form calls the base implementation first and then handles the
 * local fields in the order LayerName, Version, ServerConnection, CapabilitiesParameters. The
 * binary form depends on that order alone, so Deserialize and Serialize must be kept in step.
 * Setters raise change notifications using the XML element names, which are the same as the
 * property names.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared.Internal.CIM;//JsonSerializationSettings,JsonDeserializationSettings
using ArcGIS.Core.Internal.CIM;//JsonContainer

namespace ArcGIS.Core.CIM
{
  public class CIMWFSServiceConnection : ArcGIS.Core.CIM.CIMServiceConnection
  {
    #region Constructor
    public CIMWFSServiceConnection() : base()
    {
    }
    #endregion

    #region ReadWriteObject
    private const string _xml_element_LayerName = "LayerName";
    private const string _xml_element_Version = "Version";
    private const string _xml_element_ServerConnection = "ServerConnection";
    private const string _xml_element_CapabilitiesParameters = "CapabilitiesParameters";
    /// <summary>
    /// The base class gets the element first. A name that none of the four branches matches returns
    /// false and is left to the caller.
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
        // The property set that is read replaces the field outright; it is not merged with any
        // entries already held.
        _capabilitiesParameters = reader.ReadCIMPropertySetElement();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); 

      // Written in the same order and under the same names that ReadXmlElement recognises,
      // following the elements the base class writes.
      writer.WriteElement(_xml_element_LayerName, _layerName, false);
      writer.WriteElement(_xml_element_Version, _version, false);
      writer.WriteElement(_xml_element_ServerConnection, _serverConnection, false);
      writer.WritePropertySet(_xml_element_CapabilitiesParameters, _capabilitiesParameters, false);
    }
    #endregion

    #region ReadWriteJson
    const string _json_property_layerName = "layerName";
    const string _json_property_version = "version";
    const string _json_property_serverConnection = "serverConnection";
    const string _json_property_capabilitiesParameters = "capabilitiesParameters";


    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_layerName, _layerName, true);
      jObject.AddValueProperty(_json_property_version, _version, true);
      jObject.AddCIMObjectProperty(_json_property_serverConnection, _serverConnection, settings);
      jObject.AddDictionaryProperty(_json_property_capabilitiesParameters, _capabilitiesParameters, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each JSON key here must match the key written by Serialize above; a key spelled
      // differently on one side would not survive a JSON round trip.
      jObject.TrySetSimpleMember(_json_property_layerName, ref _layerName);
      jObject.TrySetSimpleMember(_json_property_version, ref _version);
      jObject.TrySetCIMObjectMember(_json_property_serverConnection, ref _serverConnection, settings);
      jObject.TrySetDictionaryMember(_json_property_capabilitiesParameters, ref _capabilitiesParameters, settings);
    }

    /// <summary>
		/// Create an instance of this class from a JSON string and optionally specify deserialization settings
		/// </summary>
		/// <returns> A <see cref="CIMWFSServiceConnection"/></returns>
    static public CIMWFSServiceConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMWFSServiceConnection>(json, settings);
    }

    /// <summary>
		/// Convert this object to a JSON string and optionally specify serialization settings
		/// </summary>
		/// <returns> JSON representation of this <see cref="CIMWFSServiceConnection"/> </returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone
    /// <summary>
		/// Deep clone operation for this object
		/// </summary>

		/// <returns> A deep copy of this <see cref="CIMWFSServiceConnection"/> </returns>
    public CIMWFSServiceConnection Clone()
    {
      return ProJsonUtils.Clone<CIMWFSServiceConnection>(this);
    }
    #endregion

    #region ReadWriteBinary
    internal static Guid CLSID { get; } = new Guid(837176915u, 29633, 19209, 159, 243, 13, 189, 21, 222, 2, 77);

    /// <summary>
    /// Fields must be read in the same order and with the same formats that Serialize uses: base
    /// state, two strings, one CIM object, one property set.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The CharacterCount size type must match the one WriteString uses for this field, or the
      // string length is taken wrongly and every later field shifts.
      _layerName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _version = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      // The as cast yields null instead of throwing when the stored object is not a
      // CIMInternetServerConnectionBase, which leaves ServerConnection null.
      _serverConnection = reader.ReadCIMObject() as ArcGIS.Core.CIM.CIMInternetServerConnectionBase;
      _capabilitiesParameters = reader.ReadPropertySet();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID. The base call passes false, so a single GUID
      // comes before all the field data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_layerName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_version, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_serverConnection, writer);
      BinaryUtil.WritePropertySet(_capabilitiesParameters, writer);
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
      // The setter copies the entries into a new Dictionary, so later adds or removes on the
      // caller's dictionary do not reach this object. The values themselves are shared, not
      // copied, and null stays null. The getter returns the internal dictionary itself, so edits
      // made through it raise no notification.
      set { _capabilitiesParameters = (value == null) ? null : new System.Collections.Generic.Dictionary<string, object>(value); RaisePropertyChanged(_xml_element_CapabilitiesParameters); }
    }
    #endregion
  }
}
