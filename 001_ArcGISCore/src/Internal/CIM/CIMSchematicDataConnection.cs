using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Connection to a dataset in an enterprise geodatabase.
	/// </summary>
	public class CIMSchematicDataConnection : CIMDataConnection
	{
		#region Overridden members

		/// <summary>
		/// De-serializes a single XML element identified by its name. 
		/// </summary>
		/// <param name="reader">XML reader at the current element</param>
		/// <returns>true if de-serialization of element succeeded.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at each element, so a base element sharing a
			// name with one of these constants is consumed there and never reaches the checks
			// below.
			if (base.ReadXmlElement(reader))
				return true;

			// Matching is by exact, case-sensitive element name, so the XML element constants must
			// stay in step with what earlier output wrote, or those elements fall through to
			// false.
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
			if (reader.Name == _xml_element_SchematicDataset)
			{
				_schematicDataset = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DiagramTemplate)
			{
				_diagramTemplate = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Diagram)
			{
				_diagram = reader.ReadBasicElement<string>();
				return true;
			}

			// Returning false leaves the caller to decide what to do with an element neither this
			// class nor its base recognises.
			return false; // unknown element in input
		}

		/// <summary>
		/// Serializes the members of this class as XML elements.
		/// </summary>
		/// <param name="writer">XML target</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written first, so the element order in the output is base members
			// followed by the eight members below, in this order.
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
			// Enum values are written through the same generic helper as strings, so a renamed
			// enum member changes the stored text for existing documents.
			writer.WriteElement<WorkspaceFactory>(_xml_element_WorkspaceFactory, _workspaceFactory);
			writer.WriteElement<string>(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			writer.WriteElement<string>(_xml_element_Dataset, _dataset);
			writer.WriteElement<esriDatasetType>(_xml_element_DatasetType, _datasetType);
			writer.WriteElement<string>(_xml_element_SchematicDataset, _schematicDataset);
			writer.WriteElement<string>(_xml_element_DiagramTemplate, _diagramTemplate);
			writer.WriteElement<string>(_xml_element_Diagram, _diagram);
		}

		/// <summary>
		/// De-serializes XML back to an object of this type.
		/// </summary>
		/// <param name="xml">Caller is responsible for ensuring that XML is well-formed</param>
		/// <returns>De-serialized object.</returns>
		public static CIMSchematicDataConnection FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMSchematicDataConnection>(xml);
		}

		/// <summary>
		/// Serializes this object to XML, including the root (tag) of this object.
		/// </summary>
		/// <returns></returns>
		public override string ToXml()
		{
			return this.ToXml<CIMSchematicDataConnection>();
		}

		#endregion Overridden members
		#region Additional persistence

		/// <summary>
		/// Write all the simple member values from this object into the JSON object.
		/// </summary>
		/// <param name="jObject">The JSON Object.</param>
		/// <param name="settings">The JSON serialization settings.</param>
		/// <remarks>
		/// Do not call this method directly, instead call ToJson() either on the  
		/// object itself or through the JsonUtils class.
		/// </remarks>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			// The JSON names differ from the XML names only by a lower-case first letter, and both
			// sets must keep matching data written earlier.
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
			// The two enums are stored by their ToString name and always written, unlike the
			// string properties that go through AddValueProperty.
			jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
			jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			jObject.AddValueProperty(_json_property_dataset, _dataset);
			jObject[_json_property_datasetType] = _datasetType.ToString();
			jObject.AddValueProperty(_json_property_schematicDataset, _schematicDataset);
			jObject.AddValueProperty(_json_property_diagramTemplate, _diagramTemplate);
			jObject.AddValueProperty(_json_property_diagram, _diagram);
		}

		/// <summary>
		/// Update all the simple members on this object with the value found in the JSON object.
		/// </summary>
		/// <param name="jObject">The JSON Object.</param>
		/// <param name="settings">The JSON de-serialization settings.</param>
		/// <remarks>
		/// Do not call this method directly, instead call FromJson() either on the 
		/// object itself or through the JsonUtils class.
		/// </remarks>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			// Each TrySet call only assigns when its property is present, so a missing property
			// leaves the field's current value in place rather than clearing it.
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember<string>(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
			// Enums are read back by name through TrySetEnumMember, pairing with the ToString
			// calls in Serialize.
			jObject.TrySetEnumMember<WorkspaceFactory>(_json_property_workspaceFactory, ref _workspaceFactory);
			jObject.TrySetSimpleMember<string>(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
			jObject.TrySetSimpleMember<string>(_json_property_dataset, ref _dataset);
			jObject.TrySetEnumMember<esriDatasetType>(_json_property_datasetType, ref _datasetType);
			jObject.TrySetSimpleMember<string>(_json_property_schematicDataset, ref _schematicDataset);
			jObject.TrySetSimpleMember<string>(_json_property_diagramTemplate, ref _diagramTemplate);
			jObject.TrySetSimpleMember<string>(_json_property_diagram, ref _diagram);
		}

		/// <summary>
		/// De-serializes JSON back to an object of this type.
		/// </summary>
		/// <param name="json">Caller is responsible for ensuring that JSON is well-formed</param>
		/// <param name="settings">The JSON de-serialization settings (all defaults used if null is specified).</param>
		/// <returns>De-serialized object.</returns>
		public static CIMSchematicDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMSchematicDataConnection>(settings);
		}

		/// <summary>
		/// Serializes this object to JSON.
		/// </summary>
		/// <param name="settings">The JSON serialization settings (all defaults used if null is specified).</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion Additional persistence

		#region Private members

		private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
		private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
		private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
		private const string _xml_element_Dataset = "Dataset";
		private const string _xml_element_DatasetType = "DatasetType";
		private const string _xml_element_SchematicDataset = "SchematicDataset";
		private const string _xml_element_DiagramTemplate = "DiagramTemplate";
		private const string _xml_element_Diagram = "Diagram";

		private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
		private const string _json_property_workspaceFactory = "workspaceFactory";
		private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
		private const string _json_property_dataset = "dataset";
		private const string _json_property_datasetType = "datasetType";
		private const string _json_property_schematicDataset = "schematicDataset";
		private const string _json_property_diagramTemplate = "diagramTemplate";
		private const string _json_property_diagram = "diagram";


		private string _workspaceConnectionString;
		private WorkspaceFactory _workspaceFactory;
		private string _customWorkspaceFactoryCLSID;
		private string _dataset;
		private esriDatasetType _datasetType;
		private string _schematicDataset;
		private string _diagramTemplate;
		private string _diagram;
		#endregion Private members
		#region Public properties

		/// <summary>
		/// The connection properties for the workspace that contains the underlying geodatabase data.
		/// </summary>
		public string WorkspaceConnectionString
		{
			get { return _workspaceConnectionString; }
			set
			{
				_workspaceConnectionString = value;
				// Change notification uses the XML element name, not the property name; the two
				// are equal for every property in this class, and a rename must keep them equal
				// for listeners that match on the property name.
				RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
			}
		}

		/// <summary>
		/// The type of workspace (local database or network).
		/// </summary>
		public WorkspaceFactory WorkspaceFactory
		{
			get { return _workspaceFactory; }
			set
			{
				_workspaceFactory = value;
				RaisePropertyChanged(_xml_element_WorkspaceFactory);
			}
		}

		/// <summary>
		/// CLSID string for the custom workspace factory.
		/// </summary>
		public string CustomWorkspaceFactoryCLSID
		{
			get { return _customWorkspaceFactoryCLSID; }
			set
			{
				_customWorkspaceFactoryCLSID = value;
				RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
			}
		}

		/// <summary>
		/// Name of the dataset in the geodatabase
		/// </summary>
		public string Dataset
		{
			get { return _dataset; }
			set
			{
				_dataset = value;
				RaisePropertyChanged(_xml_element_Dataset);
			}
		}

		/// <summary>
		/// Type of dataset.
		/// </summary>
		public esriDatasetType DatasetType
		{
			get { return _datasetType; }
			set
			{
				_datasetType = value;
				RaisePropertyChanged(_xml_element_DatasetType);
			}
		}

		/// <summary>
		/// Name of dataset that contains schematic feature classes 
		/// from other datasets.
		/// </summary>
		public string SchematicDataset
		{
			get { return _schematicDataset; }
			set
			{
				_schematicDataset = value;
				RaisePropertyChanged(_xml_element_SchematicDataset);
			}
		}

		/// <summary>
		/// Name of the diagram template.
		/// </summary>
		public string DiagramTemplate
		{
			get { return _diagramTemplate; }
			set
			{
				_diagramTemplate = value;
				RaisePropertyChanged(_xml_element_DiagramTemplate);
			}
		}

		/// <summary>
		/// Name of the diagram.
		/// </summary>
		public string Diagram
		{
			get { return _diagram; }
			set
			{
				_diagram = value;
				RaisePropertyChanged(_xml_element_Diagram);
			}
		}
		#endregion Public properties
	}
}
