/*
 * Holds the time reference that time values share, and carries it through XML and JSON along with
 * the base object's members. Each reader and writer calls the base first and only then handles
 * TimeReference. The time extent and time instant classes call these methods first in turn, so
 * data flows as base members, then the reference, then their own members. The XML reader returns
 * false for names it does not handle, and the derived readers then go on to test their own names.
 */
using System;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Xml.Serialization;
using System.Xml.Schema;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// CIM class for Time.TimeValue.
    /// </summary>
    public class TimeValue : CIMObject
    {
        /// <summary>
        /// Stays null until the property is set or the element or property is read; the setter
        /// raises a change notification under the property's name.
        /// </summary>
        private TimeReference timeReferenceField;

        private const string _xml_element_TimeReference = "TimeReference";
        private const string _json_property_TimeReference = "TimeReference";

        public TimeReference TimeReference
        {
            get
            {
                return timeReferenceField;
            }
            set
            {
                timeReferenceField = value;
                RaisePropertyChanged("TimeReference");
            }
        }
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // When the base class recognizes the element, the lookup stops here, so this class
            // only matches names the base left unhandled.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_TimeReference)
            {
                timeReferenceField = reader.ReadCIMElement<TimeReference>();
                return true;
            }
            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            // The base elements are written first and the reference after them, and derived
            // writers add their own elements after this call returns.
            base.WriteXmlElements(writer);
            writer.WriteCIMElement(_xml_element_TimeReference, timeReferenceField);
        }

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            // Matches the XML order: base properties go into the JObject first, and the reference
            // is added afterward.
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectProperty(_json_property_TimeReference, timeReferenceField, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetCIMObjectMember(_json_property_TimeReference, ref timeReferenceField, settings);
        }

        /// <summary>
        /// Creates a CIM object from a JSON serialization.
        /// </summary>
        /// <param name="json"> serialized JSON</param>
        /// <returns>CIMObject</returns>
        public static TimeInstant FromJson(string json)
        {
            return JsonUtils.FromJson<TimeInstant>(json);
        }

        /// <summary>
        /// JSON serialization of a TimeValue object, optionally using the specified serialization settings <paramref name="settings"/>
        /// </summary>
        /// <param name="settings"> serialization settings</param>
        /// <exception cref="CoreException">If serialization fails.</exception>
        /// <returns>Serialized object</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        [Obsolete]
        protected DateTime UpdateTimeZone(DateTime dateTime)
        {
            return dateTime;
        }
    }
}
