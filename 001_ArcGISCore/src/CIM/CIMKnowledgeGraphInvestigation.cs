/*
 * Describes a knowledge graph investigation as a CIMDefinition that holds one data connection and
 * seven arrays: configurations, definitions, type infos, custom string maps and data model
 * visualizations. Each of these eight members goes through XML, JSON and a binary stream, and the
 * base class always handles its own members first. XML reading dispatches on the element name, so
 * the order of those elements does not matter. The binary form depends on a fixed sequence: the
 * data connection, then the seven arrays in declaration order. This class writes the type GUID
 * only when writeCLSID is true and never asks the base for one.
 */
using System;
using System.Xml;

using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Every member starts as null until a property setter or one of the deserializers assigns it.
	/// </summary>
	public class CIMKnowledgeGraphInvestigation : CIMDefinition
	{

        #region Constants

        /// <summary>
        /// The XML element names double as the property names passed to RaisePropertyChanged, so
        /// renaming one changes both the XML shape and the notifications.
        /// </summary>
        const string _xml_element_DataConnection = "DataConnection";
        const string _xml_element_DataLoadingConfigurations = "DataLoadingConfigurations";
        const string _xml_element_SearchDefinitions = "SearchDefinitions";
        const string _xml_element_QueryDefinitions = "QueryDefinitions";
        const string _xml_element_FilteredFindPathsConfigurations = "FilteredFindPathsConfigurations";
        const string _xml_element_TypeInfos = "TypeInfos";
        const string _xml_element_CustomProperties = "CustomProperties";
        const string _xml_element_DataModelVisualizations = "DataModelVisualizations";
        /// <summary>
        /// The JSON names are the camel-cased forms of the XML names, and Deserialize looks members
        /// up by these exact names, so JSON stored under an old name would no longer be read.
        /// </summary>
        const string _json_property_dataConnection = "dataConnection";
        const string _json_property_dataLoadingConfigurations = "dataLoadingConfigurations";
        const string _json_property_searchDefinitions = "searchDefinitions";
        const string _json_property_queryDefinitions = "queryDefinitions";
        const string _json_property_filteredFindPathsConfigurations = "filteredFindPathsConfigurations";
        const string _json_property_typeInfos = "typeInfos";
        const string _json_property_customProperties = "customProperties";
        const string _json_property_dataModelVisualizations = "dataModelVisualizations";

        #endregion


        #region Fields
        /// <summary>
        /// Written at the start of the binary form when writeCLSID is true; the binary Deserialize
        /// does not read it, so the caller must consume it first.
        /// </summary>
        internal static readonly Guid CLSID = new("7E72AF92-6627-4632-AE53-51AA534C3780");

		CIMDataConnection _dataConnection;
		CIMKnowledgeGraphDataLoadingConfiguration[] _dataLoadingConfigurations;
		CIMKnowledgeGraphSearchDefinition[] _searchDefinitions;
		CIMKnowledgeGraphQueryDefinition[] _queryDefinitions;
		CIMFilteredFindPathsConfiguration[] _filteredFindPathsConfigurations;
		CIMKnowledgeGraphInvestigationTypeInfo[] _typeInfos;
		CIMStringMap[] _customProperties;
		CIMKGDataModelVisualization[] _dataModelVisualizations;

        #endregion

        #region Properties
        /// <summary>
        /// Every setter stores the value first and then raises the change notification, so handlers
        /// already see the new value.
        /// </summary>
        public CIMDataConnection DataConnection
        {
            get { return _dataConnection; }
            set { _dataConnection = value; RaisePropertyChanged(_xml_element_DataConnection); }
        }
        /// <summary>
        /// The getter returns the stored array itself, so changing its elements in place raises no
        /// change notification; only assigning a new array does.
        /// </summary>
        public CIMKnowledgeGraphDataLoadingConfiguration[] DataLoadingConfigurations
        {
            get { return _dataLoadingConfigurations; }
            set { _dataLoadingConfigurations = value; RaisePropertyChanged(_xml_element_DataLoadingConfigurations); }
        }
        public CIMKnowledgeGraphSearchDefinition[] SearchDefinitions
        {
            get { return _searchDefinitions; }
            set { _searchDefinitions = value; RaisePropertyChanged(_xml_element_SearchDefinitions); }
        }
        public CIMKnowledgeGraphQueryDefinition[] QueryDefinitions
        {
            get { return _queryDefinitions; }
            set { _queryDefinitions = value; RaisePropertyChanged(_xml_element_QueryDefinitions); }
        }
        public CIMFilteredFindPathsConfiguration[] FilteredFindPathsConfigurations
        {
            get { return _filteredFindPathsConfigurations; }
            set { _filteredFindPathsConfigurations = value; RaisePropertyChanged(_xml_element_FilteredFindPathsConfigurations); }
        }
        public CIMKnowledgeGraphInvestigationTypeInfo[] TypeInfos
        {
            get { return _typeInfos; }
            set { _typeInfos = value; RaisePropertyChanged(_xml_element_TypeInfos); }
        }
        public CIMStringMap[] CustomProperties
        {
            get { return _customProperties; }
            set { _customProperties = value; RaisePropertyChanged(_xml_element_CustomProperties); }
        }
        public CIMKGDataModelVisualization[] DataModelVisualizations
        {
            get { return _dataModelVisualizations; }
            set { _dataModelVisualizations = value; RaisePropertyChanged(_xml_element_DataModelVisualizations); }
        }
        #endregion

        #region Xml serialization

        protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class is offered each element first; only elements it does not claim are
			// matched against this class's eight names below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_DataConnection)
			{
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_DataLoadingConfigurations)
			{
				_dataLoadingConfigurations = reader.ReadCIMArrayElement<CIMKnowledgeGraphDataLoadingConfiguration>();
				return true;
			}
			if (reader.Name == _xml_element_SearchDefinitions)
			{
				_searchDefinitions = reader.ReadCIMArrayElement<CIMKnowledgeGraphSearchDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_QueryDefinitions)
			{
				_queryDefinitions = reader.ReadCIMArrayElement<CIMKnowledgeGraphQueryDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_FilteredFindPathsConfigurations)
			{
				_filteredFindPathsConfigurations = reader.ReadCIMArrayElement<CIMFilteredFindPathsConfiguration>();
				return true;
			}
			if (reader.Name == _xml_element_TypeInfos)
			{
				_typeInfos = reader.ReadCIMArrayElement<CIMKnowledgeGraphInvestigationTypeInfo>();
				return true;
			}
			if (reader.Name == _xml_element_CustomProperties)
			{
				_customProperties = reader.ReadCIMArrayElement<CIMStringMap>();
				return true;
			}
			if (reader.Name == _xml_element_DataModelVisualizations)
			{
				_dataModelVisualizations = reader.ReadCIMArrayElement<CIMKGDataModelVisualization>();
				return true;
			}
			// False tells the caller that the element belongs to neither this class nor its base.
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then this class's eight members in declaration
			// order.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
			writer.WriteArrayElement(_xml_element_DataLoadingConfigurations, _dataLoadingConfigurations, false);
			writer.WriteArrayElement(_xml_element_SearchDefinitions, _searchDefinitions, false);
			writer.WriteArrayElement(_xml_element_QueryDefinitions, _queryDefinitions, false);
			writer.WriteArrayElement(_xml_element_FilteredFindPathsConfigurations, _filteredFindPathsConfigurations, false);
			writer.WriteArrayElement(_xml_element_TypeInfos, _typeInfos, false);
			writer.WriteArrayElement(_xml_element_CustomProperties, _customProperties, false);
			writer.WriteArrayElement(_xml_element_DataModelVisualizations, _dataModelVisualizations, false);
		}

		#endregion
		#region Json serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The data connection is a single object and uses the object helper; the seven arrays
			// below use the array variants.
			jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_dataLoadingConfigurations, _dataLoadingConfigurations, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_searchDefinitions, _searchDefinitions, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_queryDefinitions, _queryDefinitions, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_filteredFindPathsConfigurations, _filteredFindPathsConfigurations, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_typeInfos, _typeInfos, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_customProperties, _customProperties, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_dataModelVisualizations, _dataModelVisualizations, settings);
		}

		#endregion
		#region Json deserialization

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each member is looked up by its own JSON name, so the order of properties in the
			// input does not matter.
			jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_dataLoadingConfigurations, ref _dataLoadingConfigurations, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_searchDefinitions, ref _searchDefinitions, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_queryDefinitions, ref _queryDefinitions, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_filteredFindPathsConfigurations, ref _filteredFindPathsConfigurations, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_typeInfos, ref _typeInfos, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_customProperties, ref _customProperties, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_dataModelVisualizations, ref _dataModelVisualizations, settings);
		}

		public static CIMKnowledgeGraphInvestigation FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphInvestigation>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns the derived type directly, so callers need no cast.
		/// </summary>
		public CIMKnowledgeGraphInvestigation Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeGraphInvestigation>(this);
		}

		#endregion
		#region Binary serialization

		internal override void Deserialize(BinaryReader reader)
		{
			// Reads must follow the exact sequence written by Serialize below: base data, the data
			// connection, then the seven arrays in the same order. Swapping any two lines
			// misaligns every value after them.
			base.Deserialize(reader);
			// The as cast gives null rather than an exception if the object read is not a
			// CIMDataConnection.
			_dataConnection = reader.ReadCIMObject() as CIMDataConnection;
			// Each array is read by reference into its field, in the order in which Serialize
			// writes them.
			BinaryUtil.ReadCIMObjectArray(ref _dataLoadingConfigurations, reader);
			BinaryUtil.ReadCIMObjectArray(ref _searchDefinitions, reader);
			BinaryUtil.ReadCIMObjectArray(ref _queryDefinitions, reader);
			BinaryUtil.ReadCIMObjectArray(ref _filteredFindPathsConfigurations, reader);
			BinaryUtil.ReadCIMObjectArray(ref _typeInfos, reader);
			BinaryUtil.ReadCIMObjectArray(ref _customProperties, reader);
			BinaryUtil.ReadCIMObjectArray(ref _dataModelVisualizations, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false means the base is not asked to write a GUID of its own, so the only
			// GUID requested here is this class's.
			base.Serialize(writer, false);
			// The data connection comes before the arrays, and Deserialize reads it back at the
			// same position.
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
			BinaryUtil.WriteCIMObjectArray(_dataLoadingConfigurations, writer);
			BinaryUtil.WriteCIMObjectArray(_searchDefinitions, writer);
			BinaryUtil.WriteCIMObjectArray(_queryDefinitions, writer);
			BinaryUtil.WriteCIMObjectArray(_filteredFindPathsConfigurations, writer);
			BinaryUtil.WriteCIMObjectArray(_typeInfos, writer);
			BinaryUtil.WriteCIMObjectArray(_customProperties, writer);
			// A new member must be written here and read in the binary Deserialize at matching
			// positions, after the current last array.
			BinaryUtil.WriteCIMObjectArray(_dataModelVisualizations, writer);
		}

		#endregion

    }
}
