using System;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///  <summary>  
  /// An object defining a connection to a stream service.
  /// 
  ///  <para> Configuration parameters to create a connection to a stream service.  A stream service is a live datasource made available through web services.  As new data is published it becomes available to the client stream layer.</para>
  /// </summary>
  public class CIMStreamServiceDataConnection : CIMDataConnection
  {
    #region Xml constants
    private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
    private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
    private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
    private const string _xml_element_Dataset = "Dataset";
    private const string _xml_element_DatasetType = "DatasetType";
    private const string _xml_element_FeatureExpirationMethod = "FeatureExpirationMethod";
    private const string _xml_element_MaximumFeatureCount = "MaximumFeatureCount";
    private const string _xml_element_MaximumFeatureAge = "MaximumFeatureAge";
    #endregion

    #region Json constants
    private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
    private const string _json_property_workspaceFactory = "workspaceFactory";
    private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
    private const string _json_property_dataset = "dataset";
    private const string _json_property_datasetType = "datasetType";
    private const string _json_property_featureExpirationMethod = "featureExpirationMethod";
    private const string _json_property_maximumFeatureCount = "maximumFeatureCount";
    private const string _json_property_maximumFeatureAge = "maximumFeatureAge";
    #endregion
	private string _workspaceConnectionString;

	/// <summary>
	/// WebSockets endpoint for the stream service.
	/// </summary>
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
	
	private FeatureExpirationMethod _featureExpirationMethod;

	/// <summary>
	/// Feature expiration method to keep the feature count from growing too large.
	/// </summary>
	public FeatureExpirationMethod FeatureExpirationMethod
		{
			get { return _featureExpirationMethod; }
			set { _featureExpirationMethod = value; 
       RaisePropertyChanged(_xml_element_FeatureExpirationMethod);
      }
		}
	
	/// <summary>
	/// Defaults to 10000; JSON omits this value when it equals that default, so the default here
	/// and in Serialize must stay equal.
	/// </summary>
	private long _maximumFeatureCount = 10000;

	/// <summary>
	/// Maximum number of features in a features stream service cache.
	/// </summary>
	public long MaximumFeatureCount
		{
			get { return _maximumFeatureCount; }
			set { _maximumFeatureCount = value; 
       RaisePropertyChanged(_xml_element_MaximumFeatureCount);
      }
		}
	
	/// <summary>
	/// Defaults to 3600 seconds, one hour; JSON shares this default when deciding whether to write
	/// the value.
	/// </summary>
	private long _maximumFeatureAge = 3600;

	/// <summary>
	/// The maximum age in seconds that a feature may be retained without new data being added.
	/// </summary>
	public long MaximumFeatureAge
		{
			get { return _maximumFeatureAge; }
			set { _maximumFeatureAge = value; 
       RaisePropertyChanged(_xml_element_MaximumFeatureAge);
      }
		}
	

    #region Xml serialization
    /// <summary>
    /// Base elements are tried first; an element name claimed by the base never reaches the
    /// branches below.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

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
      if (reader.Name == _xml_element_FeatureExpirationMethod)
      {
        _featureExpirationMethod = reader.ReadBasicElement<FeatureExpirationMethod>();
        return true;
      }
      if (reader.Name == _xml_element_MaximumFeatureCount)
      {
        _maximumFeatureCount = reader.ReadBasicElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_MaximumFeatureAge)
      {
        _maximumFeatureAge = reader.ReadBasicElement<long>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
      writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);
      writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
      writer.WriteElement(_xml_element_Dataset, _dataset);
      writer.WriteElement(_xml_element_DatasetType, _datasetType);
      writer.WriteElement(_xml_element_FeatureExpirationMethod, _featureExpirationMethod);
      writer.WriteElement(_xml_element_MaximumFeatureCount, _maximumFeatureCount);
      writer.WriteElement(_xml_element_MaximumFeatureAge, _maximumFeatureAge);
    }
    #endregion
    
    #region Json serialization
    /// <summary>
    /// Enums go out as names; the two limits are passed their defaults so the helper can leave them
    /// out when unchanged, depending on settings.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
      jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
      jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
      jObject.AddValueProperty(_json_property_dataset, _dataset);
      jObject[_json_property_datasetType] = _datasetType.ToString();
      jObject[_json_property_featureExpirationMethod] = _featureExpirationMethod.ToString();
      jObject.AddValueProperty(_json_property_maximumFeatureCount, _maximumFeatureCount, 10000L, settings);
      jObject.AddValueProperty(_json_property_maximumFeatureAge, _maximumFeatureAge, 3600L, settings);
    }

    /// <summary>
    /// Absent members leave fields as they are, so a JSON document without the limits yields 10000
    /// and 3600.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
      jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
      jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
      jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
      jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
      jObject.TrySetEnumMember(_json_property_featureExpirationMethod, ref _featureExpirationMethod);
      jObject.TrySetSimpleMember(_json_property_maximumFeatureCount, ref _maximumFeatureCount);
      jObject.TrySetSimpleMember(_json_property_maximumFeatureAge, ref _maximumFeatureAge);
    }
    #endregion
		
		/// <summary>
		/// Return the object defined by the specified JSON.
		/// </summary>
		/// <param name="json">JSON string.</param>
		/// <param name="settings">JSON deserialization settings.</param>
		/// <returns>Instantiated object.</returns>
		public static CIMStreamServiceDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMStreamServiceDataConnection>(json, settings);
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
		public CIMStreamServiceDataConnection Clone()
		{
			return ProJsonUtils.Clone<CIMStreamServiceDataConnection>(this);
		}

	#region Binary serialization
        private static Guid _CLSID = new Guid("510d7284-eac4-48cf-a48a-692b2a13c29a");
        internal new static Guid CLSID => _CLSID;
    
	///<summary>Constructor.</summary>
	public CIMStreamServiceDataConnection()
		: base() 
	{}
	
		///<summary>
		///Deserialize a CIM CIMStreamServiceDataConnection instance from a BinaryReader. 
		///</summary>
		///<param name="reader">BinaryReader with which to deserialize.</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Read order must mirror Serialize; the two limits are 64-bit values and are read
			// last.
			base.Deserialize(reader);
			_workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_workspaceFactory = (WorkspaceFactory) reader.ReadInt32();
			_customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_datasetType = (esriDatasetType) BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
			// The expiration method is stored as a plain integer without native translation,
			// unlike the dataset type above.
			_featureExpirationMethod = (FeatureExpirationMethod) reader.ReadInt32();
			_maximumFeatureCount = reader.ReadInt64();
			_maximumFeatureAge = reader.ReadInt64();
		}

		///<summary>
		///Serialize a CIM CIMStreamServiceDataConnection instance using a BinaryWriter. 
		///</summary>
		///<param name="writer">BinaryWriter with which to serialize.</param>
		///<param name="writeCLSID">True to write class ID, false to skip.  Optional, default is true.</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type identifier; the base is told to skip it.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);
			BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_workspaceFactory));
			BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
			writer.Write(Convert.ToInt32(_featureExpirationMethod));
			writer.Write(_maximumFeatureCount);
			writer.Write(_maximumFeatureAge);
		}
	#endregion
	}
}
