/*
 * Describes a network diagram data connection: workspace connection details, a dataset with its
 * type, a feature dataset, a diagram name, a stored flag and a table name. The class converts
 * these fields to and from XML, JSON and a binary stream. Public setters raise change
 * notifications named after the XML elements, while every reader writes the fields directly and
 * raises none. The binary layout puts the diagram-specific fields before the workspace fields.
 * Serialize and Deserialize must keep exactly the same sequence, or each later field is read from
 * the wrong bytes.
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
    /// Extends CIMDataConnection; each serialization override handles the base class's data before
    /// this class's nine fields.
    /// </summary>
    public class CIMNetworkDiagramDataConnection : CIMDataConnection
    {
        #region Constants
        /// <summary>
        /// XML element names; the setters also pass these as the names in their property-changed
        /// notifications.
        /// </summary>
        private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
        private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
        private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
        private const string _xml_element_Dataset = "Dataset";
        private const string _xml_element_DatasetType = "DatasetType";
        private const string _xml_element_FeatureDataset = "FeatureDataset";
        private const string _xml_element_Diagram = "Diagram";
        private const string _xml_element_IsStored = "IsStored";
        private const string _xml_element_Table = "Table";

        /// <summary>
        /// JSON property keys, the camel-case spellings of the XML element names.
        /// </summary>
        private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
        private const string _json_property_workspaceFactory = "workspaceFactory";
        private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
        private const string _json_property_dataset = "dataset";
        private const string _json_property_datasetType = "datasetType";
        private const string _json_property_featureDataset = "featureDataset";
        private const string _json_property_diagram = "diagram";
        private const string _json_property_isStored = "isStored";
        private const string _json_property_table = "table";
        #endregion

        #region Members
        /// <summary>
        /// Backing fields, which the XML, JSON and binary readers assign directly without going
        /// through the setters.
        /// </summary>
        private String _workspaceConnectionString;
        private WorkspaceFactory _workspaceFactory;
        private String _customWorkspaceFactoryCLSID;
        private String _dataset;
        private esriDatasetType _datasetType;
        private String _featureDataset;
        private String _diagram;
        /// <summary>
        /// Starts false; JSON serialization passes false as this value's default.
        /// </summary>
        private Boolean _isStored;
        private String _table;
        #endregion

        #region Properties

        #region WorkspaceConnectionString

        public String WorkspaceConnectionString
        {
            get => _workspaceConnectionString;
            // Each setter stores the value before it raises the notification, so handlers read the
            // updated value.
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

        #region Diagram

        public String Diagram
        {
            get => _diagram;
            set { _diagram = value; RaisePropertyChanged(_xml_element_Diagram); }
        }

        #endregion

        #region IsStored

        public Boolean IsStored
        {
            get => _isStored;
            set { _isStored = value; RaisePropertyChanged(_xml_element_IsStored); }
        }

        #endregion

        #region Table

        public String Table
        {
            get => _table;
            set { _table = value; RaisePropertyChanged(_xml_element_Table); }
        }

        #endregion

        #endregion

        #region Overrides

        #region Xml

        /// <summary>
        /// Handles one XML element per call and returns true if the current element belongs to the
        /// base class or to this class. It returns false for anything else, so the caller decides
        /// what to do with unknown elements.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class is asked first, so inherited elements never land in this class's
            // fields.
            if (base.ReadXmlElement(reader)) return true;
            if (reader.Name == _xml_element_WorkspaceConnectionString)
            {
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
            if (reader.Name == _xml_element_Diagram)
            {
                _diagram = reader.ReadBasicElement<String>();
                return true;
            }
            if (reader.Name == _xml_element_IsStored)
            {
                // IsStored is the only Boolean field, and ReadBasicElement converts the element
                // text to Boolean.
                _isStored = reader.ReadBasicElement<Boolean>();
                return true;
            }
            if (reader.Name == _xml_element_Table)
            {
                _table = reader.ReadBasicElement<String>();
                return true;
            }
            // The name matched none of this class's nine elements.
            return false;
        }

        /// <summary>
        /// Writes the base class's elements, then one element per field in constant order. Each
        /// element is written even when its string is null; what WriteElement emits for null is
        /// decided there.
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
            writer.WriteElement(_xml_element_Diagram, _diagram);
            writer.WriteElement(_xml_element_IsStored, _isStored);
            writer.WriteElement(_xml_element_Table, _table);
        }

        #endregion

        #region Json

        /// <summary>
        /// Writes the base class's properties first, the two enums as their names through ToString,
        /// and the remaining fields with AddValueProperty.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
            // Stored as the enum's name, not its number, so Deserialize must read it back with
            // TrySetEnumMember.
            jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();
            jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
            jObject.AddValueProperty(_json_property_dataset, _dataset);
            jObject[_json_property_datasetType] = _datasetType.ToString();
            jObject.AddValueProperty(_json_property_featureDataset, _featureDataset);
            jObject.AddValueProperty(_json_property_diagram, _diagram);
            // IsStored alone is given a default of false and the settings, so the settings decide
            // how the default value is written.
            jObject.AddValueProperty(_json_property_isStored, _isStored, false, settings);
            jObject.AddValueProperty(_json_property_table, _table);
        }

        /// <summary>
        /// Reads the base class's properties first and then each field by key. WorkspaceFactory and
        /// DatasetType are parsed as enum names, and the others are read as simple values.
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
            jObject.TrySetSimpleMember(_json_property_diagram, ref _diagram);
            jObject.TrySetSimpleMember(_json_property_isStored, ref _isStored);
            jObject.TrySetSimpleMember(_json_property_table, ref _table);
        }

        /// <summary>
        /// Builds a new instance from a JSON string through JsonUtils; settings may be null.
        /// </summary>
        public static CIMNetworkDiagramDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMNetworkDiagramDataConnection>(json,settings);
        }

        /// <summary>
        /// Serializes the whole object through JsonUtils, which calls the Serialize override above.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Returns a copy made by ProJsonUtils.Clone; the original instance is left unchanged.
        /// </summary>
        public CIMNetworkDiagramDataConnection Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        #endregion

        #region Binary

        /// <summary>
        /// Reads no GUID, so the stream must already be past any CLSID and positioned at the base
        /// class's data. The order below is the binary layout: feature dataset, diagram, stored
        /// flag and table come before the workspace fields.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            _featureDataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _diagram = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The flag is stored as a variant boolean rather than a single byte, and it must be
            // read with the matching helper. WriteVariantBool writes it in Serialize.
            _isStored = BinaryUtil.ReadVariantBool(reader, true);
            _table = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // WorkspaceFactory is stored as a raw Int32 and cast back without a range check.
            _workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
            _customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Only DatasetType is mapped through TranslateNativeEnumValue; Serialize applies the
            // reverse mapping with TranslateManagedEnumValue.
            _datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
        }

        /// <summary>
        /// Writes the binary record: an optional CLSID, then the base class's data, then the fields
        /// in exactly the order Deserialize reads them.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // writeCLSID is true for the outermost object in a record, and subclasses pass false
            // so only one GUID leads the record.
            if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
            // Passes false for writeCLSID, so the base class is not asked to write its own GUID.
            base.Serialize(writer, false);
            BinaryUtil.WriteString(_featureDataset, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_diagram, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Writes the flag in the variant-boolean form that ReadVariantBool expects.
            BinaryUtil.WriteVariantBool(_isStored, writer);
            BinaryUtil.WriteString(_table, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(Convert.ToInt32(_workspaceFactory));
            BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Converts DatasetType from its managed value to its stored number before writing; any
            // change here must be matched in Deserialize.
            writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
        }

        /// <summary>
        /// Fixed GUID that Serialize writes ahead of the record when writeCLSID is true.
        /// </summary>
        static internal Guid CLSID { get; } = new Guid(2329486501u, 38662, 17020, 132, 81, 135, 90, 192, 142, 9, 177);

        #endregion

        #endregion
    }


}
