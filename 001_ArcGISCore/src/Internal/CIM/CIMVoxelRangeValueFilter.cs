using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
    /// <summary>
    /// CIMVoxelRangeValueFilter 
    /// </summary>
    public class CIMVoxelRangeValueFilter : CIMVoxelFilter
    {
        #region Fields

        private const string _xml_element_Min = "Min";
        private const string _xml_element_Max = "Max";
        private const string _json_property_min = "min";
        private const string _json_property_max = "max";
        /// <summary>
        /// Min and Max are independent; nothing here checks that Min is less than or equal to Max.
        /// </summary>
        private double _min;
        private double _max;

        #endregion

        #region Properties

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public double Min
        {
            get { return _min; }
            set { _min = value; RaisePropertyChanged(_xml_element_Min); }
        }

        /// <summary>
        /// Change this property value to change serialization in XML.
        /// </summary>
        public double Max
        {
            get { return _max; }
            set { _max = value; RaisePropertyChanged(_xml_element_Max); }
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

            if (reader.Name == _xml_element_Min)
            {
                // Values read as doubles, so the range may hold fractional bounds.
                _min = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_Max)
            {
                _max = reader.ReadBasicElement<double>();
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

            // Min is written before Max, but reading matches by element name, so the order is not
            // required to read the file back.
            writer.WriteElement(_xml_element_Min, _min);
            writer.WriteElement(_xml_element_Max, _max);
        }

        /// <summary>
        /// Convert a well formed CIMVoxelRangeValueFilter XML segment into a 
        /// new CIMVoxelRangeValueFilter instance
        /// </summary>
        /// <param name="xml">The XML to convert</param>
        public static CIMVoxelRangeValueFilter FromXml(string xml)
        {
            return xml.FromXml<CIMVoxelRangeValueFilter>();
        }

        /// <summary>
        /// Converts the CIMVoxelRangeValueFilter to a CIM xml stream representation.
        /// Call this method when you want to generate a CIM xml equivalent to an instance of CIMVoxelRangeValueFilter.
        /// </summary>
        /// <returns>An XmlStream. </returns>
        public override string ToXml()
        {
            return this.ToXml<CIMVoxelRangeValueFilter>();
        }

        #endregion

        #region JSON Deserialization Support

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The default passed here is 0.0, the same value a new filter holds before Min or Max
            // is set.
            jObject.AddValueProperty(_json_property_min, _min, 0.0);
            jObject.AddValueProperty(_json_property_max, _max, 0.0);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // A missing min or max member leaves the current value, 0.0 on a new instance.
            jObject.TrySetSimpleMember(_json_property_min, ref _min);
            jObject.TrySetSimpleMember(_json_property_max, ref _max);
        }

        /// <summary>
        /// Converts a well known CIM JSON stream to an instance of type CIMVoxelRangeValueFilter.
        /// Call this method when you have a CIM JSON representation of a CIMVoxelRangeValueFilter
        /// that you wish to convert to an actual instance of CIMVoxelRangeValueFilter.
        /// </summary>
        /// <param name="json">The JSON stream representation of a CIMVoxelRangeValueFilter instance.</param>
        /// <param name="settings">Optional deserialization settings</param>
        public static CIMVoxelRangeValueFilter FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMVoxelRangeValueFilter>(settings);
        }

        /// <summary>
        /// Converts the CIMVoxelRangeValueFilter to a CIM JSON stream representation.
        /// Call this method when you want to generate a CIM JSON equivalent to an instance of CIMVoxelRangeValueFilter.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);
        }

        #endregion
    }
}
