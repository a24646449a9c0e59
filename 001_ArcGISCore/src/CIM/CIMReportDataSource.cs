/*
 * Carries five report data source settings (a data connection, a definition query, an array of
 * report fields, a map member URI and a selection-set flag) and converts them to and from XML,
 * JSON and a binary stream. Each handler passes the inherited CIMObject state to the base class
 * before its own fields. Setters raise a change notification named after the XML element, while
 * the deserializers write the backing fields directly. The binary pair depends on a fixed field
 * order and on both sides using the same string length encoding.
 */
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class used to represent an abstract report data source.
  /// </summary>
  /// <remarks>
  /// available for use in 2.1+
  /// </remarks>
  public class CIMReportDataSource : CIMObject
  {
    #region Member Variables
    /// <summary>
    /// Each XML element name is also the property name reported by the matching setter's change
    /// notification.
    /// </summary>
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_DefinitionQuery = "DefinitionQuery";
    private const string _xml_element_Fields = "Fields";
    private const string _xml_element_MapMemberURI = "MapMemberURI";
    private const string _xml_element_UseSelectionSet = "UseSelectionSet";

    /// <summary>
    /// Camel-case keys used only by the JSON Serialize and Deserialize pair.
    /// </summary>
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_definitionQuery = "definitionQuery";
    private const string _json_property_fields = "fields";
    private const string _json_property_mapMemberURI = "mapMemberURI";
    private const string _json_property_useSelectionSet = "useSelectionSet";

    /// <summary>
    /// The binary reader sets this to null when the object it reads is not a CIMDataConnection,
    /// because it casts with as.
    /// </summary>
    private CIMDataConnection _dataConnection;
    private string _definitionQuery;
    private CIMReportField[] _fields;
    private string _mapMemberURI;
    /// <summary>
    /// No initializer, so it starts as false, which is also the default handed to the JSON writer.
    /// </summary>
    private bool _useSelectionSet;
    #endregion Member Variables
    #region Public Properties
    /// <summary>
    /// Define the data connection for the report data source.
    /// </summary>
    /// <remarks>
    /// available for use in 2.3+
    /// </remarks>
    public CIMDataConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>
    /// Returns the associated definition query for this report data source.
    /// </summary>
    public string DefinitionQuery
    {
      get
      {
        return _definitionQuery;
      }
      set
      {
        _definitionQuery = value;
        RaisePropertyChanged(_xml_element_DefinitionQuery);
      }
    }

    /// <summary>
    /// An array of report fields.
    /// </summary>
    public CIMReportField[] Fields
    {
      get
      {
        // Returns the stored array itself, so changes to its elements bypass the setter and raise
        // no notification.
        return _fields;
      }
      set
      {
        _fields = value;
        RaisePropertyChanged(_xml_element_Fields);
      }
    }

    /// <summary>
    /// Map URI which identifies the map member which is associated with the report source.
    /// </summary>
    public string MapMemberURI
    {
      get
      {
        return _mapMemberURI;
      }
      set
      {
        _mapMemberURI = value;
        RaisePropertyChanged(_xml_element_MapMemberURI);
      }
    }

    /// <summary>
    /// Sets if the report source uses a selection set.
    /// </summary>
    public bool UseSelectionSet
    {
      get
      {
        return _useSelectionSet;
      }
      set
      {
        _useSelectionSet = value;
        RaisePropertyChanged(_xml_element_UseSelectionSet);
      }
    }
    #endregion Public Properties

    #region Protected Methods
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class is asked first; only element names it does not handle reach the checks
      // below.
      if (base.ReadXmlElement(reader))
        return true;

      // Names are compared with string ==, which is exact and case-sensitive; a name matching none
      // of the five checks returns false so the caller can deal with it.
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = XmlReaderExtensions.ReadCIMElement<CIMDataConnection>(reader);
        return true;
      }
      if (reader.Name == _xml_element_DefinitionQuery)
      {
        _definitionQuery = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Fields)
      {
        _fields = XmlReaderExtensions.ReadCIMArrayElement<CIMReportField>(reader);
        return true;
      }
      if (reader.Name == _xml_element_MapMemberURI)
      {
        _mapMemberURI = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_UseSelectionSet)
      {
        _useSelectionSet = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Elements are written after the base elements in declaration order: connection, query,
      // fields, URI, flag.
      XmlWriterExtensions.WriteElement<CIMDataConnection>(writer, _xml_element_DataConnection, _dataConnection, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_DefinitionQuery, _definitionQuery, false);
      XmlWriterExtensions.WriteArrayElement<CIMReportField>(writer, _xml_element_Fields, _fields, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_MapMemberURI, _mapMemberURI, false);
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_UseSelectionSet, _useSelectionSet, false);
    }
    #endregion Protected Methods

    #region Internal Methods
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The connection and the fields array are given the serialization settings, while the two
      // strings use an AddValueProperty overload that takes true and no settings.
      Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_dataConnection, _dataConnection, settings);
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_definitionQuery, _definitionQuery, true);
      Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_fields, _fields, settings);
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_mapMemberURI, _mapMemberURI, true);
      // The flag's default here is false, matching the bool field's default value.
      Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_useSelectionSet, _useSelectionSet, false, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each helper writes through ref straight into the backing field, so deserializing raises no
      // property change notifications.
      Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMDataConnection>(jObject, _json_property_dataConnection, ref _dataConnection, settings);
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_definitionQuery, ref _definitionQuery);
      Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMReportField>(jObject, _json_property_fields, ref _fields, settings);
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_mapMemberURI, ref _mapMemberURI);
      Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_useSelectionSet, ref _useSelectionSet);
    }

    /// <summary>
    /// Construct a CIMReportDataSource from JSON.
    /// Returns null if the json is invalid.
    /// </summary>
    public static CIMReportDataSource FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.FromJson<CIMReportDataSource>(json, settings);
    }

    /// <summary>
    /// Serialize this CIMReportDataSource to JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this object and return as a new CIMReportDataSource instance.
    /// </summary>
    public CIMReportDataSource Clone()
    {
      return ProJsonUtils.Clone<CIMReportDataSource>(this);
    }

    /// <remarks>Internal use only. Subject to change without notice.</remarks>
    internal static System.Guid CLSID { get; } = new System.Guid(646402803U, (ushort)56363, (ushort)17011, (byte)180, (byte)71, (byte)73, (byte)229, (byte)87, (byte)230, (byte)207, (byte)221);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The as cast yields null instead of throwing if the stored object is a different CIM type.
      _dataConnection = Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      // Strings are read with the CharacterCount size type, the same one Serialize writes with; a
      // mismatch would misalign every field read after this one.
      _definitionQuery = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMReportField>(ref _fields, reader);
      _mapMemberURI = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The flag is read with BinaryUtil's variant-bool reader, the counterpart of
      // WriteVariantBool in Serialize.
      _useSelectionSet = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <remarks>Internal use only. Subject to change without notice.</remarks>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only when requested, and base.Serialize is given false, the same
      // flag this method uses to skip writing an identifier.
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      // This order must match Deserialize one for one: connection, query, fields, URI, then
      // selection flag.
      Core.Internal.CIM.BinaryUtil.WriteCIMObject(_dataConnection, writer);
      Core.Internal.CIM.BinaryUtil.WriteString(_definitionQuery, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMReportField>(_fields, writer);
      Core.Internal.CIM.BinaryUtil.WriteString(_mapMemberURI, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useSelectionSet, writer);
    }
    #endregion Internal Methods
  }
}
