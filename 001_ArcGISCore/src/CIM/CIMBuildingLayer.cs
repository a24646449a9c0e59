using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a building layer in a map.
  /// </summary>
  public class CIMBuildingLayer : CIMBaseLayer
  {
        #region Constants

        private const string _xml_element_Filters = "Filters";
        private const string _xml_element_ActiveFilterID = "ActiveFilterID";
        private const string _xml_element_BuildingDisciplineLayers = "BuildingDisciplineLayers";
        private const string _xml_element_ExteriorLayer = "ExteriorLayer";
        private const string _xml_element_BuildingID = "BuildingID";
        private const string _xml_element_DataConnection = "DataConnection";
        private const string _xml_element_SummaryStatisticsURI = "SummaryStatisticsURI";

        private const string _json_property_filters = "filters";
        private const string _json_property_activeFilterID = "activeFilterID";
        private const string _json_property_buildingDisciplineLayers = "buildingDisciplineLayers";
        private const string _json_property_exteriorLayer = "exteriorLayer";
        private const string _json_property_buildingID = "buildingID";
        private const string _json_property_dataConnection = "dataConnection";
        private const string _json_property_summaryStatisticsURI = "summaryStatisticsURI";

        #endregion Constants

        /// <summary>
        /// Gets and sets the 3D rendering filters.
        /// </summary>
        public CIMObject3DRenderingFilter[] Filters { get => _filters; set { _filters = value; RaisePropertyChanged(_xml_element_Filters);}}
        private CIMObject3DRenderingFilter[] _filters;

        /// <summary>
        /// Gets and sets the ID of the active filter.
        /// </summary>
        public string ActiveFilterID { get => _activeFilterID; set { _activeFilterID = value; RaisePropertyChanged(_xml_element_ActiveFilterID);}}
        private string _activeFilterID;

        /// <summary>
        /// Gets and sets the building discipline layers.
        /// </summary>
        public string[] BuildingDisciplineLayers { get => _buildingDisciplineLayers; set { _buildingDisciplineLayers = value; RaisePropertyChanged(_xml_element_BuildingDisciplineLayers);}}
        private string[] _buildingDisciplineLayers;

        /// <summary>
        /// Gets and sets the exterior layer.
        /// </summary>
        public string ExteriorLayer { get => _exteriorLayer; set { _exteriorLayer = value; RaisePropertyChanged(_xml_element_ExteriorLayer);}}
        private string _exteriorLayer;

        /// <summary>
        /// Gets and sets the building identifier.
        /// </summary>
        public string BuildingID { get => _buildingID; set { _buildingID = value; RaisePropertyChanged(_xml_element_BuildingID);}}
        private string _buildingID;

        /// <summary>
        /// Gets and sets the data connection.
        /// </summary>
        public CIMDataConnection DataConnection { get => _dataConnection; set { _dataConnection = value; RaisePropertyChanged(_xml_element_DataConnection);}}
        private CIMDataConnection _dataConnection;

        /// <summary>
        /// Gets and sets the summary statistics URI.
        /// </summary>
        public string SummaryStatisticsURI { get => _summaryStatisticsURI; set { _summaryStatisticsURI = value; RaisePropertyChanged(_xml_element_SummaryStatisticsURI);}}
        private string _summaryStatisticsURI;

        #region Xml Deserialization
        /// <summary>
        /// Called during deserialization to read the child element of the current xml node being read.
        /// </summary>
        /// <param name="reader">The xml reader.</param>
        /// <returns>bool</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // Base elements are tried first; an element the base consumes is never offered to the
            // checks below.
            if (base.ReadXmlElement(reader)) return true;

            if (reader.Name == _xml_element_Filters)
            {
                // Filters are read as an array of CIM objects, while discipline layers below are
                // read as a plain string array.
                _filters = reader.ReadCIMArrayElement<CIMObject3DRenderingFilter>();
              return true;
            }
            if (reader.Name == _xml_element_ActiveFilterID)
            {
                _activeFilterID = reader.ReadBasicElement<string>();
              return true;
            }
            if (reader.Name == _xml_element_BuildingDisciplineLayers)
            {
                _buildingDisciplineLayers = reader.ReadCIMSimpleArrayElement<string>();
              return true;
            }
            if (reader.Name == _xml_element_ExteriorLayer)
            {
                _exteriorLayer = reader.ReadBasicElement<string>();
              return true;
            }
            if (reader.Name == _xml_element_BuildingID)
            {
                _buildingID = reader.ReadBasicElement<string>();
              return true;
            }
            if (reader.Name == _xml_element_DataConnection)
            {
                _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
              return true;
            }
            if (reader.Name == _xml_element_SummaryStatisticsURI)
            {
                _summaryStatisticsURI = reader.ReadBasicElement<string>();
              return true;
            }
            // Returning false leaves the element to the caller, so an unknown element name is not
            // consumed here.
            return false;
        }
        #endregion
        #region Xml Serialization
        /// <summary>
        /// Called during serialization to write the element for each public property.
        /// </summary>
        /// <param name="writer">The xml writer</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteArrayElement<CIMObject3DRenderingFilter>(_xml_element_Filters, _filters);
            writer.WriteElement<string>(_xml_element_ActiveFilterID, _activeFilterID);
            writer.WriteArrayElement<string>(_xml_element_BuildingDisciplineLayers, _buildingDisciplineLayers);
            writer.WriteElement<string>(_xml_element_ExteriorLayer, _exteriorLayer);
            writer.WriteElement<string>(_xml_element_BuildingID, _buildingID);
            writer.WriteElement<CIMDataConnection>(_xml_element_DataConnection, _dataConnection);
            writer.WriteElement<string>(_xml_element_SummaryStatisticsURI, _summaryStatisticsURI);
        }
        #endregion

        #region Json Deserialization

        /// <summary>
        /// Fills the CIM object instance using data from a JSON object.
        /// </summary>
        /// <param name="jObject">JObject that will contain the serialized data.</param>
        /// <param name="settings">Parameters for deserializing JSON data</param>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Each TrySet call leaves the field unchanged when the property is absent from the
            // JSON, so missing members keep their current values.
            jObject.TrySetCIMObjectArrayMember(_json_property_filters, ref _filters, settings);
            jObject.TrySetSimpleMember(_json_property_activeFilterID, ref _activeFilterID);
            jObject.TrySetSimpleArrayMember(_json_property_buildingDisciplineLayers, ref _buildingDisciplineLayers);
            jObject.TrySetSimpleMember(_json_property_exteriorLayer, ref _exteriorLayer);
            jObject.TrySetSimpleMember(_json_property_buildingID, ref _buildingID);
            jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
            jObject.TrySetSimpleMember(_json_property_summaryStatisticsURI, ref _summaryStatisticsURI);

        }

        /// <summary>
        /// Creates a CIM object from JSON.
        /// </summary>
        /// <param name="json">Json string (UTF-8)</param>
        /// <param name="settings">Parameters for deserializing json data</param>
        /// <returns>CIMBuildingLayer</returns>
        public static CIMBuildingLayer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMBuildingLayer>(json, settings);
        }
        #endregion
        #region Json Serialization

        /// <summary>
        /// Fills a Json object with the instance data.
        /// </summary>
        /// <param name="jObject">JObject that will contain the serialized data.</param>
        /// <param name="settings">Parameters for serializing data as json.</param>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddCIMObjectArrayProperty(_json_property_filters, _filters, settings);
            // Strings are passed with the trailing true flag, unlike the default-value form used
            // for numbers elsewhere.
            jObject.AddValueProperty(_json_property_activeFilterID, _activeFilterID, true);
            jObject.AddSimpleArrayProperty(_json_property_buildingDisciplineLayers, _buildingDisciplineLayers);
            jObject.AddValueProperty(_json_property_exteriorLayer, _exteriorLayer, true);
            jObject.AddValueProperty(_json_property_buildingID, _buildingID, true);
            jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
            jObject.AddValueProperty(_json_property_summaryStatisticsURI, _summaryStatisticsURI, true);
        }

        /// <summary>
        /// Generate a json string that represents this object.
        /// </summary>
        /// <param name="settings">Optional parameters for formatting the serialized data.</param>
        /// <returns>String that contains the json used to create this object.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this CIM object graph
        /// </summary>
        public new CIMBuildingLayer Clone() => ProJsonUtils.Clone<CIMBuildingLayer>(this);

        #endregion
        #region Binary Deserialization
        /// <summary>
        /// Binary deserialization of a CIM object instance
        /// </summary>
        /// <param name="reader">The reader stream to read data from</param>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The binary field order differs from the XML and JSON order and must match Serialize
            // exactly; the stream carries no names, so any reorder or insertion misreads every
            // later field.
            _buildingDisciplineLayers = BinaryUtil.ReadStringArray(reader);
            _exteriorLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _buildingID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // A binary object of another type yields null here through the as cast rather than an
            // exception.
            _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
            _summaryStatisticsURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Filters and the active filter ID come last in the binary stream, after the summary
            // statistics URI, mirroring the write order in Serialize.
            BinaryUtil.ReadCIMObjectArray(ref _filters, reader);
            _activeFilterID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        }

        /// <summary>
        /// Binary serialization of a CIM object instance
        /// </summary>
        /// <param name="writer">The writer stream to write data to</param>
        /// <param name="writeCLSID">if set to <c>true</c> writer the CLSID of the CIM object instance</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID is written only when this type is the outermost writer; a subclass calling
            // this with false has already written its own CLSID.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // The base writes its fields without its own CLSID, since this class's CLSID has
            // already identified the type; the base fields must precede this class's fields to
            // match Deserialize.
            base.Serialize(writer, false);
            BinaryUtil.WriteSimpleArray(_buildingDisciplineLayers, writer);
            BinaryUtil.WriteString(_exteriorLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_buildingID, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_dataConnection, writer);
            BinaryUtil.WriteString(_summaryStatisticsURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObjectArray(_filters, writer);
            BinaryUtil.WriteString(_activeFilterID, writer, BinaryUtil.StringSizeType.CharacterCount);
        }

        #endregion
        #region Private members
        /// <summary>
        /// This identifier tags the binary form of this type, so changing it stops previously
        /// written data from being recognised as a building layer.
        /// </summary>
        internal static new Guid CLSID { get; } = new Guid("036BCCBB-8EB0-45FB-8C58-C56C515B5DFA");

        #endregion
  }
}
