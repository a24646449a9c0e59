using System;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///  <summary>  
  /// An object defining a connection to a standard DDC source.
  /// 
  ///  <para> A standard data connection references a data source.  For example a shapefile, file or personal geodatabase, enterprise geodatabase rdbms, etc.</para>
  ///  <para>In all cases where a CIM data connection is used to define the supporting data source of a CIM data consuming object, the data connection provides enough information to effectively set the data source reference on the data consuming object. </para>
  /// </summary>
  public partial class CIMStandardDataConnection : CIMDataConnection
  {
    #region Xml constants
    private const string _xml_element_CustomParameters = "CustomParameters";
    private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
    private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
    private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
    private const string _xml_element_Dataset = "Dataset";
    private const string _xml_element_DatasetType = "DatasetType";
    #endregion

    #region Json constants
    private const string _json_property_customParameters = "customParameters";
    private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
    private const string _json_property_workspaceFactory = "workspaceFactory";
    private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
    private const string _json_property_dataset = "dataset";
    private const string _json_property_datasetType = "datasetType";
    #endregion
	private CIMStringMap[] _customParameters;

	/// <summary>
	/// Sequence of key-value pair items to represent workspace connection parameters for
	///	connection property collections of database workspace   types.
	/// </summary>
	///	<remarks>
	///		<para>
	/// The Key in the CIMStringMap item class is the name of the connection property item.  The value in the CIMStringMap item class is the value of the connection property.</para>
	///	</remarks> 
	public CIMStringMap[] CustomParameters
		{
			get { return _customParameters; }
			set { _customParameters = value; 
       RaisePropertyChanged(_xml_element_CustomParameters);
      }
		}
	
	private string _workspaceConnectionString;

	/// <summary>
	/// Workspace connection string.
	/// </summary>
	///	<remarks>
	///		<para>Specify any workspace connection string property name and value pairs separated by &quot;;&quot; as they should appear in the resulting connection string.</para>
	/// <para>E.g. &quot;PROVIDER=SQLOLEDB.1;DATABASE=SampleDb;DATA SOURCE=(local);PASSWORD=&lt;password&gt;&quot;</para>
	///	<para>Note: Specifying connection string properties is a feature that can vary in behavior from workspace factory to workspace factory.  As such it is best practice to specify connection string properties through this property instead of through the CustomParameters property.</para>
	///	</remarks> 
	public string WorkspaceConnectionString
		{
			get { return _workspaceConnectionString; }
			set { _workspaceConnectionString = value; 
       RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
      }
		}
	
	private WorkspaceFactory _workspaceFactory;

	/// <summary>
	/// Workspace factory the data source supports.
	/// </summary>
	public WorkspaceFactory WorkspaceFactory
		{
			get { return _workspaceFactory; }
			set { _workspaceFactory = value; 
       RaisePropertyChanged(_xml_element_WorkspaceFactory);
      }
		}
	
	private string _customWorkspaceFactoryCLSID;

	/// <summary>
	/// For client defined workspace factories, provides the unique Guid of the workspace factory implementation for the data connection.
	/// </summary>
	///	<remarks>
	///		<para>For a custom workspace factory this property should be set to the unique Guid (CLSID) of the workspace factory implementation.</para>
	///	</remarks> 
	public string CustomWorkspaceFactoryCLSID
		{
			get { return _customWorkspaceFactoryCLSID; }
			set { _customWorkspaceFactoryCLSID = value; 
       RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
      }
		}
	
	private string _dataset;

	/// <summary>
	/// The name of the dataset.
	/// </summary>
	///	<remarks>
	///		<para>This field is the name of a dataset:  feature dataset, feature class, raster dataset, TIN dataset, table,...</para>
	///	</remarks> 
	public string Dataset
		{
			get { return _dataset; }
			set { _dataset = value; 
       RaisePropertyChanged(_xml_element_Dataset);
      }
		}
	
	private esriDatasetType _datasetType;

	/// <summary>
	/// The type of the dataset (see Dataset property).
	/// </summary>
	public esriDatasetType DatasetType
		{
			get { return _datasetType; }
			set { _datasetType = value; 
       RaisePropertyChanged(_xml_element_DatasetType);
      }
		}
	

    #region Xml serialization
    /// <summary>
    /// Base elements are tried first; if the base class claims an element name, this class never
    /// sees it, so names here must not clash with base names.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Each branch consumes the element and returns true; returning false tells the caller the
      // element is unknown to this class.
      if (reader.Name == _xml_element_CustomParameters)
      {
        _customParameters = reader.ReadCIMArrayElement<CIMStringMap>();
        return true;
      }
      if (reader.Name == _xml_element_WorkspaceConnectionString)
      {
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
      return false;
    }

    /// <summary>
    /// The write order matches the read order of the binary format only by convention; XML reading
    /// is by name, so order here matters only for the output document.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_CustomParameters, _customParameters);
      writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
      writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);
      writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
      writer.WriteElement(_xml_element_Dataset, _dataset);
      writer.WriteElement(_xml_element_DatasetType, _datasetType);
    }
    #endregion
    
    #region Json serialization
    /// <summary>
    /// Enums are written as their names, not numbers, so renaming an enum member changes the JSON
    /// and breaks reading older documents.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_customParameters, _customParameters, settings);
      jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
      jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
      jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
      jObject.AddValueProperty(_json_property_dataset, _dataset);
      jObject[_json_property_datasetType] = _datasetType.ToString();
    }

    /// <summary>
    /// Each TrySet call leaves the field unchanged when the property is absent, so missing JSON
    /// members keep their constructor defaults.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_customParameters, ref _customParameters, settings);
      jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
      jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
      jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
      jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
      jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
    }
    #endregion
		
		/// <summary>
		/// Return the object defined by the specified JSON.
		/// </summary>
		/// <param name="json">JSON string.</param>
		/// <param name="settings">JSON deserialization settings.</param>
		/// <returns>Instantiated object.</returns>
		public static CIMStandardDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMStandardDataConnection>(json, settings);
		}

		/// <summary>
		/// Return a JSON representation of this object.
		/// </summary>
		/// <param name="settings">JSON serialization settings.  Optional.</param>
		/// <returns>JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Return a clone of this object.
		/// </summary>
		/// <returns>Clone.</returns>
		public CIMStandardDataConnection Clone()
		{
			return ProJsonUtils.Clone<CIMStandardDataConnection>(this);
		}

	#region Binary serialization
        /// <summary>
        /// This identifier is written ahead of the binary payload to mark the concrete type;
        /// changing it makes previously saved binary data unreadable as this class.
        /// </summary>
        private static Guid _CLSID = new Guid("bac6ba1a-e577-4a51-8ab4-359ce373990c");
        internal new static Guid CLSID => _CLSID;
    
	///<summary>Constructor.</summary>
	public CIMStandardDataConnection()
		: base() 
	{}
	
		///<summary>
		///Deserialize a CIM CIMStandardDataConnection instance from a BinaryReader. 
		///</summary>
		///<param name="reader">BinaryReader with which to deserialize.</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Binary fields carry no names, so this read sequence must match the write sequence in
			// Serialize exactly; inserting or reordering a field shifts every later value.
			base.Deserialize(reader);
			BinaryUtil.ReadCIMObjectArray<CIMStringMap>(ref _customParameters, reader);
			_workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The workspace factory is stored as its raw integer, while the dataset type below
			// goes through a native value translation; the two must not be swapped.
			_workspaceFactory = (WorkspaceFactory) reader.ReadInt32();
			_customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The stored number is a native enum value and is mapped back to the managed enum, the
			// inverse of the translation done when writing.
			_datasetType = (esriDatasetType) BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
		}

		///<summary>
		///Serialize a CIM CIMStandardDataConnection instance using a BinaryWriter. 
		///</summary>
		///<param name="writer">BinaryWriter with which to serialize.</param>
		///<param name="writeCLSID">True to write class ID, false to skip.  Optional, default is true.</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is written only at the outermost call; the base is called with false
			// so the type marker appears once, before all inherited fields.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray<CIMStringMap>(_customParameters, writer);
			BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_workspaceFactory));
			BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
			// The managed enum value is translated to its native number before writing, mirroring
			// the translation on read.
			writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
		}
	#endregion
	}
}
