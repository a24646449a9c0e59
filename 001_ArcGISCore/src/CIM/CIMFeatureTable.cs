using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a feature table.
  /// </summary>  
  [CIMDefinitionCodeGen(),ClassInterface(ClassInterfaceType.None), Guid(ClassGuids.CIMFeatureTable)]
  public class CIMFeatureTable : CIMDisplayTable
  {
    #region Constructors
    /// <summary>
    /// Constructs a new instance of a <see cref="CIMFeatureTable"/> object.
    /// </summary>
    public CIMFeatureTable() { }
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets the database connection.
    /// </summary>
    /// <value>
    /// The database connection.
    /// </value>
    public CIMDataConnection DataConnection
    {
      get { return _dataConnection; }
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }
    /// <summary>
    /// May be null; the XML, JSON and binary writers all receive the field unchanged.
    /// </summary>
    private CIMDataConnection _dataConnection;

    /// <summary>
    /// Gets or sets the spatial searching area.
    /// </summary>
    /// <value>
    /// A geographic area.
    /// </value>
    public ArcGIS.Core.Geometry.Envelope StudyArea
    {
      get { return _studyArea; }
      set
      {
        _studyArea = value;
        RaisePropertyChanged(_xml_element_StudyArea);
      }
    }
    private ArcGIS.Core.Geometry.Envelope _studyArea;

    /// <summary>
    /// Gets or sets the spatial searching study area spatial relationship.
    /// </summary>
    /// <value>
    /// The spatial relationship.
    /// </value>
    public ArcGIS.Core.CIM.esriSpatialRelEnum StudyAreaSpatialRel
    {
      get { return _studyAreaSpatialRel; }
      set
      {
        _studyAreaSpatialRel = value;
        RaisePropertyChanged(_xml_element_StudyAreaSpatialRel);
      }
    }
    private esriSpatialRelEnum _studyAreaSpatialRel;

    /// <summary>
    /// Gets or sets the order of how the table is to be queried.
    /// </summary>
    /// <value>The search order.
    /// </value>
    public ArcGIS.Core.CIM.esriSearchOrder SearchOrder
    {
      get { return _searchOrder; }
      set
      {
        _searchOrder = value;
        RaisePropertyChanged(_xml_element_SearchOrder);
      }
    }
    private esriSearchOrder _searchOrder;

    /// <summary>
    /// Gets or sets whether the data source is licensed.
    /// </summary>
    /// <value>
    /// Whether licenses are needed to access the data from the datasource.
    /// </value>
    public bool IsLicensedDataSource
    {
      get { return _isLicensedDataSource; }
      set
      {
        _isLicensedDataSource = value;
        RaisePropertyChanged(_xml_element_IsLicensedDataSource);
      }
    }
    private bool _isLicensedDataSource;

    /// <summary>
    /// Gets or sets the definition set URI.
    /// </summary>
    /// <value>
    /// Part of a datasource's metadata. It describes the source of the definition of objects in this feature table.
    /// </value>
    public string DefinitionSetURI
    {
      get { return _definitionSetURI; }
      set
      {
        _definitionSetURI = value;
        RaisePropertyChanged(_xml_element_DefinitionSetURI);
      }
    }
    private string _definitionSetURI;

    #endregion Properties

    #region ReadXml
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_StudyArea = "StudyArea";
    private const string _xml_element_StudyAreaSpatialRel = "StudyAreaSpatialRel";
    private const string _xml_element_SearchOrder = "SearchOrder";
    private const string _xml_element_IsLicensedDataSource = "IsLicensedDataSource";
    private const string _xml_element_DefinitionSetURI = "DefinitionSetURI";

    /// <summary>
    /// Reads the xml element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>
    /// <c>true</c> if reader knew the element; otherwise <c>false</c>
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_DataConnection)
      {
        // Read as a CIM element so that the concrete subclass of CIMDataConnection stored in the
        // XML is restored.
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_StudyArea)
      {
        // The envelope is read through the geometry reader, not the CIM object reader, since it is
        // a geometry type.
        _studyArea = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
        return true;
      }
      if (reader.Name == _xml_element_StudyAreaSpatialRel)
      {
        _studyAreaSpatialRel = reader.ReadBasicElement<esriSpatialRelEnum>();
        return true;
      }
      if (reader.Name == _xml_element_SearchOrder)
      {
        _searchOrder = reader.ReadBasicElement<esriSearchOrder>();
        return true;
      }
      if (reader.Name == _xml_element_IsLicensedDataSource)
      {
        _isLicensedDataSource = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DefinitionSetURI)
      {
        _definitionSetURI = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }
    #endregion ReadXml

    #region WriteXml
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
      writer.WriteGeometryElement(_xml_element_StudyArea, _studyArea, false);
      writer.WriteElement(_xml_element_StudyAreaSpatialRel, _studyAreaSpatialRel, false);
      writer.WriteElement(_xml_element_SearchOrder, _searchOrder, false);
      writer.WriteElement(_xml_element_IsLicensedDataSource, _isLicensedDataSource, false);
      writer.WriteElement(_xml_element_DefinitionSetURI, _definitionSetURI, false);
    }
    #endregion WriteXml

    #region Json Serialization

    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_studyArea = "studyArea";
    private const string _json_property_studyAreaSpatialRel ="studyAreaSpatialRel";
    private const string _json_property_searchOrder = "searchOrder";
    private const string _json_property_isLicensedDataSource = "isLicensedDataSource";
    private const string _json_property_definitionSetURI = "definitionSetURI";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddExternalObjectProperty(_json_property_studyArea, _studyArea, settings);
      // Both enums are written by name; renaming a member of esriSpatialRelEnum or esriSearchOrder
      // changes what is stored.
      jObject[_json_property_studyAreaSpatialRel] = _studyAreaSpatialRel.ToString();
      jObject[_json_property_searchOrder] = _searchOrder.ToString();
      // The third argument differs from the definition set URI below; bools and strings here pass
      // different flags to AddValueProperty.
      jObject.AddValueProperty(_json_property_isLicensedDataSource, _isLicensedDataSource, false, settings);
      jObject.AddValueProperty(_json_property_definitionSetURI, _definitionSetURI, true);
    }

    #endregion Json Serialization

    #region Json Deserialization

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember<CIMDataConnection>(_json_property_dataConnection, ref _dataConnection, settings);
      // The envelope is handled as an external object, in keeping with AddExternalObjectProperty
      // on the write side.
      jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Envelope>(_json_property_studyArea, ref _studyArea);
      jObject.TrySetEnumMember<esriSpatialRelEnum>(_json_property_studyAreaSpatialRel, ref _studyAreaSpatialRel);
      jObject.TrySetEnumMember<esriSearchOrder>(_json_property_searchOrder, ref _searchOrder);
      jObject.TrySetSimpleMember<bool>(_json_property_isLicensedDataSource, ref _isLicensedDataSource);
      jObject.TrySetSimpleMember<string>(_json_property_definitionSetURI, ref _definitionSetURI);
    }

    /// <summary>
    /// Create an object from the JSON string provided.
    /// </summary>
    /// <param name="json">The JSON string representing the object.</param>
    /// <param name="settings">(Optional) The settings.</param>
    /// <returns>An instances of the object.</returns>
    public new static CIMFeatureTable FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFeatureTable>(json, settings);
    }

    /// <summary>
    /// Serialize the element instance to JSON.
    /// </summary>
    /// <param name="settings">(Optional) The serialization settings.</param>
    /// <returns>The element instance as JSON.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    #endregion JSon Deserialization

    #region Duplicating
    /// <summary>
    /// Create a deep copy (clone) of this instance.
    /// </summary>
    public new CIMFeatureTable Clone()
    {
      // Cloning goes through JSON, so the data connection and study area are rebuilt rather than
      // shared with the source.
      return ProJsonUtils.Clone<CIMFeatureTable>(this);
    }
    #endregion

    #region Binary Deserialization

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // A stored object that is not a CIMDataConnection becomes null here instead of raising an
      // error.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      // Passed by reference so the geometry reader can fill or replace the existing envelope.
      BinaryUtil.ReadGeometry(ref _studyArea, reader);
      _studyAreaSpatialRel = (esriSpatialRelEnum)reader.ReadInt32();
      _searchOrder = (esriSearchOrder)reader.ReadInt32();
      // The second argument is given as true here, as it is for every variant bool read in these
      // files.
      _isLicensedDataSource = BinaryUtil.ReadVariantBool(reader, true);
      _definitionSetURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion Binary Deserialization

    #region Persistence Type 
    static internal Guid CLSID { get; } = new Guid(3926617108, 64863, 20337, 160, 24, 12, 141, 152, 27, 252, 180);
    #endregion Persistence Type
    #region Binary Serialization
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base table state is written before this class's fields, and Deserialize reads it back
      // in the same order.
      base.Serialize(writer, false);

      // The write order must match Deserialize exactly: connection, envelope, relation, search
      // order, license flag, then URI.
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteGeometry(_studyArea, writer);
      writer.Write(Convert.ToInt32(_studyAreaSpatialRel));
      writer.Write(Convert.ToInt32(_searchOrder));
      BinaryUtil.WriteVariantBool(_isLicensedDataSource, writer);
      BinaryUtil.WriteString(_definitionSetURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion Binary Serialization
  }
}
