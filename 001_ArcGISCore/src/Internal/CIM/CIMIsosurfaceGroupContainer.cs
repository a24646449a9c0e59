using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// CIMIsosurfaceGroupContainer 
    /// </summary>
    public class CIMIsosurfaceGroupContainer : CIMObject
    {
        #region Fields

        /// <summary>
        /// The XML element names double as the property names passed to RaisePropertyChanged, so
        /// renaming one changes both the XML tag and the change notification name.
        /// </summary>
        private const string _xml_element_Groups = "Groups";
        private const string _xml_element_Visible = "Visible";
        private const string _xml_element_Expanded = "Expanded";
        /// <summary>
        /// JSON property names are camel-cased separately from the XML names; both must stay stable
        /// or saved documents stop round-tripping.
        /// </summary>
        private const string _json_property_groups = "groups";
        private const string _json_property_visible = "visible";
        private const string _json_property_expanded = "expanded";
        private CIMIsosurfaceGroup[] _groups;
        /// <summary>
        /// Starts true so a container read from XML or JSON with no visible entry stays visible.
        /// </summary>
        private bool _visible = true;
        private bool _expanded;

        #endregion

        #region Properties

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public CIMIsosurfaceGroup[] Groups
        {
            get { return _groups; }
            set { _groups = value; RaisePropertyChanged(_xml_element_Groups); }
        }

        /// <summary>
        /// Default value is **true** or **visible**. Change this property value to change serialization in XML.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; RaisePropertyChanged(_xml_element_Visible); }
        }

        /// <summary>
        /// Default value is **false** or **unexpanded**. Change this property value to change serialization in XML.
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
            // The base class gets the first chance at each element; only names it does not claim
            // fall through to the checks below.
            if (base.ReadXmlElement(reader)) return true;

            if (reader.Name == _xml_element_Groups)
            {
                // Replaces the whole array rather than appending, so a repeated Groups element
                // keeps only the last one read.
                _groups = reader.ReadCIMArrayElement<CIMIsosurfaceGroup>();
                return true;
            }

            if (reader.Name == _xml_element_Visible)
            {
                _visible = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_Expanded)
            {
                _expanded = reader.ReadBasicElement<bool>();
                return true;
            }

            // Returning false leaves an unknown element to the caller, so unrecognized tags do not
            // fail the read.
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

            // Element order here is the order written to XML; the reader matches by name, so order
            // does not affect reading back.
            writer.WriteArrayElement(_xml_element_Groups, _groups);
            writer.WriteElement(_xml_element_Visible, _visible);
            writer.WriteElement(_xml_element_Expanded, _expanded);
        }

        /// <summary>
        /// Convert a well formed CIMIsosurfaceGroupContainer XML segment into a 
        /// new CIMIsosurfaceGroupContainer instance
        /// </summary>
        /// <param name="xml">The XML to convert</param>
        public static CIMIsosurfaceGroupContainer FromXml(string xml)
        {
            return xml.FromXml<CIMIsosurfaceGroupContainer>();
        }

        /// <summary>
        /// Converts the CIMIsosurfaceGroupContainer to a CIM xml stream representation.
        /// Call this method when you want to generate a CIM xml equivalent to an instance of CIMIsosurfaceGroupContainer.
        /// </summary>
        /// <returns>An XmlStream. </returns>
        public override string ToXml()
        {
            return this.ToXml<CIMIsosurfaceGroupContainer>();
        }

        #endregion

        #region JSON Deserialization Support

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The groups array is handed over with the settings so each nested group serializes
            // with the same options.
            jObject.AddCIMObjectArrayProperty(_json_property_groups, _groups, settings);
            // The third argument matches the field default, true, so the JSON stays consistent
            // with what a fresh instance holds.
            jObject.AddValueProperty(_json_property_visible, _visible, true);
            jObject.AddValueProperty(_json_property_expanded, _expanded, false);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // A missing JSON member leaves the field as it was, so absent properties keep the
            // defaults set in the field initializers.
            jObject.TrySetCIMObjectArrayMember(_json_property_groups, ref _groups, settings);
            jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
            jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
        }

        /// <summary>
        /// Converts a well known CIM JSON stream to an instance of type CIMIsosurfaceGroupContainer.
        /// Call this method when you have a CIM JSON representation of a CIMIsosurfaceGroupContainer
        /// that you wish to convert to an actual instance of CIMIsosurfaceGroupContainer.
        /// </summary>
        /// <param name="json">The JSON stream representation of a CIMIsosurfaceGroupContainer instance.</param>
        /// <param name="settings">Optional deserialization settings</param>
        public static CIMIsosurfaceGroupContainer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMIsosurfaceGroupContainer>(settings);
        }

        /// <summary>
        /// Converts the CIMIsosurfaceGroupContainer to a CIM JSON stream representation.
        /// Call this method when you want to generate a CIM JSON equivalent to an instance of CIMIsosurfaceGroupContainer.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
        }

        #endregion
    }
}
