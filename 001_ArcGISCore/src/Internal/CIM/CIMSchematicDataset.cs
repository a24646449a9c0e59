using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Represents a schematic dataset.
	/// </summary>
	[Obsolete("CIMSchematicDataset is deprecated at 2.0. ")]
	public class CIMSchematicDataset : CIMObject
	{
		#region Overridden members

		/// <summary>
		/// De-serializes a single XML element identified by its name. 
		/// </summary>
		/// <param name="reader">XML reader at the current element</param>
		/// <returns>true if de-serialization of element succeeded.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Base elements are matched before this class's own elements.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Is9xDataset)
			{
				_is9xDataset = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SchematicDataSources)
			{
				// Each array element is replaced as a whole on read; a later element with the same
				// name overwrites an earlier one rather than appending to it.
				_schematicDataSources = reader.ReadCIMArrayElement<CIMSchematicDataSource>();
				return true;
			}
			if (reader.Name == _xml_element_SchematicDiagramTemplate)
			{
				// The qualified CIM prefix names the template type explicitly; reading, writing
				// and the field must all use the same type.
				_schematicDiagramTemplate = reader.ReadCIMArrayElement<CIM.CIMSchematicDiagramTemplate>();
				return true;
			}
			if (reader.Name == _xml_element_SchematicFeatureClasses)
			{
				_schematicFeatureClasses = reader.ReadCIMArrayElement<CIMSchematicFeatureClass>();
				return true;
			}
			if (reader.Name == _xml_element_Workspace)
			{
				// Workspace is a single nested CIM object, read with ReadCIMElement rather than
				// the array readers used above.
				_workspace = reader.ReadCIMElement<CIMWorkspaceConnection>();
				return true;
			}

			// Elements unknown to this class and its base return false for the caller to handle.
			return false; // unknown element in input
		}

		/// <summary>
		/// Serializes the members of this class as XML elements.
		/// </summary>
		/// <param name="writer">XML target</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Output order is base members, then the flag, name, three arrays and finally the
			// workspace.
			writer.WriteElement<bool>(_xml_element_Is9xDataset, _is9xDataset);
			writer.WriteElement<string>(_xml_element_Name, _name);
			writer.WriteArrayElement<CIMSchematicDataSource>(_xml_element_SchematicDataSources, _schematicDataSources);
			writer.WriteArrayElement<CIM.CIMSchematicDiagramTemplate>(_xml_element_SchematicDiagramTemplate, _schematicDiagramTemplate);
			writer.WriteArrayElement<CIMSchematicFeatureClass>(_xml_element_SchematicFeatureClasses, _schematicFeatureClasses);
			writer.WriteElement<CIMWorkspaceConnection>(_xml_element_Workspace, _workspace);
		}

		/// <summary>
		/// De-serializes XML back to an object of this type.
		/// </summary>
		/// <param name="xml">Caller is responsible for ensuring that XML is well-formed</param>
		/// <returns>De-serialized object.</returns>
		public static CIMSchematicDataset FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMSchematicDataset>(xml);
		}

		/// <summary>
		/// Serializes this object to XML, including the root (tag) of this object.
		/// </summary>
		/// <returns></returns>
		public override string ToXml()
		{
			return this.ToXml<CIMSchematicDataset>();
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
			base.Serialize(jObject, settings);

			// false is the flag's default value and is passed to AddValueProperty together with
			// the flag.
			jObject.AddValueProperty(_json_property_is9xDataset, _is9xDataset, false);
			jObject.AddValueProperty(_json_property_name, _name);
			// Nested arrays and the workspace receive the same settings, so they serialize with
			// the options given to the parent.
			jObject.AddCIMObjectArrayProperty(_json_property_schematicDataSources, _schematicDataSources, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_schematicDiagramTemplate, _schematicDiagramTemplate, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_schematicFeatureClasses, _schematicFeatureClasses, settings);
			jObject.AddCIMObjectProperty(_json_property_workspace, _workspace, settings);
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
			base.Deserialize(jObject, settings);

			// An absent is9xDataset leaves the field at its current value, false on a new
			// instance.
			jObject.TrySetSimpleMember<bool>(_json_property_is9xDataset, ref _is9xDataset);
			jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
			// The nested arrays and the workspace are built from the same deserialization settings
			// as the parent.
			jObject.TrySetCIMObjectArrayMember<CIMSchematicDataSource>(_json_property_schematicDataSources, ref _schematicDataSources, settings);
			jObject.TrySetCIMObjectArrayMember<CIM.CIMSchematicDiagramTemplate>(_json_property_schematicDiagramTemplate, ref _schematicDiagramTemplate, settings);
			jObject.TrySetCIMObjectArrayMember<CIMSchematicFeatureClass>(_json_property_schematicFeatureClasses, ref _schematicFeatureClasses, settings);
			jObject.TrySetCIMObjectMember<CIMWorkspaceConnection>(_json_property_workspace, ref _workspace, settings);
		}

		/// <summary>
		/// De-serializes JSON back to an object of this type.
		/// </summary>
		/// <param name="json">Caller is responsible for ensuring that JSON is well-formed</param>
		/// <param name="settings">The JSON de-serialization settings (all defaults used if null is specified).</param>
		/// <returns>De-serialized object.</returns>
		public static CIMSchematicDataset FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMSchematicDataset>(settings);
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
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CIMSchematicDataset class.
		/// </summary>
		public CIMSchematicDataset() { }

		#endregion Constructors
		#region Private members

		private const string _xml_element_Is9xDataset = "Is9xDataset";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_SchematicDataSources = "SchematicDataSources";
		private const string _xml_element_SchematicDiagramTemplate = "SchematicDiagramTemplate";
		private const string _xml_element_SchematicFeatureClasses = "SchematicFeatureClasses";
		private const string _xml_element_Workspace = "Workspace";

		private const string _json_property_is9xDataset = "is9xDataset";
		private const string _json_property_name = "name";
		private const string _json_property_schematicDataSources = "schematicDataSources";
		private const string _json_property_schematicDiagramTemplate = "schematicDiagramTemplate";
		private const string _json_property_schematicFeatureClasses = "schematicFeatureClasses";
		private const string _json_property_workspace = "workspace";


		/// <summary>
		/// Every field starts at its type default, so a newly constructed dataset has false, a null
		/// name, null arrays and no workspace until they are set or read.
		/// </summary>
		private bool _is9xDataset;
		private string _name;
		private CIMSchematicDataSource[] _schematicDataSources;
		private CIMSchematicDiagramTemplate[] _schematicDiagramTemplate;
		private CIMSchematicFeatureClass[] _schematicFeatureClasses;
		private CIMWorkspaceConnection _workspace;
		#endregion Private members
		#region Public properties

		/// <summary>
		/// Parameter that specifies if the source dataset was generated in ArcGIS 9.x.
		/// </summary>
		public bool Is9xDataset
		{
			get { return _is9xDataset; }
			set
			{
				_is9xDataset = value;
				RaisePropertyChanged(_xml_element_Is9xDataset);
			}
		}

		/// <summary>
		/// Name of dataset.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		/// The data sources of the schematic diagram.
		/// </summary>
		public CIMSchematicDataSource[] SchematicDataSources
		{
			// The getter returns the stored array itself, so changes made to its elements raise no
			// property-changed notification; only assigning a new array does.
			get { return _schematicDataSources; }
			set
			{
				_schematicDataSources = value;
				RaisePropertyChanged(_xml_element_SchematicDataSources);
			}
		}

		/// <summary>
		/// Describes the schematic diagram.
		/// </summary>
		public CIMSchematicDiagramTemplate[] SchematicDiagramTemplate
		{
			get { return _schematicDiagramTemplate; }
			set
			{
				_schematicDiagramTemplate = value;
				RaisePropertyChanged(_xml_element_SchematicDiagramTemplate);
			}
		}

		/// <summary>
		/// Describes the features classes in the dataset.
		/// </summary>
		public CIMSchematicFeatureClass[] SchematicFeatureClasses
		{
			get { return _schematicFeatureClasses; }
			set
			{
				_schematicFeatureClasses = value;
				RaisePropertyChanged(_xml_element_SchematicFeatureClasses);
			}
		}

		/// <summary>
		/// Describes the workspace.
		/// </summary>
		public CIMWorkspaceConnection Workspace
		{
			get { return _workspace; }
			set
			{
				_workspace = value;
				RaisePropertyChanged(_xml_element_Workspace);
			}
		}
		#endregion Public properties
	}
}
