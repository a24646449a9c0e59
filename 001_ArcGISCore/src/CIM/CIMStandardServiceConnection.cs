using System;
using System.IO;
using System.Xml;
using From=ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// This class defines a service connection
  /// that connects to a spatial service on a web server. 
  /// </summary>
  /// 
  /// <remarks>
  /// This class is used to define the connection 
  /// to a network based spatial service. The connection
  /// consists of two parts, a service class and a 
  /// URI (or WMSLayer). The service class identifies
  /// the type of the service (Map, Geocode or 
  /// Geodata).  The URI (or WMSLayer) identifies the precise
  /// service.  For example, the WorldCities Map
  /// service has the service class of "map" and a URI
  /// pointing to its MapServer endpoint. 
  /// The ServiceProvider member is used to indicate
  /// the web server technology and determines the 
  /// protocol for communication.
  /// </remarks>
  public partial class CIMStandardServiceConnection : CIMServiceConnection
  {
    #region Public Properties

    /// <summary>
    /// The service provider ArcIMS, ESRI, or OGC.
    /// The combination of provider and type indicate
    /// the URL to communicate and protocol to use.
    /// </summary>
    public string ServiceProvider
    {
      get
      {
        return _serviceProvider;
      }
      set
      {
        _serviceProvider = value;
        // The notification name is the XML element name, so listeners and the XML format share one
        // string; renaming the constant changes both.
        RaisePropertyChanged(_xml_element_ServiceProvider);
      }
    }

    /// <summary>
    /// The service class, i.e. map, geocode or geodata.
    /// </summary>
    public string ServiceType
    {
      get
      {
        return _serviceType;
      }
      set
      {
        _serviceType = value;
        RaisePropertyChanged(_xml_element_ServiceType);
      }
    }
    /// <summary>
    /// A string (or fully qualified url) to a server.
    /// </summary>
    public string URL
    {
      get
      {
        return _uRL;
      }
      set
      {
        _uRL = value;
        RaisePropertyChanged(_xml_element_URL);
      }
    }
    /// <summary>
    /// The standard format for the culture (country and 
    /// language settings). 
    /// </summary>
    /// <remarks>
    /// Used by all Open GIS protocols. The format is 
    /// "ab-CD" where ab and CD are ISO standard strings
    /// for language and country. A null or empty string 
    /// will use the default culture.
    /// </remarks>
    public string Culture
    {
      get
      {
        return _culture;
      }
      set
      {
        _culture = value;
        RaisePropertyChanged(_xml_element_Culture);
      }
    }

    #endregion

    #region Private Variables
    /// <summary>
    /// XML element names and JSON property names are separate constants with different casing, so
    /// stored XML and JSON both depend on these exact strings.
    /// </summary>
    private const string _xml_element_ServiceProvider = "ServiceProvider";
    private const string _xml_element_ServiceType = "ServiceType";
    private const string _xml_element_URL = "URL";
    private const string _xml_element_Culture = "Culture";
    /// <summary>
    /// The JSON names are camel case while the XML names are Pascal case; keep each pair matched to
    /// its own format.
    /// </summary>
    private const string _json_property_serviceProvider = "serviceProvider";
    private const string _json_property_serviceType = "serviceType";
    private const string _json_property_url = "url";
    private const string _json_property_culture = "culture";
    private string _serviceProvider;
    private string _serviceType;
    private string _uRL;
    private string _culture;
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
      if(reader.Name == _xml_element_ServiceProvider) 
      {
          // Reading from XML assigns the field directly, so no property change notification is
          // raised while loading.
          _serviceProvider = reader.ReadBasicElement<string>();
          return true;
      }
      else if(reader.Name == _xml_element_ServiceType) 
      {
          _serviceType = reader.ReadBasicElement<string>();
          return true;
      }
      else if(reader.Name == _xml_element_URL) 
      {
          _uRL = reader.ReadBasicElement<string>();
          return true;
      }
      else if(reader.Name == _xml_element_Culture) 
      {
          _culture = reader.ReadBasicElement<string>();
          return true;
      }

      // Returning false tells the caller this element belongs to neither this class nor its base.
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
	    writer.WriteElement(_xml_element_ServiceProvider, _serviceProvider);
	    // The XML elements are written in the same order as the binary fields, after everything
	    // the base class writes.
	    writer.WriteElement(_xml_element_ServiceType, _serviceType);
	    writer.WriteElement(_xml_element_URL, _uRL);
	    writer.WriteElement(_xml_element_Culture, _culture);
    }
    #endregion

    #region IJSONSerializable
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_serviceProvider, _serviceProvider);
      jObject.AddValueProperty(_json_property_serviceType, _serviceType);
      jObject.AddValueProperty(_json_property_url, _uRL);
      jObject.AddValueProperty(_json_property_culture, _culture);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A member that is absent from the JSON leaves its field at its current value.
      jObject.TrySetSimpleMember(_json_property_serviceProvider, ref _serviceProvider);
      jObject.TrySetSimpleMember(_json_property_serviceType, ref _serviceType);
      jObject.TrySetSimpleMember(_json_property_url, ref _uRL);
      jObject.TrySetSimpleMember(_json_property_culture, ref _culture);
    }

    /// <summary>
    /// Serializes a JSON string into a new CIMStandardServiceConnection structure.
    /// </summary>
    /// <param name="json">The JSON string containing data to fill the new CIMStandardServiceConnection.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>The new CIMStandardServiceConnection, or null if the JSON string does not contain valid CIM
    /// data.</returns>
    public static CIMStandardServiceConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMStandardServiceConnection>(json, settings);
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
    public CIMStandardServiceConnection Clone()
    {
      // The copy is made through a JSON round trip, so any member not written by Serialize is not
      // carried into the copy.
      return ProJsonUtils.Clone<CIMStandardServiceConnection>(this);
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


      // The binary format has no field names, so these reads must stay in exactly the order and
      // count of the writes in Serialize.
      _serviceProvider = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _serviceType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _uRL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _culture = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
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
      // Only the outermost call writes the class id; the base is called with false so the id is
      // written once per object.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Any change to this field order, or a new field, changes the stored binary layout, and
      // Deserialize must change with it.
      BinaryUtil.WriteString(_serviceProvider, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_serviceType, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_uRL, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_culture, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a new CIMStandardServiceConnection object with default values.
    /// </summary>
    public CIMStandardServiceConnection() {}

    #endregion
    /// <summary>
    /// This id is written ahead of the binary data and hides the base class id, so every subclass
    /// identifies itself by its own value.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid(0xD89DDFCD, 0x73C8, 0x4E87, 0x9E, 0x39, 0x75, 0x32, 0xA8, 0x47, 0x96, 0x67);
  }
}
