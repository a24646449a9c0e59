using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// CIMVoxelDefinition 
    /// </summary>
    public class CIMVoxelDefinition : CIMObject
    {
        #region Fields

        private const string _xml_element_Visibility = "Visibility";
        private const string _xml_element_Expanded = "Expanded";
        private const string _json_property_visibility = "visibility";
        private const string _json_property_expanded = "expanded";
        /// <summary>
        /// Defaults to true so a definition read without a Visibility entry is shown.
        /// </summary>
        private bool _visibility = true;
        private bool _expanded;

        #endregion

        #region Properties

        /// <summary>
        /// Default value is **true (visible)**. Change this property value to change serialization in XML.
        /// </summary>
        public bool Visibility
        {
            get { return _visibility; }
            set { _visibility = value; RaisePropertyChanged(_xml_element_Visibility); }
        }

        /// <summary>
        /// Default value is **false (unexpanded)**. Change this property value to change serialization in XML.
        /// </summary>
        public bool Expanded
        {
            get { return _expanded; }
            set { _expanded = value; RaisePropertyChanged(_xml_element_Expanded); }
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
            if (base.ReadXmlElement(reader)) return true;

            // The XML tag is Visibility while the JSON name is visibility; they must change
            // together with the property.
            if (reader.Name == _xml_element_Visibility)
            {
                _visibility = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_Expanded)
            {
                _expanded = reader.ReadBasicElement<bool>();
                return true;
            }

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

            writer.WriteElement(_xml_element_Visibility, _visibility);
            writer.WriteElement(_xml_element_Expanded, _expanded);
        }

        /// <summary>
        /// Convert a well formed CIMVoxelDefinition XML segment into a 
        /// new CIMVoxelDefinition instance
        /// </summary>
        /// <param name="xml">The XML to convert</param>
        public static CIMVoxelDefinition FromXml(string xml)
        {
            return xml.FromXml<CIMVoxelDefinition>();
        }

        /// <summary>
        /// Converts the CIMVoxelDefinition to a CIM xml stream representation.
        /// Call this method when you want to generate a CIM xml equivalent to an instance of CIMVoxelDefinition.
        /// </summary>
        /// <returns>An XmlStream. </returns>
        public override string ToXml()
        {
            return this.ToXml<CIMVoxelDefinition>();
        }

        #endregion

        #region JSON Deserialization Support

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The defaults given here, true and false, match the field initializers so the JSON
            // stays consistent with a new instance.
            jObject.AddValueProperty(_json_property_visibility, _visibility, true);
            jObject.AddValueProperty(_json_property_expanded, _expanded, false);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Missing members leave the current values, so a partial JSON object keeps the
            // initializer defaults.
            jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
            jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
        }

        /// <summary>
        /// Converts a well known CIM JSON stream to an instance of type CIMVoxelDefinition.
        /// Call this method when you have a CIM JSON representation of a CIMVoxelDefinition
        /// that you wish to convert to an actual instance of CIMVoxelDefinition.
        /// </summary>
        /// <param name="json">The JSON stream representation of a CIMVoxelDefinition instance.</param>
        /// <param name="settings">Optional deserialization settings</param>
        public static CIMVoxelDefinition FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMVoxelDefinition>(settings);
        }

        /// <summary>
        /// Converts the CIMVoxelDefinition to a CIM JSON stream representation.
        /// Call this method when you want to generate a CIM JSON equivalent to an instance of CIMVoxelDefinition.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
        }

        #endregion
    }
}
