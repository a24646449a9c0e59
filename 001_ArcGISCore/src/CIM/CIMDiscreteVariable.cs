/*
 * Holds a bind variable's default values, its bound values and a flag allowing more than one
 * value, and converts them to and from XML, JSON and a binary stream. Each conversion lets the
 * base class handle its part first and then handles the three fields in the order default, bound,
 * allow-multiple. XML and JSON match fields by name, but the binary read and write depend only on
 * that order, so the two must stay in step. Setters raise a change notification, while every load
 * path assigns the fields directly and raises none.
 */
using System;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
    public class CIMDiscreteVariable : CIMBindVariable
    {
        private const string _xml_element_DefaultValue = "DefaultValue";
        private const string _xml_element_BoundValue = "BoundValue";
        private const string _xml_element_AllowMultiple = "AllowMultiple";
        private const string _json_property_defaultValue = "defaultValue";
        private const string _json_property_boundValue = "boundValue";
        private const string _json_property_allowMultiple = "allowMultiple";

        private object[] _defaultValue;
        public object[] DefaultValue
        {
            get {
                return _defaultValue; }
            set {
                _defaultValue = value;
                // The notification passes the XML element constant as the property name, and it is
                // spelled the same as the property itself.
                RaisePropertyChanged(_xml_element_DefaultValue);
            }
        }

        private object[] _boundValue;
        public object[] BoundValue
        {
            get {
                return _boundValue; }
            set {
                _boundValue = value;
                RaisePropertyChanged(_xml_element_BoundValue);
            }
        }

        private bool _allowMultiple;
        public bool AllowMultiple
        {
            get {
                return _allowMultiple; }
            set {
                _allowMultiple = value;
                RaisePropertyChanged(_xml_element_AllowMultiple);
            }
        }

        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Elements the base class recognises are consumed there first. True means the element
            // was handled, and the final false means it is none of this type's three.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_DefaultValue)
            {
                // Assigns the field rather than the property, so loading from XML raises no change
                // notification.
                _defaultValue = reader.ReadAnyTypeArrayElement();
                return true;
            }

            if (reader.Name == _xml_element_BoundValue)
            {
                _boundValue = reader.ReadAnyTypeArrayElement();
                return true;
            }

            if (reader.Name == _xml_element_AllowMultiple)
            {
                _allowMultiple = reader.ReadBasicElement<bool>();
                return true;
            }

            return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // Base elements are written first, then the three fields in declaration order.
            base.WriteXmlElements(writer);

            writer.WriteArrayElement(_xml_element_DefaultValue, _defaultValue);
            writer.WriteArrayElement(_xml_element_BoundValue, _boundValue);
            writer.WriteElement(_xml_element_AllowMultiple, _allowMultiple);
        }

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddSimpleArrayProperty(_json_property_defaultValue, _defaultValue);
            jObject.AddSimpleArrayProperty(_json_property_boundValue, _boundValue);
            jObject.AddValueProperty(_json_property_allowMultiple, _allowMultiple, default(bool), settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Fields are passed by ref, so values from JSON reach them without going through the
            // setters or raising notifications.
            JsonUtils.TrySetObjectArrayMember(jObject, _json_property_defaultValue, ref _defaultValue, settings);
            JsonUtils.TrySetObjectArrayMember(jObject, _json_property_boundValue, ref _boundValue, settings);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_allowMultiple, ref _allowMultiple);
        }

        public static CIMDiscreteVariable FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMDiscreteVariable>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMDiscreteVariable Clone()
        {
           // The copy is delegated to ProJsonUtils.Clone, and how deep it goes is decided there.
           return ProJsonUtils.Clone<CIMDiscreteVariable>(this);
        }
        

        /// <summary>
        /// Fixed type identifier that Serialize writes at the head of the binary form.
        /// </summary>
        static internal Guid CLSID { get; } = new Guid("AF42DF79-6444-4871-AE8D-606278609126");

        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // No CLSID is read here, so the stream must already be past any GUID that Serialize
            // wrote. These three reads must keep the same order as the writes in Serialize.
            _defaultValue = reader.ReadVariantArray();
            _boundValue = reader.ReadVariantArray();
            _allowMultiple = reader.ReadVariantBool();
        }
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes a GUID. Base is called with false, so the stream
            // carries a single CLSID, this type's, followed by the base fields and then these.
            if (writeCLSID)
                writer.WriteGuid(CLSID);

            base.Serialize(writer, false);

            writer.WriteSimpleArray(_defaultValue);
            writer.WriteSimpleArray(_boundValue);
            writer.WriteVariantBool(_allowMultiple);
        }
    }
}
