using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// CIMVoxelLayer 
    /// </summary>
    public class CIMVoxelLayer : CIMBaseLayer
    {
        #region Fields

        private const string _xml_element_DataConnection = "DataConnection";
        private const string _xml_element_Snappable = "Snappable";
        /// <summary>
        /// The index refers to a position in VariableProfiles; nothing here checks that it is in
        /// range of that array.
        /// </summary>
        private const string _xml_element_SelectedVariableProfileIndex = "SelectedVariableProfileIndex";
        private const string _xml_element_VariableProfiles = "VariableProfiles";
        private const string _xml_element_VoxelDefinition = "VoxelDefinition";
        private const string _xml_element_Optimization = "Optimization";
        private const string _xml_element_IsosurfaceGroupContainer = "IsosurfaceGroupContainer";
        private const string _xml_element_SliceContainer = "SliceContainer";
        private const string _xml_element_SectionContainer = "SectionContainer";
        private const string _json_property_dataConnection = "dataConnection";
        private const string _json_property_snappable = "snappable";
        private const string _json_property_selectedVariableProfileIndex = "selectedVariableProfileIndex";
        private const string _json_property_variableProfiles = "variableProfiles";
        private const string _json_property_voxelDefinition = "voxelDefinition";
        private const string _json_property_optimization = "optimization";
        private const string _json_property_isosurfaceGroupContainer = "isosurfaceGroupContainer";
        private const string _json_property_sliceContainer = "sliceContainer";
        private const string _json_property_sectionContainer = "sectionContainer";
        private ArcGIS.Core.CIM.CIMDataConnection _dataConnection;
        /// <summary>
        /// Defaults to true so a layer read without a Snappable entry can be snapped to.
        /// </summary>
        private bool _snappable = true;
        /// <summary>
        /// Defaults to 0, the first profile, which matches the default given to the JSON writer.
        /// </summary>
        private int _selectedVariableProfileIndex;
        private CIMVoxelVariableProfile[] _variableProfiles;
        private CIMVoxelDefinition _voxelDefinition;
        private VoxelLayerOptimization _optimization;
        private CIMIsosurfaceGroupContainer _isosurfaceGroupContainer;
        private CIMVoxelSliceContainer _sliceContainer;
        private CIMVoxelSectionContainer _sectionContainer;

        #endregion

        #region Properties

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public ArcGIS.Core.CIM.CIMDataConnection DataConnection
        {
            get { return _dataConnection; }
            set { _dataConnection = value; RaisePropertyChanged(_xml_element_DataConnection); }
        }

        /// <summary>
        /// Default value is **true (voxel layer is snappable)**. Change this property value to change serialization in XML.
        /// </summary>
        public bool Snappable
        {
            get { return _snappable; }
            set { _snappable = value; RaisePropertyChanged(_xml_element_Snappable); }
        }

        /// <summary>
        /// Default value is **0**. Change this property value to change serialization in XML.
        /// </summary>
        public int SelectedVariableProfileIndex
        {
            get { return _selectedVariableProfileIndex; }
            set { _selectedVariableProfileIndex = value; RaisePropertyChanged(_xml_element_SelectedVariableProfileIndex); }
        }

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public CIMVoxelVariableProfile[] VariableProfiles
        {
            get { return _variableProfiles; }
            set { _variableProfiles = value; RaisePropertyChanged(_xml_element_VariableProfiles); }
        }

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public CIMVoxelDefinition VoxelDefinition
        {
            get { return _voxelDefinition; }
            set { _voxelDefinition = value; RaisePropertyChanged(_xml_element_VoxelDefinition); }
        }

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public VoxelLayerOptimization Optimization
        {
            get { return _optimization; }
            set { _optimization = value; RaisePropertyChanged(_xml_element_Optimization); }
        }

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public CIMIsosurfaceGroupContainer IsosurfaceGroupContainer
        {
            get { return _isosurfaceGroupContainer; }
            set { _isosurfaceGroupContainer = value; RaisePropertyChanged(_xml_element_IsosurfaceGroupContainer); }
        }

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public CIMVoxelSliceContainer SliceContainer
        {
            get { return _sliceContainer; }
            set { _sliceContainer = value; RaisePropertyChanged(_xml_element_SliceContainer); }
        }

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public CIMVoxelSectionContainer SectionContainer
        {
            get { return _sectionContainer; }
            set { _sectionContainer = value; RaisePropertyChanged(_xml_element_SectionContainer); }
        }
        #endregion

        #region XML Deserialization Support

        /// <summary>
        /// Reads the current element from the current XmlReader.
        /// </summary>
        /// <param name="reader">An XmlReader located at the opening tag of the current element. Upon completion, the reader will be located at the closing tag of the current element.</param>
        /// <returns>True if the element was read; otherwise false.</returns>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Base layer elements are tried first; only names the base does not claim reach the
            // voxel-specific checks.
            if (base.ReadXmlElement(reader)) return true;

            if (reader.Name == _xml_element_DataConnection)
            {
                // The data connection is read as a CIM element, so the concrete connection type
                // comes from the XML content, not from this declared type.
                _dataConnection = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMDataConnection>();
                return true;
            }

            if (reader.Name == _xml_element_Snappable)
            {
                _snappable = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_SelectedVariableProfileIndex)
            {
                _selectedVariableProfileIndex = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == _xml_element_VariableProfiles)
            {
                _variableProfiles = reader.ReadCIMArrayElement<CIMVoxelVariableProfile>();
                return true;
            }

            if (reader.Name == _xml_element_VoxelDefinition)
            {
                _voxelDefinition = reader.ReadCIMElement<CIMVoxelDefinition>();
                return true;
            }

            if (reader.Name == _xml_element_Optimization)
            {
                // Optimization is an enum read as a basic value, not a CIM object, so it has no
                // nested element structure.
                _optimization = reader.ReadBasicElement<VoxelLayerOptimization>();
                return true;
            }

            if (reader.Name == _xml_element_IsosurfaceGroupContainer)
            {
                _isosurfaceGroupContainer = reader.ReadCIMElement<CIMIsosurfaceGroupContainer>();
                return true;
            }

            if (reader.Name == _xml_element_SliceContainer)
            {
                _sliceContainer = reader.ReadCIMElement<CIMVoxelSliceContainer>();
                return true;
            }

            if (reader.Name == _xml_element_SectionContainer)
            {
                _sectionContainer = reader.ReadCIMElement<CIMVoxelSectionContainer>();
                return true;
            }

            // Unknown element names return false so the caller can skip them instead of failing
            // the whole layer.
            return false;
        }

        /// <summary>
        /// Write all CIMObject properties to the XML stream.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // ensure we include our base writes....
            base.WriteXmlElements(writer);

            // Nested containers are written as child CIM elements in this fixed order; the reader
            // matches by name, so order does not affect reading back.
            writer.WriteElement(_xml_element_DataConnection, _dataConnection);
            writer.WriteElement(_xml_element_Snappable, _snappable);
            writer.WriteElement(_xml_element_SelectedVariableProfileIndex, _selectedVariableProfileIndex);
            writer.WriteArrayElement(_xml_element_VariableProfiles, _variableProfiles);
            writer.WriteElement(_xml_element_VoxelDefinition, _voxelDefinition);
            writer.WriteElement(_xml_element_Optimization, _optimization);
            writer.WriteElement(_xml_element_IsosurfaceGroupContainer, _isosurfaceGroupContainer);
            writer.WriteElement(_xml_element_SliceContainer, _sliceContainer);
            writer.WriteElement(_xml_element_SectionContainer, _sectionContainer);
        }

        /// <summary>
        /// Convert a well formed CIMVoxelLayer XML segment into a 
        /// new CIMVoxelLayer instance
        /// </summary>
        /// <param name="xml">The XML to convert</param>
        public static CIMVoxelLayer FromXml(string xml)
        {
            return xml.FromXml<CIMVoxelLayer>();
        }

        /// <summary>
        /// Converts the CIMVoxelLayer to a CIM xml stream representation.
        /// Call this method when you want to generate a CIM xml equivalent to an instance of CIMVoxelLayer.
        /// </summary>
        /// <returns>An XmlStream. </returns>
        public override string ToXml()
        {
            return this.ToXml<CIMVoxelLayer>();
        }

        #endregion

        #region JSON Deserialization Support

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Child objects take the same settings so the whole layer tree is serialized
            // consistently.
            jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
            jObject.AddValueProperty(_json_property_snappable, _snappable, true);
            jObject.AddValueProperty(_json_property_selectedVariableProfileIndex, _selectedVariableProfileIndex, 0);
            jObject.AddCIMObjectArrayProperty(_json_property_variableProfiles, _variableProfiles, settings);
            jObject.AddCIMObjectProperty(_json_property_voxelDefinition, _voxelDefinition, settings);
            // The enum is written as its name, not its number, and always written, so reading it
            // back with TrySetEnumMember depends on the member names staying the same.
            jObject[_json_property_optimization] = _optimization.ToString();
            jObject.AddCIMObjectProperty(_json_property_isosurfaceGroupContainer, _isosurfaceGroupContainer, settings);
            jObject.AddCIMObjectProperty(_json_property_sliceContainer, _sliceContainer, settings);
            jObject.AddCIMObjectProperty(_json_property_sectionContainer, _sectionContainer, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Each TrySet call leaves its field unchanged when the member is missing, so defaults
            // such as snappable true survive partial JSON.
            jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
            jObject.TrySetSimpleMember(_json_property_snappable, ref _snappable);
            jObject.TrySetSimpleMember(_json_property_selectedVariableProfileIndex, ref _selectedVariableProfileIndex);
            // The profiles array is replaced as a whole, and SelectedVariableProfileIndex is read
            // separately, so the two are not checked against each other here.
            jObject.TrySetCIMObjectArrayMember(_json_property_variableProfiles, ref _variableProfiles, settings);
            jObject.TrySetCIMObjectMember(_json_property_voxelDefinition, ref _voxelDefinition, settings);
            // Parsed by enum name to match the string written in Serialize.
            jObject.TrySetEnumMember(_json_property_optimization, ref _optimization);
            jObject.TrySetCIMObjectMember(_json_property_isosurfaceGroupContainer, ref _isosurfaceGroupContainer, settings);
            jObject.TrySetCIMObjectMember(_json_property_sliceContainer, ref _sliceContainer, settings);
            jObject.TrySetCIMObjectMember(_json_property_sectionContainer, ref _sectionContainer, settings);
        }

        /// <summary>
        /// Converts a well known CIM JSON stream to an instance of type CIMVoxelLayer.
        /// Call this method when you have a CIM JSON representation of a CIMVoxelLayer
        /// that you wish to convert to an actual instance of CIMVoxelLayer.
        /// </summary>
        /// <param name="json">The JSON stream representation of a CIMVoxelLayer instance.</param>
        /// <param name="settings">Optional deserialization settings</param>
        public static CIMVoxelLayer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMVoxelLayer>(settings);
        }

        /// <summary>
        /// Converts the CIMVoxelLayer to a CIM JSON stream representation.
        /// Call this method when you want to generate a CIM JSON equivalent to an instance of CIMVoxelLayer.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
        }

        #endregion
    }
}
