using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A CIMFormDatePicker represents a Form Editor date only picker.
    /// </summary>
    /// <remarks>
    /// Form inputs are built from a layer's form information or layer's attribute schema if the form isn't defined.
    /// </remarks>
    public class CIMFormDatePickerInput : CIMFormInput
    {
        #region Fields
        private const string _xml_element_Max = "Max";
        private const string _xml_element_Min = "Min";

        private const string _json_property_max = "max";
        private const string _json_property_min = "min";

        /// <summary>
        /// Both limits may be null, which the property remarks describe as leaving the limit to the
        /// user's machine.
        /// </summary>
        private TimestampOffset _max;
        private TimestampOffset _min;
        #endregion

        #region Properties
        /// <summary>
        /// The Max date to be allowed to be chosen from the date picker.
        /// </summary>
        /// <remarks>
        /// This is an optional property.
        /// <para>
        /// If Null, indicates the maximum date will be determined by the user's local machine.
        /// </para>
        /// </remarks>
        public TimestampOffset Max
        {
            get
            {
                return _max;
            }
            set
            {
                _max = value;
                RaisePropertyChanged(_xml_element_Max);
            }
        }

        /// <summary>
        /// The Min date to be allowed to be chosen from the date picker.
        /// </summary>
        /// <remarks>
        /// This is an optional property.
        /// <para>
        /// If Null, indicates the minimum date will be determined by the user's local machine.
        /// </para>
        /// </remarks>
        public TimestampOffset Min
        {
            get
            {
                return _min;
            }
            set
            {
                _min = value;
                RaisePropertyChanged(_xml_element_Min);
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

            // Elements are matched by name, so Max and Min may appear in either order in XML.
            if (reader.Name == _xml_element_Max)
                _max = reader.ReadExternalElement<TimestampOffset>();
            else if (reader.Name == _xml_element_Min)
                _min = reader.ReadExternalElement<TimestampOffset>();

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


            writer.WriteElement(_xml_element_Max, _max);
            writer.WriteElement(_xml_element_Min, _min);
        }
        #endregion

        #region Json Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {

            base.Serialize(jObject, settings);


            // Max and Min are written as nested objects rather than simple values.
            jObject.AddCIMObjectProperty(_json_property_max, _max, settings);
            jObject.AddCIMObjectProperty(_json_property_min, _min, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {

            base.Deserialize(jObject, settings);


            // A limit missing from the JSON leaves the current field as it is.
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_max, ref _max, settings);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_min, ref _min, settings);
        }

        /// <summary>
        /// Returns a CIMFormDatePickerInput instance created from the specified Json string
        /// </summary>
        /// <param name="json">Json string</param>
        /// <param name="settings">A JsonDeserializationSettings object, in the event one is required</param>
        /// <returns>A CIMFormDatePickerInput instance</returns>
        public new static CIMFormDatePickerInput FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMFormDatePickerInput>(json, settings);
        }

        /// <summary>
        /// Returns a Json representation of the current CIMFormDatePickerInput instance.
        /// </summary>
        /// <param name="settings">A JsonSerializationSettings object, in the event one is required</param>
        /// <returns>The CIMFormDatePickerInput Json string</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }



        /// <summary>
        /// Creates and returns a deep copy of the current CIMFormDatePickerInput instance.
        /// </summary>
        /// <returns>A deep copy of the CIMFormDatePickerInput instance. </returns>
        /// <remarks><para>
        /// This method overrides Object.Clone. 
        /// </para></remarks>
        public new CIMFormDatePickerInput Clone()
        {
            return ProJsonUtils.Clone<CIMFormDatePickerInput>(this);
        }
        #endregion

        #region Binary Serialization
        internal static readonly System.Guid CLSID = new System.Guid("009555bd-c248-4eff-8a72-fdbb45a87add");

        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);


            // The cast with as yields null if the stored object is absent or of another type, so a
            // limit read here can be null.
            _max = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimestampOffset;
            _min = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimestampOffset;
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the class id; base classes are serialized without
            // one.
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);


            base.Serialize(writer, false);

            // The binary order must stay Max then Min to match Deserialize.
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_max, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_min, writer);
        }
        #endregion
    }
}
