using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// CIMVoxelFilter 
    /// </summary>
    public abstract class CIMVoxelFilter : CIMObject
    {
        #region Fields

        /// <summary>
        /// Abstract filter base: concrete filters add their own members after this shared variable
        /// name.
        /// </summary>
        private const string _xml_element_Variable = "Variable";
        private const string _json_property_variable = "variable";
        private string _variable;

        #endregion

        #region Properties

        /// <summary>
        /// The variable that will be adjusted as a result of the filter
        /// </summary>
        public string Variable
        {
            get { return _variable; }
            set { _variable = value; RaisePropertyChanged(_xml_element_Variable); }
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

            if (reader.Name == _xml_element_Variable)
            {
                // The variable is read as plain text; an empty element gives whatever
                // ReadBasicElement returns for a string.
                _variable = reader.ReadBasicElement<string>();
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

            writer.WriteElement(_xml_element_Variable, _variable);
        }

        #endregion

        #region JSON Deserialization Support

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The third argument here is true, the same kind of argument the other classes use for
            // a default value.
            jObject.AddValueProperty(_json_property_variable, _variable, true);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // A missing variable member leaves the field unchanged, which is null on a new
            // instance.
            jObject.TrySetSimpleMember(_json_property_variable, ref _variable);
        }

        #endregion
    }
}
