using System;
/*
 *
 *
 *  GENERATED CODE--DO NOT MODIFY - Re-run GenAPIs to update
 *
 *
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data; // enums
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ProCoreCIM = ArcGIS.Core.CIM;
using ProCoreInternalCIM = ArcGIS.Core.Internal.CIM;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
  {
  /// <summary>
  /// Defines the structure of an ogc API service connection to an OGC web service.
  /// </summary>
 public class CIMOGCAPIServiceConnection : ProCoreCIM.CIMServiceConnection
    {
    #region XML element names
    /// <summary>
    /// The XML element names are also the names passed to RaisePropertyChanged, so renaming one
    /// changes both the stored XML and the notification name.
    /// </summary>
    private const string _xml_element_ServiceName = "ServiceName";
    private const string _xml_element_Version = "Version";
    private const string _xml_element_ServerConnection = "ServerConnection";
    private const string _xml_element_CapabilitiesParameters = "CapabilitiesParameters";
    #endregion

    #region JSON Property names
    /// <summary>
    /// JSON names are camel-cased forms of the XML names; changing one stops reading of JSON that
    /// was already stored.
    /// </summary>
    private const string _json_property_serviceName = "serviceName";
    private const string _json_property_version = "version";
    private const string _json_property_serverConnection = "serverConnection";
    private const string _json_property_capabilitiesParameters = "capabilitiesParameters";
    #endregion

    #region Private members
    private string _serviceName;
    private string _version;
    private ProCoreCIM.CIMInternetServerConnectionBase _serverConnection;
    private Dictionary<string, object> _capabilitiesParameters;
    #endregion

    #region Constructors

    /// <summary>
    /// Creates a CIMOGCAPIServiceConnection class with its default constructor
    /// </summary>
    public CIMOGCAPIServiceConnection() { }

    /// <summary>
    /// The class identifier used for binary serialization.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("B97D3EE8-D422-46C5-A26B-48A777804B9A");

    #endregion

    #region Member properties with property changed events
    /// <summary>
    /// Accesses the OWS service name.
    /// </summary>
    public string ServiceName
      {
      get
        {
        return _serviceName;
        }
      set
        {
        _serviceName = value;
        RaisePropertyChanged(_xml_element_ServiceName);
        }
      }

    /// <summary>
    /// Accesses the OWS version.
    /// </summary>
    public string Version
      {
      get
        {
        return _version;
        }
      set
        {
        _version = value;
        RaisePropertyChanged(_xml_element_Version);
        }
      }

    /// <summary>
    /// Accesses the web service server connection.
    /// </summary>
    public ProCoreCIM.CIMInternetServerConnectionBase ServerConnection
      {
      get
        {
        return _serverConnection;
        }
      set
        {
        _serverConnection = value;
        RaisePropertyChanged(_xml_element_ServerConnection);
        }
      }

    /// <summary>
    /// Accesses the web service connection capabilities parameters.
    /// </summary>
    public IDictionary<String, Object> CapabilitiesParameters
      {
      get
        {
        return _capabilitiesParameters;
        }
      set
        {
        // The dictionary is copied on set so the caller's instance is not shared; null stays null.
        // The getter exposes the stored copy directly.
        _capabilitiesParameters = value == null ? null : new Dictionary<String, Object>(value);
        RaisePropertyChanged(_xml_element_CapabilitiesParameters);
        }
      }
#endregion

    #region Serialization/Deserialization

    /// <summary>Called when [read XML element].</summary>
    /// <param name="reader"><see cref="XmlReader" />, positioned at the start of the "element" named. The <see cref="Name" /> property of the <see cref="reader" /> should contain the element name
    /// to determine whether the element stored at this position is a native element that should be read by this method.
    /// If this method cannot read the element specified by the current reader position, it should forward the request to its base class implementation.</param>
    /// <returns>
    ///   <c>true</c> if the element at the current reader position was read, <c>false</c> otherwise.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
        {
      // The base class is asked first, so a base element with a matching name never reaches the
      // checks below.
      if (base.ReadXmlElement(reader))
            {
          return true;
            }
        if (reader.Name == _xml_element_ServiceName)
      {
        // Loading writes fields directly and raises no property-change notifications.
        _serviceName = reader.ReadBasicElement<string>();
        return true;
      }
        if (reader.Name == _xml_element_Version)
      {
        _version = reader.ReadBasicElement<string>();
        return true;
      }
        if (reader.Name == _xml_element_ServerConnection)
      {
        _serverConnection = reader.ReadCIMElement<ProCoreCIM.CIMInternetServerConnectionBase>();
        return true;
      }
        if (reader.Name == _xml_element_CapabilitiesParameters)
      {
        _capabilitiesParameters = reader.ReadCIMPropertySetElement();
        return true;
      }
      // An element not known here or in the base returns false, so the caller can skip it.
      return false;
        }

    /// <summary>Called when [write XML elements].</summary>
    /// <param name="writer">The <see cref="XmlWriter" /> where the data is written. At this point the current
    /// element will be the element to which all elements in this object belong.
    /// To write out this element, implementers or <see cref="ArcGIS.Core.CIM.CIMObject"/> classes should create
    /// a <see cref="System.Xml.XmlElement"/> and set the current element using the
    /// <see cref="System.Xml.XmlWriter" />.
    /// If this method is overridden at some point in the class hierarchy, the derived <see
    /// cref="ArcGIS.Core.CIM.CIMObject"/> should call the base implementation.</param>
    protected override void WriteXmlElements(XmlWriter writer)
        {
      base.WriteXmlElements(writer);
        writer.WriteElement<string>(_xml_element_ServiceName, _serviceName);
        writer.WriteElement<string>(_xml_element_Version, _version);
        writer.WriteElement<ProCoreCIM.CIMInternetServerConnectionBase>(_xml_element_ServerConnection, _serverConnection);
        writer.WritePropertySet(_xml_element_CapabilitiesParameters, _capabilitiesParameters);
        }

    /// <summary>Called when [serialize].</summary>
    /// <param name="jObject">The <see cref="JObject" /> where the data is written.
    /// If this method is overridden at some point in the class hierarchy, the derived <see
    /// cref="ArcGIS.Core.CIM.CIMObject"/> should call the base implementation.</param>
    /// <param name="settings">The settings to control the serialization.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_serviceName, _serviceName);
      jObject.AddValueProperty(_json_property_version, _version);
      jObject.AddCIMObjectProperty(_json_property_serverConnection, _serverConnection, settings);
      jObject.AddDictionaryProperty(_json_property_capabilitiesParameters, _capabilitiesParameters, settings);
    }

    /// <summary>Called when [deserialize].</summary>
    /// <param name="jObject">The <see cref="JObject" /> where the data is read.
    /// If this method is overridden at some point in the class hierarchy, the derived <see
    /// cref="ArcGIS.Core.CIM.CIMObject"/> should call the base implementation.</param>
    /// <param name="settings">The settings to control the deserialization.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // A field keeps its current value when its property is absent from the JSON.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<string>(_json_property_serviceName, ref _serviceName);
      jObject.TrySetSimpleMember<string>(_json_property_version, ref _version);
      jObject.TrySetCIMObjectMember<ProCoreCIM.CIMInternetServerConnectionBase>(_json_property_serverConnection, ref _serverConnection, settings);
      jObject.TrySetDictionaryMember(_json_property_capabilitiesParameters, ref _capabilitiesParameters, settings);
    }

    /// <summary>Converts the JSON string to a CIMOGCAPIServiceConnection instance.</summary>
    /// <param name="json">The JSON string representation of a CIMOGCAPIServiceConnection class.</param>
    /// <param name="settings">The settings to control the deserialization.</param>
    /// <returns>CIMOGCAPIServiceConnection instance deserialized from the given JSON string.</returns>
    public static CIMOGCAPIServiceConnection FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMOGCAPIServiceConnection>(json, settings);
    }

    /// <summary>Converts this CIMOGCAPIServiceConnection instance to its JSON string representation.</summary>
    /// <param name="settings">The settings to control the serialization.</param>
    /// <returns>JSON string representation of this CIMOGCAPIServiceConnection instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Return a copy of this CIMOGCAPIServiceConnection instance.</summary>
    /// <returns>Copy of this CIMOGCAPIServiceConnection instance.</returns>
    public CIMOGCAPIServiceConnection Clone() {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>This class has specific binary serialization logic -Deserialize can only be called during native construction.</summary>
    /// <param name="reader">The System.IO.BinaryReader.</param>
    internal override void Deserialize(System.IO.BinaryReader reader) {
      // Binary fields have no names or markers: the read order must match the write order in
      // Serialize exactly, after the base fields.
      base.Deserialize(reader);
      _serviceName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _version = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The "as" cast turns a stored object of another type into null instead of an exception.
      _serverConnection = BinaryUtil.ReadCIMObject(reader) as ProCoreCIM.CIMInternetServerConnectionBase;
      _capabilitiesParameters = BinaryUtil.ReadPropertySet(reader);
    }

    /// <summary>This class has specific binary serialization logic -Serialize can only called during native construction.</summary>
    /// <param name="writer">The System.IO.BinaryWriter.</param>
    /// <param name="writeCLSID">true to write the CLSID.</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      // Only the outermost call writes the class identifier; the base call below passes false so
      // the stream holds exactly one.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_serviceName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_version, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_serverConnection, writer);
      BinaryUtil.WritePropertySet(_capabilitiesParameters, writer);
    }

    #endregion
    }
  }
