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
  /// Defines the structure of an ogc API map tile service connection to an OGC web map service.
  /// </summary>
 public class CIMOGCAPIMapTilesServiceConnection : ProCoreCIM.CIMServiceConnection
    {
    #region XML element names
    /// <summary>
    /// The XML element names double as the property-change names raised by the setters, so renaming
    /// one changes both the stored XML and the notification that listeners receive.
    /// </summary>
    private const string _xml_element_LayerName = "LayerName";
    private const string _xml_element_Version = "Version";
    private const string _xml_element_ServerConnection = "ServerConnection";
    private const string _xml_element_Style = "Style";
    private const string _xml_element_ImageFormat = "ImageFormat";
    private const string _xml_element_TileMatrixSet = "TileMatrixSet";
    private const string _xml_element_CapabilitiesParameters = "CapabilitiesParameters";
    private const string _xml_element_TemplateUrl = "TemplateUrl";
    #endregion

    #region JSON Property names
    /// <summary>
    /// JSON property names are camel-cased and kept apart from the XML names; changing one breaks
    /// reading of JSON written earlier.
    /// </summary>
    private const string _json_property_layerName = "layerName";
    private const string _json_property_version = "version";
    private const string _json_property_serverConnection = "serverConnection";
    private const string _json_property_style = "style";
    private const string _json_property_imageFormat = "imageFormat";
    private const string _json_property_tileMatrixSet = "tileMatrixSet";
    private const string _json_property_capabilitiesParameters = "capabilitiesParameters";
    private const string _json_property_templateUrl = "templateUrl";
    #endregion

    #region Private members
    private string _layerName;
    private string _version;
    private ProCoreCIM.CIMInternetServerConnectionBase _serverConnection;
    private string _style;
    private string _imageFormat;
    private string _tileMatrixSet;
    private Dictionary<string, object> _capabilitiesParameters;
    private string _templateUrl;
    #endregion

    #region Constructors

    /// <summary>
    /// Creates a CIMOGCAPIMapTilesServiceConnection class with its default constructor
    /// </summary>
    public CIMOGCAPIMapTilesServiceConnection() { }

    /// <summary>
    /// The class identifier used for binary serialization.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("B4501A94-F62D-4793-91D5-BDC291393913");

    #endregion

    #region Member properties with property changed events
    /// <summary>
    /// Accesses the OWS layer name.
    /// </summary>
    public string LayerName
      {
      get
        {
        return _layerName;
        }
      set
        {
        // Setters store the value as given and always raise a change notification, even when the
        // new value equals the old one.
        _layerName = value;
        RaisePropertyChanged(_xml_element_LayerName);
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
    /// Accesses the OGC web service style.
    /// </summary>
    public string Style
      {
      get
        {
        return _style;
        }
      set
        {
        _style = value;
        RaisePropertyChanged(_xml_element_Style);
        }
      }

    /// <summary>
    /// Accesses the web image format returned from the service.
    /// </summary>
    public string ImageFormat
      {
      get
        {
        return _imageFormat;
        }
      set
        {
        _imageFormat = value;
        RaisePropertyChanged(_xml_element_ImageFormat);
        }
      }

    /// <summary>
    /// Accesses the tile matrix set.
    /// </summary>
    public string TileMatrixSet
      {
      get
        {
        return _tileMatrixSet;
        }
      set
        {
        _tileMatrixSet = value;
        RaisePropertyChanged(_xml_element_TileMatrixSet);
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
        // The incoming dictionary is copied, so later changes to the caller's dictionary do not
        // reach this object; null is kept as null. The getter returns the stored copy itself, so
        // edits through it raise no notification.
        _capabilitiesParameters = value == null ? null : new Dictionary<String, Object>(value);
        RaisePropertyChanged(_xml_element_CapabilitiesParameters);
        }
      }

    /// <summary>
    /// Accesses the web URL returned from the service.
    /// </summary>
    public string TemplateUrl
      {
      get
        {
        return _templateUrl;
        }
      set
        {
        _templateUrl = value;
        RaisePropertyChanged(_xml_element_TemplateUrl);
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
      // The base class gets the first chance at each element, so a base element with the same name
      // as one here is read by the base and never reaches these checks.
      if (base.ReadXmlElement(reader))
            {
          return true;
            }
        if (reader.Name == _xml_element_LayerName)
      {
        // Reading writes the fields directly, not the properties, so loading from XML raises no
        // change notifications.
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
        _serverConnection = reader.ReadCIMElement<ProCoreCIM.CIMInternetServerConnectionBase>();
        return true;
      }
        if (reader.Name == _xml_element_Style)
      {
        _style = reader.ReadBasicElement<string>();
        return true;
      }
        if (reader.Name == _xml_element_ImageFormat)
      {
        _imageFormat = reader.ReadBasicElement<string>();
        return true;
      }
        if (reader.Name == _xml_element_TileMatrixSet)
      {
        _tileMatrixSet = reader.ReadBasicElement<string>();
        return true;
      }
        if (reader.Name == _xml_element_CapabilitiesParameters)
      {
        _capabilitiesParameters = reader.ReadCIMPropertySetElement();
        return true;
      }
        if (reader.Name == _xml_element_TemplateUrl)
      {
        _templateUrl = reader.ReadBasicElement<string>();
        return true;
      }
      // Returning false hands an unknown element back to the caller, which lets older or newer
      // documents with extra elements still load.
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
      // Base elements are written before this class's elements; reading matches by name, so this
      // order only matters for consumers that expect it.
      base.WriteXmlElements(writer);
        writer.WriteElement<string>(_xml_element_LayerName, _layerName);
        writer.WriteElement<string>(_xml_element_Version, _version);
        // The server connection is written as a nested object, and the style element follows it in
        // the same sequence as the fields are declared.
        writer.WriteElement<ProCoreCIM.CIMInternetServerConnectionBase>(_xml_element_ServerConnection, _serverConnection); writer.WriteElement<string>(_xml_element_Style, _style);
        writer.WriteElement<string>(_xml_element_ImageFormat, _imageFormat);
        writer.WriteElement<string>(_xml_element_TileMatrixSet, _tileMatrixSet);
        writer.WritePropertySet(_xml_element_CapabilitiesParameters, _capabilitiesParameters);
        writer.WriteElement<string>(_xml_element_TemplateUrl, _templateUrl);
        }

    /// <summary>Called when [serialize].</summary>
    /// <param name="jObject">The <see cref="JObject" /> where the data is written.
    /// If this method is overridden at some point in the class hierarchy, the derived <see
    /// cref="ArcGIS.Core.CIM.CIMObject"/> should call the base implementation.</param>
    /// <param name="settings">The settings to control the serialization.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // JSON output starts with the base properties so one object holds the whole hierarchy.
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_layerName, _layerName);
      jObject.AddValueProperty(_json_property_version, _version);
      jObject.AddCIMObjectProperty(_json_property_serverConnection, _serverConnection, settings);
      jObject.AddValueProperty(_json_property_style, _style);
      jObject.AddValueProperty(_json_property_imageFormat, _imageFormat);
      jObject.AddValueProperty(_json_property_tileMatrixSet, _tileMatrixSet);
      jObject.AddDictionaryProperty(_json_property_capabilitiesParameters, _capabilitiesParameters, settings);
      jObject.AddValueProperty(_json_property_templateUrl, _templateUrl);
    }

    /// <summary>Called when [deserialize].</summary>
    /// <param name="jObject">The <see cref="JObject" /> where the data is read.
    /// If this method is overridden at some point in the class hierarchy, the derived <see
    /// cref="ArcGIS.Core.CIM.CIMObject"/> should call the base implementation.</param>
    /// <param name="settings">The settings to control the deserialization.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Each TrySet call changes its field only when its property is read from the JSON, so a
      // field whose property is missing keeps its current value.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<string>(_json_property_layerName, ref _layerName);
      jObject.TrySetSimpleMember<string>(_json_property_version, ref _version);
      jObject.TrySetCIMObjectMember<ProCoreCIM.CIMInternetServerConnectionBase>(_json_property_serverConnection, ref _serverConnection, settings);
      jObject.TrySetSimpleMember<string>(_json_property_style, ref _style);
      jObject.TrySetSimpleMember<string>(_json_property_imageFormat, ref _imageFormat);
      jObject.TrySetSimpleMember<string>(_json_property_tileMatrixSet, ref _tileMatrixSet);
      jObject.TrySetDictionaryMember(_json_property_capabilitiesParameters, ref _capabilitiesParameters, settings);
      jObject.TrySetSimpleMember<string>(_json_property_templateUrl, ref _templateUrl);
    }

    /// <summary>Converts the JSON string to a CIMOGCAPIMapTilesServiceConnection instance.</summary>
    /// <param name="json">The JSON string representation of a CIMOGCAPIMapTilesServiceConnection class.</param>
    /// <param name="settings">The settings to control the deserialization.</param>
    /// <returns>CIMOGCAPIMapTilesServiceConnection instance deserialized from the given JSON string.</returns>
    public static CIMOGCAPIMapTilesServiceConnection FromJson(string json, JsonDeserializationSettings settings = null) {
      return JsonUtils.FromJson<CIMOGCAPIMapTilesServiceConnection>(json, settings);
    }

    /// <summary>Converts this CIMOGCAPIMapTilesServiceConnection instance to its JSON string representation.</summary>
    /// <param name="settings">The settings to control the serialization.</param>
    /// <returns>JSON string representation of this CIMOGCAPIMapTilesServiceConnection instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Return a copy of this CIMOGCAPIMapTilesServiceConnection instance.</summary>
    /// <returns>Copy of this CIMOGCAPIMapTilesServiceConnection instance.</returns>
    public CIMOGCAPIMapTilesServiceConnection Clone() {
      // The copy is made through the serialization helper, so only state that is serialized is
      // carried into the clone.
      return ProJsonUtils.Clone(this);
    }

    /// <summary>This class has specific binary serialization logic -Deserialize can only be called during native construction.</summary>
    /// <param name="reader">The System.IO.BinaryReader.</param>
    internal override void Deserialize(System.IO.BinaryReader reader) {
      // The binary form has no names or markers: fields must be read in exactly the order
      // Serialize writes them, after the base fields. Adding, removing or reordering a field on
      // only one side shifts every later read.
      base.Deserialize(reader);
      _layerName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _version = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // A stored object that is not a CIMInternetServerConnectionBase becomes null here because of
      // the "as" cast, instead of throwing.
      _serverConnection = BinaryUtil.ReadCIMObject(reader) as ProCoreCIM.CIMInternetServerConnectionBase;
      _style = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _imageFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _tileMatrixSet = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The capabilities dictionary is replaced as a whole from the stream, with no copy step like
      // the one in the setter.
      _capabilitiesParameters = BinaryUtil.ReadPropertySet(reader);
      _templateUrl = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>This class has specific binary serialization logic -Serialize can only called during native construction.</summary>
    /// <param name="writer">The System.IO.BinaryWriter.</param>
    /// <param name="writeCLSID">true to write the CLSID.</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
      // The class identifier is written only for the outermost call, so a reader can pick the
      // concrete type before reading fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // The base is told not to write its own identifier, so the stream holds a single identifier
      // for the most derived type.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_layerName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_version, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_serverConnection, writer);
      BinaryUtil.WriteString(_style, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_imageFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_tileMatrixSet, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WritePropertySet(_capabilitiesParameters, writer);
      BinaryUtil.WriteString(_templateUrl, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion
    }
  }
