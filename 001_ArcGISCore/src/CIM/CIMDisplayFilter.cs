/*
 * Holds a named display filter made of a where clause and a minimum and maximum scale, and
 * converts it to and from XML, JSON and a binary stream. Each conversion lets the base object
 * handle its part first, then handles the name, where clause, minimum scale and maximum scale in
 * that order. XML and JSON match fields by name, but the binary read and write rely only on that
 * order. Setters raise a change notification keyed by the XML element name, whereas loading from
 * any format assigns fields directly and raises none. Scales are plain doubles, and no check
 * relates the minimum to the maximum.
 */
using System;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
    public class CIMDisplayFilter : CIMObject
    {
        private const string _xml_element_Name = "Name";
        private const string _xml_element_WhereClause = "WhereClause";
        private const string _xml_element_MinScale = "MinScale";
        private const string _xml_element_MaxScale = "MaxScale";
        private const string _json_property_name = "name";
        private const string _json_property_whereClause = "whereClause";
        private const string _json_property_minScale = "minScale";
        private const string _json_property_maxScale = "maxScale";

        private string _name;
        public string Name
        {
            get {
                return _name; }
            set {
                _name = value;
                // Uses the XML element constant as the property name passed to the notification.
                RaisePropertyChanged(_xml_element_Name);
            }
        }

        private string _whereClause;
        public string WhereClause
        {
            get {
                return _whereClause; }
            set {
                _whereClause = value;
                RaisePropertyChanged(_xml_element_WhereClause);
            }
        }

        private double _minScale;
        public double MinScale
        {
            get {
                return _minScale; }
            set {
                _minScale = value;
                // No range check is made: any double, including zero, a negative value or NaN, is
                // stored and reported as changed.
                RaisePropertyChanged(_xml_element_MinScale);
            }
        }

        private double _maxScale;
        public double MaxScale
        {
            get {
                return _maxScale; }
            set {
                _maxScale = value;
                RaisePropertyChanged(_xml_element_MaxScale);
            }
        }

        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Base-class elements are tried first. True means the element was handled, and the
            // final false means it is none of this type's four.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Name)
            {
                _name = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_WhereClause)
            {
                _whereClause = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_MinScale)
            {
                // Parses the element text as a double and sets the field directly, bypassing the
                // setter's notification.
                _minScale = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_MaxScale)
            {
                _maxScale = reader.ReadBasicElement<double>();
                return true;
            }

            return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // Written after the base elements in declaration order. A null name or where clause is
            // handed to WriteElement as is.
            writer.WriteElement(_xml_element_Name, _name);
            writer.WriteElement(_xml_element_WhereClause, _whereClause);
            writer.WriteElement(_xml_element_MinScale, _minScale);
            writer.WriteElement(_xml_element_MaxScale, _maxScale);
        }

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The strings are passed with a true flag, while the scales are passed with
            // default(double) and the settings. The two kinds therefore go through different
            // AddValueProperty overloads.
            jObject.AddValueProperty(_json_property_name, _name, true);
            jObject.AddValueProperty(_json_property_whereClause, _whereClause, true);
            jObject.AddValueProperty(_json_property_minScale, _minScale, default(double), settings);
            jObject.AddValueProperty(_json_property_maxScale, _maxScale, default(double), settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Each member is filled by ref, so JSON values reach the fields without raising change
            // notifications.
            JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_whereClause, ref _whereClause);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_minScale, ref _minScale);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_maxScale, ref _maxScale);
        }

        public static CIMDisplayFilter FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMDisplayFilter>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMDisplayFilter Clone()
        {
           return ProJsonUtils.Clone<CIMDisplayFilter>(this);
        }
        

        /// <summary>
        /// Type marker written ahead of the binary fields when Serialize is the outermost call.
        /// </summary>
        static internal Guid CLSID { get; } = new Guid("74A0F6EE-E05E-4087-A11D-611E80208C7C");

        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Strings are read with a character-count length prefix, matching WriteString in
            // Serialize. No CLSID is read here, so the stream must already be past it, and the
            // four reads must follow the order of the writes.
            _name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _whereClause = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _minScale = reader.ReadDouble();
            _maxScale = reader.ReadDouble();
        }
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the GUID. Base is called with false, so the base data
            // adds no second marker.
            if (writeCLSID)
                writer.WriteGuid(CLSID);

            base.Serialize(writer, false);

            writer.WriteString(_name, BinaryUtil.StringSizeType.CharacterCount);
            writer.WriteString(_whereClause, BinaryUtil.StringSizeType.CharacterCount);
            // BinaryWriter.Write(double) emits eight bytes per value, which ReadDouble reads back
            // in the same min-then-max order.
            writer.Write(_minScale);
            writer.Write(_maxScale);
        }
    }
}
