using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Connection to a sql query based dataset.
	/// </summary>
	public class CIMSqlQueryDataConnection : CIMDataConnection
	{
		#region XML Constants
		/// <summary>
		/// These names are used both as XML element names and as property-changed names. Changing
		/// one breaks reading existing XML.
		/// </summary>
		private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
		private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
		private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
		private const string _xml_element_Dataset = "Dataset";
		private const string _xml_element_DatasetType = "DatasetType";
		private const string _xml_element_SqlQuery = "SqlQuery";
		private const string _xml_element_Srid = "Srid";
		private const string _xml_element_SpatialReference = "SpatialReference";
		private const string _xml_element_OIDFields = "OIDFields";
		private const string _xml_element_GeometryType = "GeometryType";
		private const string _xml_element_Extent = "Extent";
		private const string _xml_element_QueryFields = "QueryFields";
		private const string _xml_element_SpatialStorageType = "SpatialStorageType";
		private const string _xml_element_SridType = "SridType";
		private const string _xml_element_SpatialIndexDimension = "SpatialIndexDimension";
		private const string _xml_element_IsTableBased = "IsTableBased";
		private const string _xml_element_MaterializedViewProperties = "MaterializedViewProperties";
		private const string _xml_element_MappedOIDFieldLength = "MappedOIDFieldLength";
		#endregion // XML Constants

		#region JSON Constants
		/// <summary>
		/// These JSON property names must match between Serialize(JObject) and
		/// Deserialize(JObject).
		/// </summary>
		private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
		private const string _json_property_workspaceFactory = "workspaceFactory";
		private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
		private const string _json_property_dataset = "dataset";
		private const string _json_property_datasetType = "datasetType";
		private const string _json_property_sqlQuery = "sqlQuery";
		private const string _json_property_srid = "srid";
		private const string _json_property_spatialReference = "spatialReference";
		private const string _json_property_oIDFields = "oIDFields";
		private const string _json_property_geometryType = "geometryType";
		private const string _json_property_extent = "extent";
		private const string _json_property_queryFields = "queryFields";
		private const string _json_property_spatialStorageType = "spatialStorageType";
		private const string _json_property_sridType = "sridType";
		private const string _json_property_spatialIndexDimension = "spatialIndexDimension";
		private const string _json_property_isTableBased = "isTableBased";
		private const string _json_property_materializedViewProperties = "materializedViewProperties";
		private const string _json_property_mappedOIDFieldLength = "mappedOIDFieldLength";
		#endregion // JSON Constants


		#region Member Variables
		private string _workspaceConnectionString = null;
		private WorkspaceFactory _workspaceFactory;
		private string _customWorkspaceFactoryCLSID = null;
		private string _dataset = null;
		/// <summary>
		/// This field starts at the enum's zero value until a reader or setter assigns it.
		/// </summary>
		private esriDatasetType _datasetType;
		private string _sqlQuery = null;
		private string _srid = null;
		private ArcGIS.Core.Geometry.SpatialReference _spatialReference = null;
		private string _oIDFields = null;
		/// <summary>
		/// This field starts at the enum's zero value. The property documentation gives
		/// mitaDorNull for tables.
		/// </summary>
		private mitaDorType _geometryType;
		private ArcGIS.Core.Geometry.Envelope _extent = null;
		private ArcGIS.Core.Internal.CIM.Fields _queryFields = null;
		/// <summary>
		/// Zero is the default, and Serialize(JObject) passes 0 as the default value for this
		/// member and the next two.
		/// </summary>
		private int _spatialStorageType = 0;
		private int _sridType = 0;
		private int _spatialIndexDimension = 0;
		private bool _isTableBased = false;
		private CIMMaterializedViewProperties _materializedViewProperties = null;
		/// <summary>
		/// OID64Bit is the default when no source supplies a value. The binary reader always
		/// overwrites it.
		/// </summary>
		private MappedOIDFieldType _mappedOIDFieldLength = MappedOIDFieldType.OID64Bit;
		#endregion // Member Variables

		#region CIM Constructors
		/// <summary>
		/// Constructs an instance of CIMSqlQueryDataConnection.
		/// </summary>
		public CIMSqlQueryDataConnection()
		{
		}
		#endregion // CIM Constructors

		#region CIM Properties
		/// <summary>
		/// Workspace connection string. This string is composed of connection properties, each of which have a value.
		/// The properties are separated by semi colons.
		/// </summary>
		public string WorkspaceConnectionString
		{
			get 
			{
				return _workspaceConnectionString;
			}
			set
			{
				_workspaceConnectionString = value;
				// The XML element name is used as the changed-property name, and it equals the
				// property name. Renaming the constant changes both the XML and the notification.
				RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
			}
		}

		/// <summary>
		/// Workspace factory enum value that specifies a factory class to create a Geodatabase Workspace object.
		/// Use a generic OLEDB Workspace factory type to connect to any OLE DB data source regardless of vendor.
		/// Use a generic ODBC Workspace factory type to support any ODBC connection.
		/// </summary>
		public WorkspaceFactory WorkspaceFactory
		{
			get 
			{
				return _workspaceFactory;
			}
			set
			{
				_workspaceFactory = value;
				RaisePropertyChanged(_xml_element_WorkspaceFactory);
			}
		}

		/// <summary>
		/// If a custom workspace factory is being used, the CLSID GUID is stored here.
		/// </summary>
		public string CustomWorkspaceFactoryCLSID
		{
			get 
			{
				return _customWorkspaceFactoryCLSID;
			}
			set
			{
				_customWorkspaceFactoryCLSID = value;
				RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
			}
		}

		/// <summary>
		/// This is the name of the dataset that will be created in the workspace defined by the workspaceConnectionString.
		/// The name can have path components, for example dataset may contain something like: foldername\dataset_name.
		/// </summary>
		public string Dataset
		{
			get 
			{
				return _dataset;
			}
			set
			{
				_dataset = value;
				RaisePropertyChanged(_xml_element_Dataset);
			}
		}

		/// <summary>
		/// Describes the dataset type. Must support esriDTTable or esriDTFeatureClass.
		/// </summary>
		public esriDatasetType DatasetType
		{
			get 
			{
				return _datasetType;
			}
			set
			{
				_datasetType = value;
				RaisePropertyChanged(_xml_element_DatasetType);
			}
		}

		/// <summary>
		/// A Sql query expression.
		/// </summary>
		public string SqlQuery
		{
			get 
			{
				return _sqlQuery;
			}
			set
			{
				_sqlQuery = value;
				RaisePropertyChanged(_xml_element_SqlQuery);
			}
		}

		/// <summary>
		/// The current srid (or wkid) value.
		/// Can be set to a value different than the initial value to change the reference.
		/// In this case the underlying spatial reference will also be changed to the appropriate value.
		/// This never affects the initial reference (used for identification purpose).
		/// </summary>
		public string Srid
		{
			get 
			{
				return _srid;
			}
			set
			{
				_srid = value;
				RaisePropertyChanged(_xml_element_Srid);
			}
		}

		/// <summary>
		/// The spatial reference. This is used when the underlying reference is changed (by changing the srid). 
		/// </summary>
		public ArcGIS.Core.Geometry.SpatialReference SpatialReference
		{
			get 
			{
				return _spatialReference;
			}
			set
			{
				_spatialReference = value;
				RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}

		/// <summary>
		/// OID field seperated by ;   e.g. fid;oid2;oid3
		/// </summary>
		public string OIDFields
		{
			get 
			{
				return _oIDFields;
			}
			set
			{
				_oIDFields = value;
				RaisePropertyChanged(_xml_element_OIDFields);
			}
		}

		/// <summary>
		/// The geometry type of the shape column.
		/// mitaDorType.mitaDorNull for tables.
		/// </summary>
		public mitaDorType GeometryType
		{
			get 
			{
				return _geometryType;
			}
			set
			{
				_geometryType = value;
				RaisePropertyChanged(_xml_element_GeometryType);
			}
		}

		/// <summary>
		/// Extent - only used for Oracle most likely.
		/// </summary>
		public ArcGIS.Core.Geometry.Envelope Extent
		{
			get 
			{
				return _extent;
			}
			set
			{
				_extent = value;
				RaisePropertyChanged(_xml_element_Extent);
			}
		}

		/// <summary>
		/// The query fields - null will be treated as all.
		/// </summary>
		private ArcGIS.Core.Internal.CIM.Fields QueryFields
		{
			// The property is private, but it is still saved in every format through the backing
			// field _queryFields.
			get 
			{
				return _queryFields;
			}
			set
			{
				_queryFields = value;
				RaisePropertyChanged(_xml_element_QueryFields);
			}
		}

		/// <summary>
		/// describes the how the underlying table stores spatial objects associated with the feature class.
		/// </summary>
		public int SpatialStorageType
		{
			get 
			{
				return _spatialStorageType;
			}
			set
			{
				_spatialStorageType = value;
				RaisePropertyChanged(_xml_element_SpatialStorageType);
			}
		}

		/// <summary>
		/// describes what the srid represents in an Oracle and DB2 database.
		/// </summary>
		public int SridType
		{
			get 
			{
				return _sridType;
			}
			set
			{
				_sridType = value;
				RaisePropertyChanged(_xml_element_SridType);
			}
		}

		/// <summary>
		/// the number of dimensions declared in a spatial index.
		/// </summary>
		public int SpatialIndexDimension
		{
			get 
			{
				return _spatialIndexDimension;
			}
			set
			{
				_spatialIndexDimension = value;
				RaisePropertyChanged(_xml_element_SpatialIndexDimension);
			}
		}

		/// <summary>
		/// indicates whether the dataset is table based.
		/// </summary>
		public bool IsTableBased
		{
			get 
			{
				return _isTableBased;
			}
			set
			{
				_isTableBased = value;
				RaisePropertyChanged(_xml_element_IsTableBased);
			}
		}

		/// <summary>
		/// Specifies whether the dataset corresponds to a materialized view and contains the materialized view properties.
		/// </summary>
		public CIMMaterializedViewProperties MaterializedViewProperties
		{
			get 
			{
				return _materializedViewProperties;
			}
			set
			{
				_materializedViewProperties = value;
				RaisePropertyChanged(_xml_element_MaterializedViewProperties);
			}
		}

		/// <summary>
		/// Specifies the length of the OID type to create: 16 or 32 or 64(32bit vs 64bit).
		/// </summary>
		public MappedOIDFieldType MappedOIDFieldLength
		{
			get 
			{
				return _mappedOIDFieldLength;
			}
			set
			{
				_mappedOIDFieldLength = value;
				RaisePropertyChanged(_xml_element_MappedOIDFieldLength);
			}
		}
		#endregion // CIM Properties

		#region CIM Methods
		/// <summary>
		/// Reads an XmlReader instance for a CIM element.
		/// </summary>
		/// <param name="reader">The XmlReader instance to read.</param>
		/// <returns>True, if CIM element name is handled, otherwise false.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			//Read base(s) first
			if (base.ReadXmlElement(reader))
				return true;
			// Element names are all distinct, so the order of these checks does not matter. Each
			// handled branch returns true so the caller moves on to the next element. Unknown
			// names fall through and return false.
			if (reader.Name == _xml_element_WorkspaceConnectionString)
			{
				// This assigns the field directly, not the property, so reading XML raises no
				// property-changed notification.
				_workspaceConnectionString = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_WorkspaceFactory)
			{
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
			if (reader.Name == _xml_element_SqlQuery)
			{
				_sqlQuery = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Srid)
			{
				_srid = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialReference)
			{
				// Geometry values use the geometry reader, not ReadBasicElement, to match
				// WriteGeometryElement in WriteXmlElements.
				_spatialReference = reader.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>();
				return true;
			}
			if (reader.Name == _xml_element_OIDFields)
			{
				_oIDFields = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GeometryType)
			{
				_geometryType = reader.ReadBasicElement<mitaDorType>();
				return true;
			}
			if (reader.Name == _xml_element_Extent)
			{
				_extent = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
				return true;
			}
			if (reader.Name == _xml_element_QueryFields)
			{
				// Query fields are read as an external element, matching the plain WriteElement
				// call used when writing.
				_queryFields = reader.ReadExternalElement<ArcGIS.Core.Internal.CIM.Fields>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialStorageType)
			{
				_spatialStorageType = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_SridType)
			{
				_sridType = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialIndexDimension)
			{
				_spatialIndexDimension = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_IsTableBased)
			{
				_isTableBased = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_MaterializedViewProperties)
			{
				// The nested object is read as a CIM element. If the element is absent, the field
				// stays null.
				_materializedViewProperties = reader.ReadCIMElement<CIMMaterializedViewProperties>();
				return true;
			}
			if (reader.Name == _xml_element_MappedOIDFieldLength)
			{
				// If this element is absent, the field keeps its initializer value OID64Bit.
				_mappedOIDFieldLength = reader.ReadBasicElement<MappedOIDFieldType>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write the elements to an XmlWriter
		/// </summary>
		/// <param name="writer">The XmlWriter to write to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			//Write base(s) first
			base.WriteXmlElements(writer);
			// Every member is written on each call, whatever its value. The element names must
			// match the ones tested in ReadXmlElement.
			writer.WriteElement<string>(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
			writer.WriteElement<WorkspaceFactory>(_xml_element_WorkspaceFactory, _workspaceFactory);
			writer.WriteElement<string>(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			writer.WriteElement<string>(_xml_element_Dataset, _dataset);
			writer.WriteElement<esriDatasetType>(_xml_element_DatasetType, _datasetType);
			writer.WriteElement<string>(_xml_element_SqlQuery, _sqlQuery);
			writer.WriteElement<string>(_xml_element_Srid, _srid);
			writer.WriteGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(_xml_element_SpatialReference, _spatialReference);
			writer.WriteElement<string>(_xml_element_OIDFields, _oIDFields);
			writer.WriteElement<mitaDorType>(_xml_element_GeometryType, _geometryType);
			writer.WriteGeometryElement<ArcGIS.Core.Geometry.Envelope>(_xml_element_Extent, _extent);
			writer.WriteElement<ArcGIS.Core.Internal.CIM.Fields>(_xml_element_QueryFields, _queryFields);
			writer.WriteElement<int>(_xml_element_SpatialStorageType, _spatialStorageType);
			writer.WriteElement<int>(_xml_element_SridType, _sridType);
			writer.WriteElement<int>(_xml_element_SpatialIndexDimension, _spatialIndexDimension);
			writer.WriteElement<bool>(_xml_element_IsTableBased, _isTableBased);
			writer.WriteElement<CIMMaterializedViewProperties>(_xml_element_MaterializedViewProperties, _materializedViewProperties);
			writer.WriteElement<MappedOIDFieldType>(_xml_element_MappedOIDFieldLength, _mappedOIDFieldLength);
		}

		#region Json I/O
		/// <summary>
		/// Writes to a JSON object from a CIM.
		/// NOTE: This method is used internally and should be ignored by library consumers.
		/// </summary>
		/// <param name="jObject">Current JSON object.</param>
		/// <param name="settings">Json serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			//Write base(s) first
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString, true);
			// Enum members are written as their names through ToString and are always emitted.
			// Renaming an enum member therefore changes the JSON and breaks reading older text.
			jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
			jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, true);
			jObject.AddValueProperty(_json_property_dataset, _dataset, true);
			jObject[_json_property_datasetType] = _datasetType.ToString();
			jObject.AddValueProperty(_json_property_sqlQuery, _sqlQuery, true);
			jObject.AddValueProperty(_json_property_srid, _srid, true);
			jObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);
			jObject.AddValueProperty(_json_property_oIDFields, _oIDFields, true);
			jObject[_json_property_geometryType] = _geometryType.ToString();
			jObject.AddExternalObjectProperty(_json_property_extent, _extent, settings);
			// Query fields are written in their external form. Deserialize reads them back as a
			// Field array, not as a Fields object.
			jObject.AddExternalObjectProperty(_json_property_queryFields, _queryFields, settings);
			// For the int and bool members the default (0 or false) is passed along with the
			// value, and the helper compares the value against it.
			jObject.AddValueProperty(_json_property_spatialStorageType, _spatialStorageType, 0, settings);
			jObject.AddValueProperty(_json_property_sridType, _sridType, 0, settings);
			jObject.AddValueProperty(_json_property_spatialIndexDimension, _spatialIndexDimension, 0, settings);
			jObject.AddValueProperty(_json_property_isTableBased, _isTableBased, false, settings);
			jObject.AddCIMObjectProperty(_json_property_materializedViewProperties, _materializedViewProperties, settings);
			jObject[_json_property_mappedOIDFieldLength] = _mappedOIDFieldLength.ToString();
		}

		/// <summary>
		/// Reads from a JSON object into a CIM.
		/// NOTE: This method is used internally and should be ignored by library consumers.
		/// </summary>
		/// <param name="jObject">Current JSON object containing serialized CIM object.</param>
		/// <param name="settings">Json deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			//Read base(s) first
			base.Deserialize(jObject, settings);
			// The base is read first. Each property name here must equal the one written in
			// Serialize(JObject) above.
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_workspaceConnectionString, ref _workspaceConnectionString);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember(jObject, _json_property_workspaceFactory, ref _workspaceFactory);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_dataset, ref _dataset);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember(jObject, _json_property_datasetType, ref _datasetType);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_sqlQuery, ref _sqlQuery);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_srid, ref _srid);
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_spatialReference, ref _spatialReference);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_oIDFields, ref _oIDFields);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember(jObject, _json_property_geometryType, ref _geometryType);
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_extent, ref _extent);
			// JSON holds the query fields as a bare array, while the member is a Fields wrapper.
			// The array is read into a local and wrapped only when present, so a missing property
			// leaves _queryFields as it was. A null _queryFields is treated as all fields.
			ArcGIS.Core.Internal.CIM.Field[] queryFields = null;
			ProJsonUtils.TrySetExternalObjectArrayMember(jObject, _json_property_queryFields, ref queryFields);
			if (queryFields != null)
        		_queryFields = new ArcGIS.Core.Internal.CIM.Fields(){ FieldArray = queryFields };
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_spatialStorageType, ref _spatialStorageType);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_sridType, ref _sridType);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_spatialIndexDimension, ref _spatialIndexDimension);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_isTableBased, ref _isTableBased);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember(jObject, _json_property_materializedViewProperties, ref _materializedViewProperties, settings);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember(jObject, _json_property_mappedOIDFieldLength, ref _mappedOIDFieldLength);
		}
		#endregion // Json I/O

		#region Public Json I/O methods
		/// <summary>
		/// Deserializes a Json string into a CIMSqlQueryDataConnection.
		/// </summary>
		/// <param name="json">The Json string to deserialize.</param>
		/// <param name="settings">A JsonDeserializationSettings object that can control the deserialization process.</param>
		/// <returns>CIMSqlQueryDataConnection object.</returns>
		public static CIMSqlQueryDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The generic helper handles parsing and settings, and its null default is passed
			// through unchanged.
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMSqlQueryDataConnection>(json, settings);
		}

		/// <summary>
		/// Serializes this CIMSqlQueryDataConnection instance to Json.
		/// </summary>
		/// <param name="settings">A JsonSerializationSettings object that can control the serialization process.</param>
		/// <returns>Json string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// This delegates to the shared helper, which calls Serialize(JObject) on this
			// instance.
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones this CIMSqlQueryDataConnection instance.
		/// </summary>
		/// <returns>Returns clone of this CIMSqlQueryDataConnection instance.</returns>
		public CIMSqlQueryDataConnection Clone()
		{
			// The clone is made through the JSON serializer, so only state that Serialize(JObject)
			// writes and Deserialize(JObject) reads reaches the copy.
			return ProJsonUtils.Clone<CIMSqlQueryDataConnection>(this);
		}
		#endregion Public Json I/O methods

		#region Binary I/O
		/// <summary>
		/// Reads through a binary reader to populate a CIM instance.
		/// </summary>
		/// <param name="reader">BinaryReader that contains the serialized information.</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			//Read base(s) first
			base.Deserialize(reader);
			// The binary layout differs from the XML and JSON order: the query, srid and geometry
			// fields come first and the workspace fields last. This sequence must match
			// Serialize(BinaryWriter) field for field, because the stream carries no names and a
			// single shift misreads every value after it.
			_sqlQuery = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			_srid = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			_spatialReference = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadSpatialReference(reader);
			_oIDFields = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// This plain cast does no range check. An int in the stream with no matching enum
			// member still becomes a value of mitaDorType.
			_geometryType = (mitaDorType)reader.ReadInt32();
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.Envelope>(ref _extent, reader);
			_queryFields = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadFields(reader);
			_spatialStorageType = reader.ReadInt32();
			_sridType = reader.ReadInt32();
			_spatialIndexDimension = reader.ReadInt32();
			_isTableBased = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			// The "as" cast makes a stored object of any other type arrive as null instead of
			// throwing.
			_materializedViewProperties = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMMaterializedViewProperties;
			// The stored int is cast without validation, and it replaces the OID64Bit default even
			// when the writer held the default.
			_mappedOIDFieldLength = (MappedOIDFieldType)reader.ReadInt32();
			_workspaceConnectionString = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// The value is cast straight to WorkspaceFactory with no translation, unlike the
			// dataset type below.
			_workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
			_customWorkspaceFactoryCLSID = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			_dataset = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// The stored dataset type is a native enum value and is translated to the managed
			// esriDatasetType. Serialize applies the reverse translation, so the two must stay
			// paired or the type will not round-trip.
			_datasetType = (esriDatasetType)ArcGIS.Core.Internal.CIM.BinaryUtil.TranslateNativeEnumValue((int)reader.ReadInt32(), typeof(esriDatasetType));
		}

		/// <summary>
		/// Serializes the CIM to a stream using a BinaryWriter, serializing the values in binary format.
		/// </summary>
		/// <param name="writer">BinaryWriter that points to the stream to write to.</param>
		/// <param name="writeCLSID">A flag that determines whether or not to write the CLSID.</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID goes ahead of everything, the base fields included, so a reader can pick
			// the concrete type first. Passing false to the base keeps the stream to one CLSID
			// even when the hierarchy is deep.
			if (writeCLSID)
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			//Write base(s) first
			base.Serialize(writer, false);
			// Keep this order in step with Deserialize(BinaryReader): query and spatial fields
			// first, then the workspace connection string, factory, custom CLSID, dataset and
			// dataset type. Adding a field means adding it at the same position on both sides.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_sqlQuery, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_srid, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSpatialReference(_spatialReference, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_oIDFields, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(System.Convert.ToInt32(_geometryType));
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.Envelope>(_extent, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteFields(_queryFields, writer);
			writer.Write(_spatialStorageType);
			writer.Write(_sridType);
			writer.Write(_spatialIndexDimension);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isTableBased, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_materializedViewProperties, writer);
			writer.Write(System.Convert.ToInt32(_mappedOIDFieldLength));
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_workspaceConnectionString, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(System.Convert.ToInt32(_workspaceFactory));
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_dataset, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// This is the reverse of the translation in Deserialize(BinaryReader). Writing the raw
			// managed value here would break reading it back.
			writer.Write(ArcGIS.Core.Internal.CIM.BinaryUtil.TranslateManagedEnumValue((int)_datasetType, typeof(esriDatasetType)));
		}
		#endregion // Binary I/O
		#endregion // CIM Methods
		/// <summary>
		/// This identifier is written at the head of the binary form by Serialize(BinaryWriter).
		/// Changing it stops existing binary data from mapping back to this class.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(0x87B94B33, 0xFC69, 0x45B1, 0xBC, 0x2C, 0xBA, 0xA5, 0xAA, 0xAB, 0x73, 0x6A);
	}
}
