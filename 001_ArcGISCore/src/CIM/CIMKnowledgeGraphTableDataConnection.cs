/*
 * Stores the settings of a data connection to a knowledge graph table and persists them as XML,
 * JSON and binary. Each property setter stores its value and then raises a change notification
 * named by that property's XML element constant. The XML and JSON readers assign the backing
 * fields directly, so loading raises no notifications. Every format lets the base class handle its
 * own members first and then adds this class's seven values. The binary layout uses a different
 * field order from the XML and JSON layouts.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using XmlReader = System.Xml.XmlReader;
using XmlWriter = System.Xml.XmlWriter;
using Binary = System.IO.BinaryReader;
using BinaryW = System.IO.BinaryWriter;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines a cim knowledge graph table data connection.
	/// </summary>
	public class CIMKnowledgeGraphTableDataConnection : CIMDataConnection
	{
		/// <summary>
		/// Each element name constant is both the XML tag and the name passed to
		/// RaisePropertyChanged, so renaming one changes the stored tag and the notification name
		/// together.
		/// </summary>
		private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString"; //string WorkspaceConnectionString
		private const string _xml_element_WorkspaceFactory = "WorkspaceFactory"; //WorkspaceFactory WorkspaceFactory
		private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID"; //string CustomWorkspaceFactoryCLSID
		private const string _xml_element_Dataset = "Dataset"; //string Dataset
		private const string _xml_element_DatasetType = "DatasetType"; //esriDatasetType DatasetType
		private const string _xml_element_DefinitionQuery = "DefinitionQuery"; //string DefinitionQuery
		private const string _xml_element_InclusionSetURI = "InclusionSetURI"; //string InclusionSetURI

		/// <summary />
		public CIMKnowledgeGraphTableDataConnection() { }
		/// <summary>
		/// The readers below write this and the other backing fields directly, bypassing the setter
		/// and its change notification.
		/// </summary>
		private string _workspaceConnectionString;

		/// <summary>
		/// Gets or sets the WorkspaceConnectionString.
		/// </summary>
		public string WorkspaceConnectionString
		{
			get { return _workspaceConnectionString; }
			set
			{
				_workspaceConnectionString = value;
				// The notification is raised after the field is assigned, so a listener that reads
				// the property sees the new value.
				RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
			}
		}
		private WorkspaceFactory _workspaceFactory;

		/// <summary>
		/// Gets or sets the WorkspaceFactory.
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
		private string _customWorkspaceFactoryCLSID;

		/// <summary>
		/// Gets or sets the CustomWorkspaceFactoryCLSID.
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
		private string _dataset;

		/// <summary>
		/// Gets or sets the Dataset.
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
		/// Until a reader or the setter assigns it, this holds the enum's zero value.
		/// </summary>
		private esriDatasetType _datasetType;

		/// <summary>
		/// Gets or sets the DatasetType.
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
		private string _definitionQuery;

		/// <summary>
		/// Gets or sets the DefinitionQuery.
		/// </summary>
		public string DefinitionQuery
		{
			get { return _definitionQuery; }
			set
			{
				_definitionQuery = value;
				RaisePropertyChanged(_xml_element_DefinitionQuery);
			}
		}
		private string _inclusionSetURI;

		/// <summary>
		/// Gets or sets the InclusionSetURI.
		/// </summary>
		public string InclusionSetURI
		{
			get { return _inclusionSetURI; }
			set
			{
				_inclusionSetURI = value;
				RaisePropertyChanged(_xml_element_InclusionSetURI);
			}
		}

		//XmlSerializable

		/// <summary>
		/// Reads the properties of this instance from the XML element that the reader is currently positioned on.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>True if the reader processed the XML element.</returns>
		/// <remarks>Called by the static _FromXml_ functions.</remarks>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class is offered the element first, so an element name it claims is never
			// matched by the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			// Each match consumes the element and returns true, and matching is by name only, so
			// the element order in the XML does not matter when reading.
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

			if (reader.Name == _xml_element_DefinitionQuery)
			{
				_definitionQuery = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_InclusionSetURI)
			{
				_inclusionSetURI = reader.ReadBasicElement<string>();
				return true;
			}

			// Returning false tells the caller that neither this class nor its base recognised the
			// element.
			return false;
		}

		/// <summary>
		/// Writes the properties of this instance to the XML.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <remarks>Called by ToXml.</remarks>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written before this class's elements, which appear in property
			// declaration order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
			writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);
			writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			writer.WriteElement(_xml_element_Dataset, _dataset);
			writer.WriteElement(_xml_element_DatasetType, _datasetType);
			writer.WriteElement(_xml_element_DefinitionQuery, _definitionQuery);
			writer.WriteElement(_xml_element_InclusionSetURI, _inclusionSetURI);
		}

		// System.Json.IJsonSerializable
		private const string _json_property_workspaceConnectionString = "workspaceConnectionString"; //SimpleMember
		private const string _json_property_workspaceFactory = "workspaceFactory"; //EnumMember
		private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID"; //SimpleMember
		private const string _json_property_dataset = "dataset"; //SimpleMember
		private const string _json_property_datasetType = "datasetType"; //EnumMember
		private const string _json_property_definitionQuery = "definitionQuery"; //SimpleMember
		private const string _json_property_inclusionSetURI = "inclusionSetURI"; //SimpleMember

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
			// The enum is stored as the string from ToString, which is the member name when the
			// value is defined and the number as text otherwise; TrySetEnumMember in Deserialize
			// reads it back.
			jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
			jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			jObject.AddValueProperty(_json_property_dataset, _dataset);
			jObject[_json_property_datasetType] = _datasetType.ToString();
			jObject.AddValueProperty(_json_property_definitionQuery, _definitionQuery);
			jObject.AddValueProperty(_json_property_inclusionSetURI, _inclusionSetURI);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each call uses the same key constant as the matching write in Serialize, so a key
			// renamed on one side only stops that value from round-tripping.
			jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
			jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
			jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
			jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
			jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
			jObject.TrySetSimpleMember(_json_property_definitionQuery, ref _definitionQuery);
			jObject.TrySetSimpleMember(_json_property_inclusionSetURI, ref _inclusionSetURI);
		}
		/// <summary>
		/// These methods delegate to the JSON utilities, which drive the Serialize and Deserialize
		/// overrides above.
		/// </summary>
		public static CIMKnowledgeGraphTableDataConnection FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMKnowledgeGraphTableDataConnection>(json, settings);
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		public CIMKnowledgeGraphTableDataConnection Clone() { return ProJsonUtils.Clone(this); }

		//IBinarySerializable

		internal static Guid CLSID { get; } = new Guid("329D1606-6745-4F6C-8514-13EEF5FA5368");

		/// <summary>
		/// Fields are read in the exact order that the binary Serialize writes them: definition
		/// query, inclusion set, connection string, factory, custom CLSID string, dataset, then
		/// dataset type. Changing the order on only one side shifts every later read.
		/// </summary>
		internal override void Deserialize(Binary reader)
		{
			base.Deserialize(reader);

			// Strings are stored with a character-count size prefix, matching the size type used
			// by WriteString.
			_definitionQuery = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_inclusionSetURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The factory is read as a raw Int32 and cast without translation, unlike the dataset
			// type below.
			_workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
			_customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The stored number for the dataset type is mapped through TranslateNativeEnumValue
			// before the cast; TranslateManagedEnumValue in Serialize applies the mapping in the
			// other direction.
			_datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
		}

		internal override void Serialize(BinaryW writer, bool writeCLSID = true)
		{
			// The class GUID is written only when the caller asks for it. Deserialize does not
			// read it, so the caller must have consumed it before calling Deserialize.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false keeps the base class from writing its own GUID, so only this class's
			// identifier precedes the data.
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_definitionQuery, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_inclusionSetURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Convert.ToInt32 writes the enum's underlying numeric value, which the reader casts
			// back directly.
			writer.Write(Convert.ToInt32(_workspaceFactory));
			BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
			// The managed enum value is translated before writing, so a stored value passes
			// through TranslateNativeEnumValue when it is read back.
			writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
		}

	}
}
