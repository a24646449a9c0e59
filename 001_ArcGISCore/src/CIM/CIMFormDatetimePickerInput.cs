using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A CIMFormDatetimePickerInput represents a Form Editor date and time picker.
    /// </summary>
    /// <remarks>
    /// Form inputs are built from a layer's form information or layer's attribute schema if the form isn't defined.
    /// </remarks>
    public class CIMFormDatetimePickerInput : CIMFormInput
    {
        #region Fields
        private const string _xml_element_IncludeTime = "IncludeTime";
        private const string _xml_element_Max = "Max";
        private const string _xml_element_Min = "Min";

        private const string _json_property_includeTime = "includeTime";
        private const string _json_property_max = "max";
        private const string _json_property_min = "min";

        /// <summary>
        /// The field starts false, which is also the JSON default passed for includeTime in
        /// Serialize.
        /// </summary>
        private bool _includeTime;
        private TimestampOffset _max;
        private TimestampOffset _min;
        #endregion

        #region Properties
        /// <summary>
        /// Indicates whether time should also be input in addition to date.
        /// </summary>
        /// <remarks>
        /// This is an optional property.
        /// <para>
        /// If false then only a day, month and year value can be entered, if true then a full date + time can be entered.
        /// </para>
        /// </remarks>
        public bool IncludeTime
        {
            get
            {
                return _includeTime;
            }
            set
            {
                _includeTime = value;
                RaisePropertyChanged(_xml_element_IncludeTime);
            }
        }

        /// <summary>
        /// The Max date to be allowed to be chosen from the date time picker.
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
        /// The Min date to be allowed to be chosen from the date time picker.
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

            // Elements are matched by name, so their XML order does not matter; unknown names
            // return false.
            if (reader.Name == _xml_element_IncludeTime)
                _includeTime = reader.ReadBasicElement<bool>();
            else if (reader.Name == _xml_element_Max)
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


            writer.WriteElement(_xml_element_IncludeTime, _includeTime);
            writer.WriteElement(_xml_element_Max, _max);
            writer.WriteElement(_xml_element_Min, _min);
        }
        #endregion

        #region Json Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {

            base.Serialize(jObject, settings);


            // False is given as the default for includeTime, matching the field's initial value.
            jObject.AddValueProperty(_json_property_includeTime, _includeTime, false/*nullDefaultValue*/, settings);
            jObject.AddCIMObjectProperty(_json_property_max, _max, settings);
            jObject.AddCIMObjectProperty(_json_property_min, _min, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {

            base.Deserialize(jObject, settings);


            // Absent JSON members leave the existing values in place.
            JsonUtils.TrySetSimpleMember(jObject, _json_property_includeTime, ref _includeTime);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_max, ref _max, settings);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_min, ref _min, settings);
        }

        /// <summary>
        /// Returns a CIMFormDatetimePickerInput instance created from the specified Json string
        /// </summary>
        /// <param name="json">Json string</param>
        /// <param name="settings">A JsonDeserializationSettings object, in the event one is required</param>
        /// <returns>A CIMFormDatetimePickerInput instance</returns>
        public new static CIMFormDatetimePickerInput FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMFormDatetimePickerInput>(json, settings);
        }

        /// <summary>
        /// Returns a Json representation of the current CIMFormDatetimePickerInput instance.
        /// </summary>
        /// <param name="settings">A JsonSerializationSettings object, in the event one is required</param>
        /// <returns>The CIMFormDatetimePickerInput Json string</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }



        /// <summary>
        /// Creates and returns a deep copy of the current CIMFormDatetimePickerInput instance.
        /// </summary>
        /// <returns>A deep copy of the CIMFormDatetimePickerInput instance. </returns>
        /// <remarks><para>
        /// This method overrides Object.Clone. 
        /// </para></remarks>
        public new CIMFormDatetimePickerInput Clone()
        {
            return ProJsonUtils.Clone<CIMFormDatetimePickerInput>(this);
        }
        #endregion

        #region Binary Serialization
        internal static readonly System.Guid CLSID = new System.Guid("30a78288-c25b-4f48-bb34-e920c4e9a006");

        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);


            // The binary order must match Serialize exactly: the variant bool, then Max, then Min.
            _includeTime = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
            // The cast with as leaves a limit null when the stored object is missing or of another
            // type.
            _max = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimestampOffset;
            _min = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimestampOffset;
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the class id; the base call passes false.
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);


            base.Serialize(writer, false);

            // The bool is written in variant form, so it must be read back with ReadVariantBool.
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_includeTime, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_max, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_min, writer);
        }
        #endregion
    }
}
