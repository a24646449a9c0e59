/*
 * Describes a diagram-related data connection: workspace connection details, dataset names and
 * types, a diagram dataset feature class and a network source ID, each stored in a private field.
 * The class converts those fields to and from XML, JSON and a binary stream. The public property
 * setters raise change notifications, but every reader assigns the fields directly, so loading
 * raises none. XML and JSON use one field order, and the binary format uses its own. Binary
 * Serialize and Deserialize must walk the fields in the same order, or every value after the first
 * mismatch is read from the wrong bytes.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// Extends CIMDataConnection; each override handles the base class's data first, then this
    /// class's eight fields.
    /// </summary>
    public class CIMDiagramRelQueryDataConnection : CIMDataConnection
    {
        #region Constants
        /// <summary>
        /// XML element names; the property setters also pass these as the names in their change
        /// notifications.
        /// </summary>
        private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
        private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
        private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
        private const string _xml_element_Dataset = "Dataset";
        private const string _xml_element_DatasetType = "DatasetType";
        private const string _xml_element_FeatureDataset = "FeatureDataset";
        private const string _xml_element_DiagramDatasetFeatureClass = "DiagramDatasetFeatureClass";
        private const string _xml_element_NetworkSourceID = "NetworkSourceID";

        /// <summary>
        /// JSON property keys, the camel-case spellings of the XML element names.
        /// </summary>
        private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
        private const string _json_property_workspaceFactory = "workspaceFactory";
        private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
        private const string _json_property_dataset = "dataset";
        private const string _json_property_datasetType = "datasetType";
        private const string _json_property_featureDataset = "featureDataset";
        private const string _json_property_diagramDatasetFeatureClass = "diagramDatasetFeatureClass";
        private const string _json_property_networkSourceID = "networkSourceID";
        #endregion

        #region Members
        /// <summary>
        /// Backing fields, which the XML, JSON and binary readers set directly without going
        /// through the setters.
        /// </summary>
        private String _workspaceConnectionString;
        private WorkspaceFactory _workspaceFactory;
        private String _customWorkspaceFactoryCLSID;
        private String _dataset;
        private esriDatasetType _datasetType;
        private String _featureDataset;
        private esriDiagramDatasetFeatureClass _diagramDatasetFeatureClass;
        /// <summary>
        /// Starts at 0 when nothing has been loaded; JSON serialization passes 0 as the default for
        /// this value.
        /// </summary>
        private Int32 _networkSourceID;
        #endregion

        #region Properties

        #region WorkspaceConnectionString

        public String WorkspaceConnectionString
        {
            get => _workspaceConnectionString;
            // Each setter stores the value first and then raises the notification, so a handler
            // that reads the property sees the new value.
            set { _workspaceConnectionString = value; RaisePropertyChanged(_xml_element_WorkspaceConnectionString); }
        }

        #endregion

        #region WorkspaceFactory

        public WorkspaceFactory WorkspaceFactory
        {
            get => _workspaceFactory;
            set { _workspaceFactory = value; RaisePropertyChanged(_xml_element_WorkspaceFactory); }
        }

        #endregion

        #region CustomWorkspaceFactoryCLSID

        public String CustomWorkspaceFactoryCLSID
        {
            get => _customWorkspaceFactoryCLSID;
            set { _customWorkspaceFactoryCLSID = value; RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID); }
        }

        #endregion

        #region Dataset

        public String Dataset
        {
            get => _dataset;
            set { _dataset = value; RaisePropertyChanged(_xml_element_Dataset); }
        }

        #endregion

        #region DatasetType

        public esriDatasetType DatasetType
        {
            get => _datasetType;
            set { _datasetType = value; RaisePropertyChanged(_xml_element_DatasetType); }
        }

        #endregion

        #region FeatureDataset

        public String FeatureDataset
        {
            get => _featureDataset;
            set { _featureDataset = value; RaisePropertyChanged(_xml_element_FeatureDataset); }
        }

        #endregion

        #region DiagramDatasetFeatureClass

        public esriDiagramDatasetFeatureClass DiagramDatasetFeatureClass
        {
            get => _diagramDatasetFeatureClass;
            set { _diagramDatasetFeatureClass = value; RaisePropertyChanged(_xml_element_DiagramDatasetFeatureClass); }
        }

        #endregion

        #region NetworkSourceID

        public Int32 NetworkSourceID
        {
            get => _networkSourceID;
            set { _networkSourceID = value; RaisePropertyChanged(_xml_element_NetworkSourceID); }
        }

        #endregion

        #endregion

        #region Overrides

        #region Xml

        /// <summary>
        /// Reads one XML element at a time. It returns true when the current element is handled
        /// here or by the base class, and false otherwise, so the caller can skip or report unknown
        /// elements.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first look, so inherited elements are never read into this
            // class's fields.
            if (base.ReadXmlElement(reader)) return true;
            if (reader.Name == _xml_element_WorkspaceConnectionString)
            {
                // ReadBasicElement converts the element to the requested type, which is String
                // here and the enum or Int32 type in the branches below.
                _workspaceConnectionString = reader.ReadBasicElement<String>();
                return true;
            }
            if (reader.Name == _xml_element_WorkspaceFactory)
            {
                _workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>();
                return true;
            }
            if (reader.Name == _xml_element_CustomWorkspaceFactoryCLSID)
            {
                _customWorkspaceFactoryCLSID = reader.ReadBasicElement<String>();
                return true;
            }
            if (reader.Name == _xml_element_Dataset)
            {
                _dataset = reader.ReadBasicElement<String>();
                return true;
            }
            if (reader.Name == _xml_element_DatasetType)
            {
                _datasetType = reader.ReadBasicElement<esriDatasetType>();
                return true;
            }
            if (reader.Name == _xml_element_FeatureDataset)
            {
                _featureDataset = reader.ReadBasicElement<String>();
                return true;
            }
            if (reader.Name == _xml_element_DiagramDatasetFeatureClass)
            {
                _diagramDatasetFeatureClass = reader.ReadBasicElement<esriDiagramDatasetFeatureClass>();
                return true;
            }
            if (reader.Name == _xml_element_NetworkSourceID)
            {
                _networkSourceID = reader.ReadBasicElement<Int32>();
                return true;
            }
            // The name matched none of this class's elements.
            return false;
        }

        /// <summary>
        /// Writes the base class's elements and then one element per field, in the same order as
        /// the constants.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
            writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);
            writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
            writer.WriteElement(_xml_element_Dataset, _dataset);
            writer.WriteElement(_xml_element_DatasetType, _datasetType);
            writer.WriteElement(_xml_element_FeatureDataset, _featureDataset);
            writer.WriteElement(_xml_element_DiagramDatasetFeatureClass, _diagramDatasetFeatureClass);
            writer.WriteElement(_xml_element_NetworkSourceID, _networkSourceID);
        }

        #endregion

        #region Json

        /// <summary>
        /// Writes the base class's JSON properties first. Strings are written with
        /// AddValueProperty, and the three enums are written as their names through ToString.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
            // Stores the enum's name, such as its member name, rather than its number; Deserialize
            // reads it back with TrySetEnumMember.
            jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
            jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
            jObject.AddValueProperty(_json_property_dataset, _dataset);
            jObject[_json_property_datasetType] = _datasetType.ToString();
            jObject.AddValueProperty(_json_property_featureDataset, _featureDataset);
            jObject[_json_property_diagramDatasetFeatureClass] = _diagramDatasetFeatureClass.ToString();
            // Unlike the string fields, this call gets a default of 0 and the settings, so the
            // settings decide how the default value is written.
            jObject.AddValueProperty(_json_property_networkSourceID, _networkSourceID, 0, settings);
        }

        /// <summary>
        /// Reads the base class's JSON first, then each field by key, using TrySetEnumMember for
        /// the three enum fields and TrySetSimpleMember for the rest.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
            jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
            jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
            jObject.TrySetSimpleMember(_json_property_dataset, ref _dataset);
            jObject.TrySetEnumMember(_json_property_datasetType, ref _datasetType);
            jObject.TrySetSimpleMember(_json_property_featureDataset, ref _featureDataset);
            jObject.TrySetEnumMember(_json_property_diagramDatasetFeatureClass, ref _diagramDatasetFeatureClass);
            jObject.TrySetSimpleMember(_json_property_networkSourceID, ref _networkSourceID);
        }

        /// <summary>
        /// Parses a JSON string into a new instance through JsonUtils; settings may be null.
        /// </summary>
        public static CIMDiagramRelQueryDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMDiagramRelQueryDataConnection>(json,settings);
        }

        /// <summary>
        /// Hands the instance to JsonUtils, which writes it through the Serialize override above.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Returns a copy made by ProJsonUtils.Clone; the source instance is not changed.
        /// </summary>
        public CIMDiagramRelQueryDataConnection Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        #endregion

        #region Binary

        /// <summary>
        /// Reads no GUID. The stream must already be positioned after any CLSID that Serialize
        /// wrote, and at the base class's data. The field order here is the binary layout, and it
        /// differs from the XML order.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Enums are stored as raw Int32 values and cast back without a range check.
            _diagramDatasetFeatureClass = (esriDiagramDatasetFeatureClass)reader.ReadInt32();
            _networkSourceID = reader.ReadInt32();
            // Strings are stored with a character-count size prefix, matching the WriteString
            // calls in Serialize.
            _featureDataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
            _customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Only DatasetType goes through TranslateNativeEnumValue, so its stored number and its
            // managed enum value can differ. Serialize applies the reverse translation.
            _datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
        }

        /// <summary>
        /// Writes the binary record: an optional leading CLSID, the base class's data, then the
        /// fields in exactly the order Deserialize reads them.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // writeCLSID is true when this object starts its own record. Subclasses call with
            // false so the stream carries only the outermost type's GUID.
            if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
            // Passes false for writeCLSID, so the base class is not asked to write a GUID of its
            // own.
            base.Serialize(writer, false);
            writer.Write(Convert.ToInt32(_diagramDatasetFeatureClass));
            writer.Write(_networkSourceID);
            BinaryUtil.WriteString(_featureDataset, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(Convert.ToInt32(_workspaceFactory));
            BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Maps the managed DatasetType value back to its stored number, the reverse of
            // TranslateNativeEnumValue.
            writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
        }

        /// <summary>
        /// Fixed GUID that Serialize writes ahead of the record when writeCLSID is true.
        /// </summary>
        static internal Guid CLSID { get; } = new Guid(640772873, 8687, 18904, 174, 51, 235, 67, 74, 113, 165, 7);

        #endregion

        #endregion
    }


}
