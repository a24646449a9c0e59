/*
 * Holds the naming, location and metadata-source fields shared by definition objects, and carries
 * them through three serialization forms: XML elements, JSON properties and a binary stream. Each
 * reader and writer first hands off to the base class and then handles this class's seven fields,
 * so a derived class's fields come after these in every form. Property setters raise a change
 * notification keyed by the XML element name. The binary reader and writer must handle fields in
 * the same fixed order, because the stream carries no field names.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMDefinition describes the properties of a unique definition generic to all definition objects.
  /// Most definition objects will not support creation by the user, but can be retrieved from project content.
  /// </summary>
  public abstract class CIMDefinition : CIMObject
  {
    /// <summary>
    /// Instantiates a new instance of ArcGIS.Core.CIM.CIMDefinition.
    /// </summary>
    protected CIMDefinition() { }

    #region Private Members
    private string _name;
    private string _uRI;
    private string _sourceURI;
    private TimeInstant _sourceModifiedTime;
    private string _metadataURI;
    /// <summary>
    /// A freshly constructed object holds true here until a setter or a reader assigns it, unlike
    /// the other fields, which start at null.
    /// </summary>
    private bool _useSourceMetadata = true;
    private string _sourcePortalUrl;
    #endregion

    #region XML Element Constants
    /// <summary>
    /// These element names also serve as the property-change names in the setters, so renaming one
    /// changes both the XML tag and the notification that listeners receive.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_URI = "URI";
    private const string _xml_element_SourceURI = "SourceURI";
    private const string _xml_element_SourceModifiedTime = "SourceModifiedTime";
    private const string _xml_element_MetadataURI = "MetadataURI";
    private const string _xml_element_UseSourceMetadata = "UseSourceMetadata";
    private const string _xml_element_SourcePortalUrl = "SourcePortalUrl";
    #endregion  

    #region Properties

    /// <summary>
    /// The unique name for this CIMDefinition.
    /// </summary>
    public string Name { get { return _name; } set { _name = value; RaisePropertyChanged(_xml_element_Name); } }

    /// <summary>
    /// The unique URI for this CIMDefinition.
    /// </summary>
    public string URI { get { return _uRI; } set { _uRI = value; RaisePropertyChanged(_xml_element_URI); } }

    /// <summary>
    /// The source URI for this CIMDefinition.
    /// </summary>
    public string SourceURI { get { return _sourceURI; } set { _sourceURI = value; RaisePropertyChanged(_xml_element_SourceURI); } }

    /// <summary>
    /// The time when the data source was most recently modified; if not set, the last modified time is unknown.
    /// </summary>
    public TimeInstant SourceModifiedTime { get { return _sourceModifiedTime; } set { _sourceModifiedTime = value; RaisePropertyChanged(_xml_element_SourceModifiedTime); } }

    /// <summary>
    /// Not available in the SDK.
    /// </summary>
    public string MetadataURI { get { return _metadataURI; } set { _metadataURI = value; RaisePropertyChanged(_xml_element_MetadataURI); } }

    /// <summary>
    /// Not available in the SDK.
    /// </summary>
    public bool UseSourceMetadata { get { return _useSourceMetadata; } set { _useSourceMetadata = value; RaisePropertyChanged(_xml_element_UseSourceMetadata); } }

    /// <summary>
    /// Gets or sets the portal url this item is from.
    /// </summary>
    public string SourcePortalUrl { get { return _sourcePortalUrl; } set { _sourcePortalUrl = value; RaisePropertyChanged(_xml_element_SourcePortalUrl); } }
    #endregion

    #region XML Serializations
    /// <summary>
    /// Reads a CIMDefinition object from the specified XmlReader reader.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    /// <returns>True if reader.Name is supported, otherwise false.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at the current element, and true means it was
      // consumed. For example, on an element named "URI" the base returns false, the switch
      // matches, _uRI is assigned and true is returned.
      if (base.ReadXmlElement(reader))
        return true;
      switch (reader.Name)
      {
        case _xml_element_Name:
          // Readers assign the backing fields directly rather than through the properties, so
          // loading raises no change notifications.
          _name = reader.ReadBasicElement<string>();
          return true;
        case _xml_element_URI:
          _uRI = reader.ReadBasicElement<string>();
          return true;
        case _xml_element_SourceURI:
          _sourceURI = reader.ReadBasicElement<string>();
          return true;
        case _xml_element_SourceModifiedTime:
          // The modified time is a nested object and is read as an external element rather than as
          // a basic value.
          _sourceModifiedTime = reader.ReadExternalElement<TimeInstant>();
          return true;
        case _xml_element_MetadataURI:
          _metadataURI = reader.ReadBasicElement<string>();
          return true;
        case _xml_element_UseSourceMetadata:
          _useSourceMetadata = reader.ReadBasicElement<bool>();
          return true;
        case _xml_element_SourcePortalUrl:
          _sourcePortalUrl = reader.ReadBasicElement<string>();
          return true;
        // An unrecognized element name returns false so that a derived override or the caller can
        // deal with it.
        default:
          return false;
      }
    }

    /// <summary>
    /// Writes this CIMDefinition object to the specified XmlWriter.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written before this class's, matching the order in which fields are
      // layered.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_URI, _uRI);
      writer.WriteElement(_xml_element_SourceURI, _sourceURI);
      writer.WriteElement(_xml_element_SourceModifiedTime, _sourceModifiedTime);
      writer.WriteElement(_xml_element_MetadataURI, _metadataURI);
      writer.WriteElement(_xml_element_UseSourceMetadata, _useSourceMetadata);
      writer.WriteElement(_xml_element_SourcePortalUrl, _sourcePortalUrl);
    }
    #endregion

    #region Json Serializations
    /// <summary>
    /// The JSON names are camel-case and differ from the XML element names, so they are kept as a
    /// separate set of constants.
    /// </summary>
    private const string _json_property_name = "name";
    private const string _json_property_uRI = "uRI";
    private const string _json_property_sourceURI = "sourceURI";
    private const string _json_property_sourceModifiedTime = "sourceModifiedTime";
    private const string _json_property_metadataURI = "metadataURI";
    private const string _json_property_useSourceMetadata = "useSourceMetadata";
    private const string _json_property_sourcePortalUrl = "sourcePortalUrl";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, this._name, true);
      jObject.AddValueProperty(_json_property_uRI, this._uRI, true);
      jObject.AddValueProperty(_json_property_sourceURI, this._sourceURI, true);
      // The nested time object is added through the CIM-object path with the settings passed
      // along, rather than as a plain value.
      jObject.AddCIMObjectProperty(_json_property_sourceModifiedTime, this._sourceModifiedTime, settings);
      jObject.AddValueProperty(_json_property_metadataURI, this._metadataURI, true);
      jObject.AddValueProperty(_json_property_useSourceMetadata, this._useSourceMetadata, true, settings);
      jObject.AddValueProperty(_json_property_sourcePortalUrl, this._sourcePortalUrl, true);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each value is written through a ref straight into its backing field, bypassing the setters
      // and their notifications.
      jObject.TrySetSimpleMember<string>(_json_property_name, ref this._name);
      jObject.TrySetSimpleMember<string>(_json_property_uRI, ref this._uRI);
      jObject.TrySetSimpleMember<string>(_json_property_sourceURI, ref this._sourceURI);
      jObject.TrySetCIMObjectMember<TimeInstant>(_json_property_sourceModifiedTime, ref this._sourceModifiedTime, settings);
      jObject.TrySetSimpleMember<string>(_json_property_metadataURI, ref this._metadataURI);
      jObject.TrySetSimpleMember<bool>(_json_property_useSourceMetadata, ref this._useSourceMetadata);
      jObject.TrySetSimpleMember<string>(_json_property_sourcePortalUrl, ref this._sourcePortalUrl);

    }
    #endregion

    #region Binary serializations
    /// <summary>
    /// The read order must match the write order below exactly: name, URI, source URI, modified
    /// time, metadata URI, flag, portal URL. Moving or inserting a field on one side only shifts
    /// every later read.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _sourceURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The `as` cast gives null rather than throwing when the stored object is not a TimeInstant.
      _sourceModifiedTime = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      _metadataURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _useSourceMetadata = BinaryUtil.ReadVariantBool(reader, true);
      _sourcePortalUrl = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The writeCLSID argument is not used here, and the base is always told false. Any class
      // identifier must therefore be written by the concrete subclass before it calls this method,
      // as CIMPortalItem does with its CLSID.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_sourceURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      // The nested object goes through WriteCIMObject, paired with ReadCIMObject in Deserialize,
      // instead of the string writer used for the other fields.
      BinaryUtil.WriteCIMObject(_sourceModifiedTime, writer);
      BinaryUtil.WriteString(_metadataURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_useSourceMetadata, writer);
      BinaryUtil.WriteString(_sourcePortalUrl, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
