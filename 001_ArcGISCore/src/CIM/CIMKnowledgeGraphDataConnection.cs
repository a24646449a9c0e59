/*
 * Describes a data connection to a knowledge graph by a workspace connection string, a workspace
 * factory, a custom factory identifier string, a dataset name, a dataset type and a definition
 * query, and converts these between the object and XML, JSON and binary. XML and JSON handle the
 * six fields in declaration order after the base members. The binary layout instead puts the
 * definition query first, so any change must be made the same way in both binary methods. Enums
 * are written as names in JSON and as 32-bit integers in binary, and only the dataset type passes
 * through a native/managed value translation. Each setter raises a change notification named after
 * its XML element.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMKnowledgeGraphDataConnection : CIMDataConnection
	{ 
		#region Constants
		private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
		private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
		private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
		private const string _xml_element_Dataset = "Dataset";
		private const string _xml_element_DatasetType = "DatasetType";
		private const string _xml_element_DefinitionQuery = "DefinitionQuery";
		private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
		private const string _json_property_workspaceFactory = "workspaceFactory";
		private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
		private const string _json_property_dataset = "dataset";
		private const string _json_property_datasetType = "datasetType";
		private const string _json_property_definitionQuery = "definitionQuery";
		#endregion

		#region Members
		/// <summary>
		/// The constructor sets nothing, so the strings start as null and both enums start at
		/// numeric zero.
		/// </summary>
		private string _workspaceConnectionString;
		private WorkspaceFactory _workspaceFactory;
		private string _customWorkspaceFactoryCLSID;
		private string _dataset;
		private esriDatasetType _datasetType;
		private string _definitionQuery;
		#endregion

		#region Properties
		public string WorkspaceConnectionString
		{
			get { return _workspaceConnectionString; }
			set 
			{
				_workspaceConnectionString = value;
				RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
			}
		}

		public WorkspaceFactory WorkspaceFactory
		{
			get { return _workspaceFactory; }
			set 
			{
				_workspaceFactory = value;
				RaisePropertyChanged(_xml_element_WorkspaceFactory);
			}
		}

		public string CustomWorkspaceFactoryCLSID
		{
			get { return _customWorkspaceFactoryCLSID; }
			set 
			{
				_customWorkspaceFactoryCLSID = value;
				RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
			}
		}

		public string Dataset
		{
			get { return _dataset; }
			set 
			{
				_dataset = value;
				RaisePropertyChanged(_xml_element_Dataset);
			}
		}

		public esriDatasetType DatasetType
		{
			get { return _datasetType; }
			set 
			{
				_datasetType = value;
				RaisePropertyChanged(_xml_element_DatasetType);
			}
		}

		public string DefinitionQuery
		{
			get { return _definitionQuery; }
			set 
			{
				_definitionQuery = value;
				RaisePropertyChanged(_xml_element_DefinitionQuery);
			}
		}
		#endregion

		/// <summary>
		/// Tries the base first, so inherited elements are matched before these. The element name
		/// then selects one of six fields. Unknown names return false without reading, so the
		/// caller can deal with them. For example, an element named Dataset is read as a string
		/// into _dataset and true is returned.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
			
            if (reader.Name == _xml_element_WorkspaceConnectionString)
            {
                // string is the property type
					_workspaceConnectionString = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_WorkspaceFactory)
            {
                // WorkspaceFactory is the property type
					_workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>();
                return true;
            }
            if (reader.Name == _xml_element_CustomWorkspaceFactoryCLSID)
            {
                // string is the property type
					_customWorkspaceFactoryCLSID = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_Dataset)
            {
                // string is the property type
					_dataset = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_DatasetType)
            {
                // esriDatasetType is the property type
					_datasetType = reader.ReadBasicElement<esriDatasetType>();
                return true;
            }
            if (reader.Name == _xml_element_DefinitionQuery)
            {
                // string is the property type
					_definitionQuery = reader.ReadBasicElement<string>();
                return true;
            }
            return false;
        }
		
		/// <summary>
		/// The order here is base, then WorkspaceConnectionString through DefinitionQuery as the
		/// fields are declared. This differs from the binary order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
        {
			base.WriteXmlElements(writer);
			
			writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString, false);
			writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory, false);
			writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, false);
			writer.WriteElement(_xml_element_Dataset, _dataset, false);
			writer.WriteElement(_xml_element_DatasetType, _datasetType, false);
			writer.WriteElement(_xml_element_DefinitionQuery, _definitionQuery, false);
		}
	
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			// Strings go through AddValueProperty, but both enums are assigned directly as their
			// ToString text. JSON therefore holds enum member names rather than numbers.
			jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString, true);
			jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
			jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, true);
			jObject.AddValueProperty(_json_property_dataset, _dataset, true);
			jObject[_json_property_datasetType] = _datasetType.ToString();
			jObject.AddValueProperty(_json_property_definitionQuery, _definitionQuery, true);
		}

		/// <summary>
		/// Must read the same JSON property names that Serialize writes. Enum values arrive as the
		/// name strings produced by ToString and are parsed back by TrySetEnumMember.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
			jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
			jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
			jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
			jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
			jObject.TrySetSimpleMember(_json_property_definitionQuery, ref _definitionQuery);
		}

		public static CIMKnowledgeGraphDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphDataConnection>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphDataConnection Clone()
		{
			return this.Clone<CIMKnowledgeGraphDataConnection>();
		}
		#region Binary serialization
		/// <summary>
		/// Reads the body after the type GUID has already been consumed. The definition query comes
		/// first here, unlike in XML and JSON. Each string is prefixed by its character count, as
		/// Serialize writes it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			_definitionQuery = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The factory is cast straight from the stored integer with no translation, so its
			// numeric values must match what Serialize stores with Convert.ToInt32.
			_workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
			_customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The stored native number is mapped to the managed enum value, the reverse of the
			// translation in Serialize. A plain cast here would mis-map any value where the two
			// numberings differ.
			_datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
			
		}

		/// <summary>
		/// Writes at most one GUID: only when writeCLSID is true, and the base is told not to write
		/// its own.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			
			// The stream carries no names, only values in sequence. Deserialize must read exactly
			// this order: definition query, connection string, factory, custom CLSID string,
			// dataset, dataset type.
			BinaryUtil.WriteString(_definitionQuery, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Stores the raw enum number without translation, which matches the plain cast in
			// Deserialize.
			writer.Write(Convert.ToInt32(_workspaceFactory));
			BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
			// The managed dataset type is translated to its native number before writing, so
			// readers must apply TranslateNativeEnumValue to get it back.
			writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
			
		}

		#endregion

		public CIMKnowledgeGraphDataConnection()
		{
		}

		/// <summary>
		/// Identifies this type in binary data and is written before the body when writeCLSID is
		/// true. Changing it changes the identifier in every stream written afterwards.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1863759229, 16631, 17272, 179, 98, 21, 27, 145, 227, 195, 40);
	}
}
