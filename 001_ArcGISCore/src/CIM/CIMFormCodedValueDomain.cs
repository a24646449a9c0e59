using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A CIMFormCodedValueDomain represents a Coded Value Domain Form Display Control.
    /// </summary>
    public class CIMFormCodedValueDomain : CIMFormDomain
    {
        #region Fields
        /// <summary>
        /// The XML element names double as the property-changed names, so renaming one changes both
        /// the stored element and the change notification.
        /// </summary>
        private const string _xml_element_CodedValues = "CodedValues";
        private const string _xml_element_Name = "Name";

        private const string _json_property_codedValues = "codedValues";
        private const string _json_property_name = "name";

        private CIMFormCodedValue[] _codedValues;
        private string _name;
        #endregion

        #region Properties
        /// <summary>
        /// The coded values.
        /// </summary>
        /// <remarks>
        /// This is a required property.
        /// </remarks>
        public CIMFormCodedValue[] CodedValues
        {
            get
            {
                return _codedValues;
            }
            set
            {
                _codedValues = value;
                RaisePropertyChanged(_xml_element_CodedValues);
            }
        }

        /// <summary>
        /// Name of the coded value domain.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(_xml_element_Name);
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

            // Elements are matched by name, so their order in the XML does not matter; an element
            // this class does not know returns false for the caller to handle.
            if (reader.Name == _xml_element_CodedValues)
                _codedValues = reader.ReadCIMArrayElement<CIMFormCodedValue>();
            else if (reader.Name == _xml_element_Name)
                _name = reader.ReadBasicElement<string>();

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


            // Write order here need not match read order for XML, because reading dispatches on
            // element name.
            writer.WriteArrayElement(_xml_element_CodedValues, _codedValues);
            writer.WriteElement(_xml_element_Name, _name);
        }
        #endregion

        #region Json Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {

            base.Serialize(jObject, settings);


            jObject.AddCIMObjectArrayProperty(_json_property_codedValues, _codedValues, settings);

            // The name is written as a value even when it is null, per the true flag passed here.
            jObject.AddValueProperty(_json_property_name, _name, true);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {

            base.Deserialize(jObject, settings);


            // Members absent from the JSON leave the current field values unchanged.
            JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_codedValues, ref _codedValues, settings);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
        }

        /// <summary>
        /// Returns a CIMFormCodedValueDomain instance created from the specified Json string
        /// </summary>
        /// <param name="json">Json string</param>
        /// <param name="settings">A JsonDeserializationSettings object, in the event one is required</param>
        /// <returns>A CIMFormCodedValueDomain instance</returns>
        public new static CIMFormCodedValueDomain FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMFormCodedValueDomain>(json, settings);
        }

        /// <summary>
        /// Returns a Json representation of the current CIMFormCodedValueDomain instance.
        /// </summary>
        /// <param name="settings">A JsonSerializationSettings object, in the event one is required</param>
        /// <returns>The CIMFormCodedValueDomain Json string</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }



        /// <summary>
        /// Creates and returns a deep copy of the current CIMFormCodedValueDomain instance.
        /// </summary>
        /// <returns>A deep copy of the CIMFormCodedValueDomain instance. </returns>
        /// <remarks><para>
        /// This method overrides Object.Clone. 
        /// </para></remarks>
        public new CIMFormCodedValueDomain Clone()
        {
            return ProJsonUtils.Clone<CIMFormCodedValueDomain>(this);
        }
        #endregion

        #region Binary Serialization
        internal static readonly System.Guid CLSID = new System.Guid("91c5db26-ac7b-4f7e-bb4c-e3748f4cc20c");

        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);


            // Binary fields carry no names, so this read order must match the write order in
            // Serialize exactly: coded values, then name.
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _codedValues, reader);
            _name = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader);
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // The class id is written only by the outermost call; base classes are called with
            // false so only one id prefixes the object.
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);


            // Base fields come first in the binary stream, before this class's own fields.
            base.Serialize(writer, false);

            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_codedValues, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_name, writer);
        }
        #endregion
    }
}
