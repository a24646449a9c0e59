/*
 * Pairs one numeric chart value with the polygon symbol that draws it, as an element of a chart
 * marker's parts. The class reads and writes the two fields after the CIMObject base data in XML
 * by element name, JSON by property name, and a positional binary stream preceded by its optional
 * class id. It also offers JSON text conversion and a typed Clone built on these routines.
 */
using System;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// CIM Chart Part
    /// </summary>
    public class CIMChartPart : CIMObject
    {
        private const string _xml_element_Value = "Value";
        private const string _xml_element_PolygonSymbol = "PolygonSymbol";

        /// <summary>
        /// With no initializer this starts at 0.0, which matches the JSON defaultValue, so an
        /// omitted value reads back as 0.0.
        /// </summary>
        private double _value;
        private CIMPolygonSymbol _polygonSymbol = null;

        public double Value
        {
            get { return _value; }
            set { _value = value; RaisePropertyChanged(nameof(Value)); }
        }
        public CIMPolygonSymbol PolygonSymbol
        {
            get { return _polygonSymbol; }
            set { _polygonSymbol = value; RaisePropertyChanged(nameof(PolygonSymbol)); }
        }

        #region XML deserialization/serialization routines

        /// <summary>
        /// Deserialize CIMChartPart instance from XML reader.
        /// </summary>
        /// <param name="reader"></param>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // Base elements are matched first. Only Value and PolygonSymbol are handled here, and
            // any other name returns false.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Value)
            {
                _value = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_PolygonSymbol)
            {
                _polygonSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serialize any values in CIMChartPart instance to XML writer.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement(_xml_element_Value, _value, suppressNull: false);
            // With suppressNull: false, the element is written even when no polygon symbol is set.
            writer.WriteElement(_xml_element_PolygonSymbol, _polygonSymbol, suppressNull: false);
        }

        #endregion

        #region Json deserialization/serialization routines

        private const string _json_property_value = "value";
        private const string _json_property_polygonSymbol = "polygonSymbol";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // A Value of 0.0 equals the default, so the settings decide whether it appears at all.
            jObject.AddValueProperty(_json_property_value, _value, defaultValue: 0.0, settings: settings);
            jObject.AddCIMObjectProperty(_json_property_polygonSymbol, _polygonSymbol, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_value, ref _value);
            jObject.TrySetCIMObjectMember(_json_property_polygonSymbol, ref _polygonSymbol, settings);
        }

        /// <summary>
        /// Deserializes the supplied JSON text and returns a CIMChartPart instance.
        /// </summary>
        /// <returns>
        /// CIMChartPart instance.
        /// </returns>
        public static CIMChartPart FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Turns JSON text into a CIMChartPart through the generic FromJson helper and the
            // given settings.
            return json.FromJson<CIMChartPart>(settings);
        }

        /// <summary>
        /// Serializes this CIMChartPart instance and returns the resulting JSON text.
        /// </summary>
        /// <returns>
        /// JSON text.
        /// </returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Creates a copy of this CIMChartPart instance.
        /// </summary>
        /// <returns>
        /// A new CIMChartPart instance with a copy of all properties.
        /// </returns>
        public CIMChartPart Clone()
        {
            // Returns a new CIMChartPart instance, typed as this class, as produced by the clone
            // helper.
            return ProJsonUtils.Clone<CIMChartPart>(this);
        }
        #endregion

        #region Binary deserialization/serialisation routines

        /// <summary>
        /// A fixed GUID that marks this class in a binary stream. static new hides the base class's
        /// CLSID.
        /// </summary>
        internal static new Guid CLSID { get; } = new Guid("{8DA58FFE-F43C-4318-9FA0-EAF1D53E59F5}");

        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            _value = reader.ReadDouble();
            // A stored object of any other type becomes null through the as cast rather than
            // throwing.
            _polygonSymbol = BinaryUtil.ReadCIMObject(reader) as Core.CIM.CIMPolygonSymbol;
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Stream layout: an optional CLSID, then base fields (written without a base id), then
            // Value as a double, then the symbol object. Deserialize reads back the same order,
            // starting after the id.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            writer.Write(_value);
            BinaryUtil.WriteCIMObject(_polygonSymbol, writer);
        }
        #endregion
    }
}
