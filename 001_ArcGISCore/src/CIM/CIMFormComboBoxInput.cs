using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A CIMFormComboBoxInput represents a Form Editor combo box.
    /// </summary>
    /// <remarks>
    /// Form inputs are built from a layer's form form information or layer's attribute schema if the form isn't defined. Form inputs are not created for domains that are too large to display in a combo box.
    /// </remarks>
    public class CIMFormComboBoxInput : CIMFormInput
    {
        #region Fields
        private const string _xml_element_NoValueOptionLabel = "NoValueOptionLabel";
        private const string _xml_element_ShowNoValueOption = "ShowNoValueOption";

        private const string _json_property_noValueOptionLabel = "noValueOptionLabel";
        private const string _json_property_showNoValueOption = "showNoValueOption";

        private string _noValueOptionLabel;
        /// <summary>
        /// The no-value option is shown by default; this default is also the value JSON treats as
        /// the default for this property.
        /// </summary>
        private bool _showNoValueOption = true;
        #endregion

        #region Properties
        /// <summary>
        /// When the form has reduced label visibility then the element will display the value from the dropdown when no value is set. Set the being displayed value with the field.
        /// </summary>
        /// <remarks>
        /// Example: Set the element to display the the element's label when no value has been set.
        /// </remarks>
        public string NoValueOptionLabel
        {
            get
            {
                return _noValueOptionLabel;
            }
            set
            {
                _noValueOptionLabel = value;
                RaisePropertyChanged(_xml_element_NoValueOptionLabel);
            }
        }

        /// <summary>
        /// Show or hide the "No value" option.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Example:
        /// </para>
        /// <para>
        /// Hide the input's 'No value' option for required fields with only coded values (no null value).
        /// </para>
        /// </remarks>
        public bool ShowNoValueOption
        {
            get
            {
                return _showNoValueOption;
            }
            set
            {
                _showNoValueOption = value;
                RaisePropertyChanged(_xml_element_ShowNoValueOption);
            }
        }
        #endregion

        #region Xml Serialization
        /// <summary>
        /// Reads from XML.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            // Elements are matched by name, so their XML order does not matter; unknown names
            // return false.
            if (reader.Name == _xml_element_NoValueOptionLabel)
                _noValueOptionLabel = reader.ReadBasicElement<string>();
            else if (reader.Name == _xml_element_ShowNoValueOption)
                _showNoValueOption = reader.ReadBasicElement<bool>();

            else
                return false;

            return true;
        }

        /// <summary>
        /// Writes to Xml
        /// </summary>
        /// <param name="writer">The writer to which to serialize the objects.</param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {

            base.WriteXmlElements(writer);


            writer.WriteElement(_xml_element_NoValueOptionLabel, _noValueOptionLabel);
            writer.WriteElement(_xml_element_ShowNoValueOption, _showNoValueOption);
        }
        #endregion

        #region Json Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {

            base.Serialize(jObject, settings);


            jObject.AddValueProperty(_json_property_noValueOptionLabel, _noValueOptionLabel, true);
            // True is passed as the default for this flag, matching the field's initial value of
            // true.
            jObject.AddValueProperty(_json_property_showNoValueOption, _showNoValueOption, true /*nullDefaultValue*/, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {

            base.Deserialize(jObject, settings);


            JsonUtils.TrySetSimpleMember(jObject, _json_property_noValueOptionLabel, ref _noValueOptionLabel);
            // If the JSON omits the flag, the field keeps its initial true rather than becoming
            // false.
            JsonUtils.TrySetSimpleMember(jObject, _json_property_showNoValueOption, ref _showNoValueOption);
        }

        /// <summary>
        /// Returns a CIMFormComboBoxInput instance created from the specified Json string
        /// </summary>
        /// <param name="json">Json string</param>
        /// <param name="settings">A JsonDeserializationSettings object, in the event one is required</param>
        /// <returns>A CIMFormComboBoxInput instance</returns>
        public new static CIMFormComboBoxInput FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMFormComboBoxInput>(json, settings);
        }

        /// <summary>
        /// Returns a Json representation of the current CIMFormComboBoxInput instance.
        /// </summary>
        /// <param name="settings">A JsonSerializationSettings object, in the event one is required</param>
        /// <returns>The CIMFormComboBoxInput Json string</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }



        /// <summary>
        /// Creates and returns a deep copy of the current CIMFormComboBoxInput instance.
        /// </summary>
        /// <returns>A deep copy of the CIMFormComboBoxInput instance. </returns>
        /// <remarks><para>
        /// This method overrides Object.Clone. 
        /// </para></remarks>
        public new CIMFormComboBoxInput Clone()
        {
            return ProJsonUtils.Clone<CIMFormComboBoxInput>(this);
        }
        #endregion

        #region Binary Serialization
        internal static readonly System.Guid CLSID = new System.Guid("f539a062-1d31-4b92-a5a2-a6b51e2c014a");

        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);


            // The binary read order must match Serialize: label first, then the variant-encoded
            // bool.
            _noValueOptionLabel = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader);
            _showNoValueOption = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the class id; the base is told not to write its own.
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);


            base.Serialize(writer, false);

            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_noValueOptionLabel, writer);
            // The bool is written in variant form, so it must be read back with ReadVariantBool,
            // not a plain boolean read.
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showNoValueOption, writer);
        }
        #endregion
    }
}
