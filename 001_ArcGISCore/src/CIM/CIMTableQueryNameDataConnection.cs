using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using JsonReader = Newtonsoft.Json.JsonReader;
using JsonWriter = Newtonsoft.Json.JsonWriter;

namespace ArcGIS.Core.CIM
{
  ///<summary>The Table Query Name data connection describes the database retrieval of a table query that has been saved with a name.</summary>
  public class CIMTableQueryNameDataConnection : CIMDataConnection
  {
    /// <summary>
    /// Every XML element name is also the name used in property-changed notifications for that
    /// member.
    /// </summary>
    private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
    private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
    private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
    private const string _xml_element_Dataset = "Dataset";
    private const string _xml_element_DatasetType = "DatasetType";
    private const string _xml_element_SubFields = "SubFields";
    private const string _xml_element_Tables = "Tables";
    private const string _xml_element_WhereClause = "WhereClause";
    private const string _xml_element_PrimaryKeyFields = "PrimaryKeyFields";
    private const string _xml_element_CopyLocally = "CopyLocally";
    private const string _xml_element_ShapeType = "ShapeType";
    private const string _xml_element_FeatureType = "FeatureType";
    private const string _xml_element_Extent = "Extent";
    private const string _xml_element_ShapeFieldName = "ShapeFieldName";

    /// <summary>
    /// JSON keys are stable format names; renaming one makes older documents lose that value on
    /// load.
    /// </summary>
    private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
    private const string _json_property_workspaceFactory = "workspaceFactory";
    private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
    private const string _json_property_dataset = "dataset";
    private const string _json_property_datasetType = "datasetType";
    private const string _json_property_subFields = "subFields";
    private const string _json_property_tables = "tables";
    private const string _json_property_whereClause = "whereClause";
    private const string _json_property_primaryKeyFields = "primaryKeyFields";
    private const string _json_property_copyLocally = "copyLocally";
    private const string _json_property_shapeType = "shapeType";
    private const string _json_property_featureType = "featureType";
    private const string _json_property_extent = "extent";
    private const string _json_property_shapeFieldName = "shapeFieldName";

    ///<summary>WorkspaceConnectionString: Property of CIMTableQueryNameDataConnection</summary>
    private string _workspaceConnectionString;

    ///<summary>A string of connection properties used to create a workspace.</summary>
    public string WorkspaceConnectionString
    {
      get { return _workspaceConnectionString; }
      set
      {
        _workspaceConnectionString = value;
        RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
      }
    }

    ///<summary>WorkspaceFactory: Property of CIMTableQueryNameDataConnection</summary>
    private WorkspaceFactory _workspaceFactory;

    ///<summary>The workspace factory used to create the workspace. Could be mdb or sde, etc.</summary>
    public WorkspaceFactory WorkspaceFactory
    {
      get { return _workspaceFactory; }
      set
      {
        _workspaceFactory = value;
        RaisePropertyChanged(_xml_element_WorkspaceFactory);
      }
    }

    ///<summary>CustomWorkspaceFactoryCLSID: Property of CIMTableQueryNameDataConnection</summary>
    private string _customWorkspaceFactoryCLSID;

    ///<summary>If the WorkspaceFactory is Custom, this string will contain the GUID of the custom workspace factory.</summary>
    public string CustomWorkspaceFactoryCLSID
    {
      get { return _customWorkspaceFactoryCLSID; }
      set
      {
        _customWorkspaceFactoryCLSID = value;
        RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
      }
    }

    ///<summary>Dataset: Property of CIMTableQueryNameDataConnection</summary>
    private string _dataset;

    ///<summary>The name of the dataset, this will not be a fully qualified name.</summary>
    public string Dataset
    {
      get { return _dataset; }
      set
      {
        _dataset = value;
        RaisePropertyChanged(_xml_element_Dataset);
      }
    }

    ///<summary>DatasetType: Property of CIMTableQueryNameDataConnection</summary>
    private esriDatasetType _datasetType;

    ///<summary>The type of the dataset; could be feature class, stand alone table, raster catalog, etc.</summary>
    public esriDatasetType DatasetType
    {
      get { return _datasetType; }
      set
      {
        _datasetType = value;
        RaisePropertyChanged(_xml_element_DatasetType);
      }
    }

    ///<summary>SubFields: Property of CIMTableQueryNameDataConnection</summary>
    private string _subFields;

    ///<summary>Which fields within the result set are to be extracted.</summary>
    public string SubFields
    {
      get { return _subFields; }
      set
      {
        _subFields = value;
        RaisePropertyChanged(_xml_element_SubFields);
      }
    }

    ///<summary>Tables: Property of CIMTableQueryNameDataConnection</summary>
    private string _tables;

    ///<summary>Which tables are involved in the query</summary>
    public string Tables
    {
      get { return _tables; }
      set
      {
        _tables = value;
        RaisePropertyChanged(_xml_element_Tables);
      }
    }

    ///<summary>WhereClause: Property of CIMTableQueryNameDataConnection</summary>
    private string _whereClause;

    ///<summary>Classic SQL where clause that will restrict the returns in the result set.</summary>
    public string WhereClause
    {
      get { return _whereClause; }
      set
      {
        _whereClause = value;
        RaisePropertyChanged(_xml_element_WhereClause);
      }
    }

    ///<summary>PrimaryKeyFields: Property of CIMTableQueryNameDataConnection</summary>
    private string _primaryKeyFields;

    ///<summary>Field string identifying which of the fields in the results resolves to a primary key (unique id)</summary>
    public string PrimaryKeyFields
    {
      get { return _primaryKeyFields; }
      set
      {
        _primaryKeyFields = value;
        RaisePropertyChanged(_xml_element_PrimaryKeyFields);
      }
    }

    ///<summary>CopyLocally: Property of CIMTableQueryNameDataConnection</summary>
    private bool _copyLocally;

    ///<summary>Indicates that the query result is to be copied locally.</summary>
    public bool CopyLocally
    {
      get { return _copyLocally; }
      set
      {
        _copyLocally = value;
        RaisePropertyChanged(_xml_element_CopyLocally);
      }
    }

    ///<summary>ShapeType: Property of CIMTableQueryNameDataConnection</summary>
    private mitaDorType _shapeType;

    ///<summary>If the dataset type is a feature class, this will tell the geometry type: point, polyline, polygon, etc.</summary>
    public mitaDorType ShapeType
    {
      get { return _shapeType; }
      set
      {
        _shapeType = value;
        RaisePropertyChanged(_xml_element_ShapeType);
      }
    }

    ///<summary>FeatureType: Property of CIMTableQueryNameDataConnection</summary>
    private esriFeatureType _featureType;

    ///<summary>If the dataset type is a feature class, this will tell what type of feature class: simple, annotation, etc.</summary>
    public esriFeatureType FeatureType
    {
      get { return _featureType; }
      set
      {
        _featureType = value;
        RaisePropertyChanged(_xml_element_FeatureType);
      }
    }

    ///<summary>Extent: Property of CIMTableQueryNameDataConnection</summary>
    private ArcGIS.Core.Geometry.Envelope _extent;

    ///<summary>If the dataset type is a feature class, this will tell what are the maximuum bounding coordinates.</summary>
    public ArcGIS.Core.Geometry.Envelope Extent
    {
      get { return _extent; }
      set
      {
        _extent = value;
        RaisePropertyChanged(_xml_element_Extent);
      }
    }

    ///<summary>ShapeFieldName: Property of CIMTableQueryNameDataConnection</summary>
    private string _shapeFieldName;

    ///<summary>If there is geometry, this will identify which of the fields is the geometry.</summary>
    public string ShapeFieldName
    {
      get { return _shapeFieldName; }
      set
      {
        _shapeFieldName = value;
        RaisePropertyChanged(_xml_element_ShapeFieldName);
      }
    }

    /// <summary>
    /// Reads the XML elements of the CIM type.
    /// </summary>
    /// <param name="reader">The XmlReader instance.</param>
    /// <returns>
    ///   <c>true</c> if current CIM element is consumed; otherwise, <c>false</c>.
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base data-connection elements are tried first; the fourteen elements below belong to
      // this type only.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_WorkspaceConnectionString)
      {
        _workspaceConnectionString = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_WorkspaceFactory)
      {
        // Enum-typed elements are parsed by ReadBasicElement into the enum type given.
        _workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>();
        return true;
      }

      if (reader.Name == _xml_element_CustomWorkspaceFactoryCLSID)
      {
        _customWorkspaceFactoryCLSID = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Dataset)
      {
        _dataset = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DatasetType)
      {
        _datasetType = reader.ReadBasicElement<esriDatasetType>();
        return true;
      }

      if (reader.Name == _xml_element_SubFields)
      {
        _subFields = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Tables)
      {
        _tables = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_WhereClause)
      {
        _whereClause = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_PrimaryKeyFields)
      {
        _primaryKeyFields = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_CopyLocally)
      {
        // CopyLocally is parsed as a boolean element.
        _copyLocally = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShapeType)
      {
        _shapeType = reader.ReadBasicElement<mitaDorType>();
        return true;
      }

      if (reader.Name == _xml_element_FeatureType)
      {
        _featureType = reader.ReadBasicElement<esriFeatureType>();
        return true;
      }

      if (reader.Name == _xml_element_Extent)
      {
        // The extent is a geometry, not a CIM object, so it uses the geometry reader and writer
        // rather than the CIM element path.
        _extent = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
        return true;
      }

      if (reader.Name == _xml_element_ShapeFieldName)
      {
        _shapeFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      // Any other element name is left for the caller.
      return false;
    }

    /// <summary>
    /// Specify the order of XML serialization
    /// </summary>
    /// <param name="writer">The XmlWriter instance.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // This is the XML write order. Reading matches by name, so reordering here changes the
      // output but not what can be read.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
      writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);
      writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
      writer.WriteElement(_xml_element_Dataset, _dataset);
      writer.WriteElement(_xml_element_DatasetType, _datasetType);
      writer.WriteElement(_xml_element_SubFields, _subFields);
      writer.WriteElement(_xml_element_Tables, _tables);
      writer.WriteElement(_xml_element_WhereClause, _whereClause);
      writer.WriteElement(_xml_element_PrimaryKeyFields, _primaryKeyFields);
      writer.WriteElement(_xml_element_CopyLocally, _copyLocally);
      writer.WriteElement(_xml_element_ShapeType, _shapeType);
      writer.WriteElement(_xml_element_FeatureType, _featureType);
      writer.WriteGeometryElement(_xml_element_Extent, _extent);
      writer.WriteElement(_xml_element_ShapeFieldName, _shapeFieldName);
    }

    /// <summary>
    /// Serializes the specified JSON object. (non-public method)
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <param name="settings">The JSON serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The true passed here applies to the string, which may be null.
      jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString, true);
      // Enums are stored in JSON as their member names, so renaming an enum member breaks loading
      // of saved JSON.
      jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
      jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, true);
      jObject.AddValueProperty(_json_property_dataset, _dataset, true);
      jObject[_json_property_datasetType] = _datasetType.ToString();
      jObject.AddValueProperty(_json_property_subFields, _subFields, true);
      jObject.AddValueProperty(_json_property_tables, _tables, true);
      jObject.AddValueProperty(_json_property_whereClause, _whereClause, true);
      jObject.AddValueProperty(_json_property_primaryKeyFields, _primaryKeyFields, true);
      // false is passed as the default value for CopyLocally.
      jObject.AddValueProperty(_json_property_copyLocally, _copyLocally, false, settings);
      jObject[_json_property_shapeType] = _shapeType.ToString();
      jObject[_json_property_featureType] = _featureType.ToString();
      // The extent goes through the external-object path, unlike the nested CIM objects.
      jObject.AddExternalObjectProperty(_json_property_extent, _extent, settings);
      jObject.AddValueProperty(_json_property_shapeFieldName, _shapeFieldName, true);
    }

    /// <summary>
    /// Deserializes the specified JSON object. (non-public method)
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each value is assigned only when its key is present. A missing key leaves the field as it
      // was, for example enum fields at their zero value on a new instance.
      jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
      // Enum members are parsed back from the names written by ToString in Serialize.
      jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
      jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
      jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
      jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
      jObject.TrySetSimpleMember(_json_property_subFields, ref _subFields);
      jObject.TrySetSimpleMember(_json_property_tables, ref _tables);
      jObject.TrySetSimpleMember(_json_property_whereClause, ref _whereClause);
      jObject.TrySetSimpleMember(_json_property_primaryKeyFields, ref _primaryKeyFields);
      jObject.TrySetSimpleMember(_json_property_copyLocally, ref _copyLocally);
      jObject.TrySetEnumMember(_json_property_shapeType, ref _shapeType);
      jObject.TrySetEnumMember(_json_property_featureType, ref _featureType);
      jObject.TrySetExternalObjectMember(_json_property_extent, ref _extent);
      jObject.TrySetSimpleMember(_json_property_shapeFieldName, ref _shapeFieldName);
    }

    /// <summary>
    /// Reads the object from a serialized JSON string representation.
    /// </summary>
    /// <param name="json">The JSON string representation.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <returns>The de-serialized object of this type.</returns>
    public static CIMTableQueryNameDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMTableQueryNameDataConnection>(json, settings);
    }

    /// <summary>
    /// Converts the object into its serialized JSON string representation.
    /// </summary>
    /// <param name="settings">The JSON serialization settings.</param>
    /// <returns>The serialized JSON string representation.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Makes a copy of the object.
    /// </summary>
    /// <returns>A deep copy of the object.</returns>
    public CIMTableQueryNameDataConnection Clone()
    {
      // The clone is produced through the JSON path, so the extent and all strings are carried by
      // their JSON forms.
      return ProJsonUtils.Clone<CIMTableQueryNameDataConnection>(this);
    }

    /// <summary>
    /// Reads the byte stream of the CIM type.
    /// </summary>
    /// <param name="reader">The BinaryReader instance, which contains the content of the byte stream.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // The binary layout is positional. Every read below must match the write order and width in
      // Serialize(BinaryWriter) exactly, or all later fields shift.
      base.Deserialize(reader);

      // All strings use a character-count length prefix, matching the writer.
      _workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // WorkspaceFactory is cast straight from the stored int with no translation, so its numeric
      // values must match those used in the stream.
      _workspaceFactory = (WorkspaceFactory) reader.ReadInt32();
      _customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // DatasetType, unlike WorkspaceFactory, goes through native-to-managed translation. The
      // writer applies the reverse translation, and the two must stay paired.
      _datasetType =
        (esriDatasetType) BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
      _subFields = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _tables = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _whereClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _primaryKeyFields = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The flag is stored as a variant boolean rather than a single byte. The second argument is
      // passed as true here.
      _copyLocally = BinaryUtil.ReadVariantBool(reader, true);
      // ShapeType is a raw int cast with no translation, the same as WorkspaceFactory.
      _shapeType = (mitaDorType) reader.ReadInt32();
      // FeatureType is translated, the same as DatasetType.
      _featureType =
        (esriFeatureType) BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriFeatureType));
      // The geometry is read through a ref argument.
      BinaryUtil.ReadGeometry(ref _extent, reader);
      _shapeFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Writes the CIM type to a byte stream.
    /// </summary>
    /// <param name="writer">The destination BinaryWriter type that receives the byte stream.</param>
    /// <param name="writeCLSID">Specify if the class identifier (CLSID) values are to be written in the output byte stream.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written once at the head of the object. The base is called with false so
      // it adds none of its own.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // for for now, assume all CIM object properties are packed into
      // a single byte stream. Currently we do not have mixed combination
      // of byte stream and properties.
      base.Serialize(writer, false);

      // This write order and the encoding of each field define the stored format.
      BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 stores the enum's underlying value as-is. The reader casts it back the
      // same way.
      writer.Write(Convert.ToInt32(_workspaceFactory));
      BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
      // This is translated from managed to native values, the inverse of what Deserialize applies.
      writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
      BinaryUtil.WriteString(_subFields, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_tables, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_whereClause, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_primaryKeyFields, writer, BinaryUtil.StringSizeType.CharacterCount);
      // This is written as a variant boolean to match ReadVariantBool.
      BinaryUtil.WriteVariantBool(_copyLocally, writer);
      writer.Write(Convert.ToInt32(_shapeType));
      // The native translation for FeatureType must mirror the read side.
      writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_featureType), typeof(esriFeatureType)));
      // The extent occupies this fixed position in the stream. ShapeFieldName follows it and must
      // stay last.
      BinaryUtil.WriteGeometry(_extent, writer);
      BinaryUtil.WriteString(_shapeFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #region properties implementation

    #endregion properties implementation

    #region construtor implementations

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMTableQueryNameDataConnection"/> class.
    /// </summary>
    public CIMTableQueryNameDataConnection()
    {
    }

    #endregion construtor implementations

    /// <summary>
    /// The internal unique class identifier (CLSID) for byte stream read/write purpose
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("906244F9-A059-4764-94C4-AF6E09C8EE4C");
  }
}
