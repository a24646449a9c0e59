/*
 * Describes one field of a table frame: a word-wrapping flag plus five symbol references for the
 * heading text, value text, background fill, border line and the vertical line after the heading.
 * Each property setter stores its value and then raises a change notification keyed by the XML
 * element name. The same six values are read and written in three formats: XML elements, JSON
 * properties and a binary stream. Every reader and writer calls the base class first, so base data
 * always comes before this class's six values, and the binary writer can put this type's CLSID in
 * front of everything.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Table frame field.
    /// </summary>
    public class CIMTableFrameField : CIMTableField
    {
        private const string _xml_element_EnableWordWrapping = "EnableWordWrapping";
        private const string _xml_element_HeadingTextSymbol = "HeadingTextSymbol";
        private const string _xml_element_TextSymbol = "TextSymbol";
        private const string _xml_element_BackgroundSymbol = "BackgroundSymbol";
        private const string _xml_element_BorderSymbol = "BorderSymbol";
        private const string _xml_element_VerticalLineSymbol = "VerticalLineSymbol";

        /// <summary>
        /// Type identifier written at the start of the binary form. Base serialization is told not
        /// to write its own, so the stream carries only the most-derived type's identifier.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(0xc00f36e8, 0x9bdf, 0x4072, 0xbe, 0x40, 0x73, 0x26, 0x14, 0xa0, 0x77, 0x1c);

        /// <summary>
        /// False here matches the default passed to the JSON writer, so a freshly built field and a
        /// JSON round trip agree on the default value.
        /// </summary>
        private bool _enableWordWrapping = false;
        /// <summary>
        /// All five symbol references start null. Every serializer passes them through unchanged,
        /// so null is a legal, persisted state.
        /// </summary>
        private CIMSymbolReference _headingTextSymbol = null;
        private CIMSymbolReference _textSymbol = null;
        private CIMSymbolReference _backgroundSymbol = null;
        private CIMSymbolReference _borderSymbol = null;
        private CIMSymbolReference _verticalLineSymbol = null;

        /// <summary>
        /// enable word wrapping
        /// </summary>
        public bool EnableWordWrapping
        {
            get { return this._enableWordWrapping; }
            // The notification uses the XML element name, not the camel-case JSON name. Listeners
            // that compare property names must match these strings.
            set { this._enableWordWrapping = value; RaisePropertyChanged(_xml_element_EnableWordWrapping); }
        }

        /// <summary>
        /// text symbol for field heading
        /// </summary>
        public CIMSymbolReference HeadingTextSymbol
        {
            get { return this._headingTextSymbol; }
            set { this._headingTextSymbol = value; RaisePropertyChanged(_xml_element_HeadingTextSymbol); }
        }

        /// <summary>
        /// text symbol for field value
        /// </summary>
        public CIMSymbolReference TextSymbol
        {
            get { return this._textSymbol; }
            set { this._textSymbol = value; RaisePropertyChanged(_xml_element_TextSymbol); }
        }

        /// <summary>
        /// fill symbol for border
        /// </summary>
        public CIMSymbolReference BackgroundSymbol
        {
            get { return this._backgroundSymbol; }
            set { this._backgroundSymbol = value; RaisePropertyChanged(_xml_element_BackgroundSymbol); }
        }

        /// <summary>
        /// line symbol for border
        /// </summary>
        public CIMSymbolReference BorderSymbol
        {
            get { return this._borderSymbol; }
            set { this._borderSymbol = value; RaisePropertyChanged(_xml_element_BorderSymbol); }
        }

        /// <summary>
        /// line symbol following heading
        /// </summary>
        public CIMSymbolReference VerticalLineSymbol
        {
            get { return this._verticalLineSymbol; }
            set { this._verticalLineSymbol = value; RaisePropertyChanged(_xml_element_VerticalLineSymbol); }
        }

        /// <summary>
        /// Read the cim object from Xml.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at each element. Any element it recognizes is
            // consumed there and never reaches the name checks below.
            if (base.ReadXmlElement(reader))
                return true;

            // Names are compared exactly and case-sensitively with the XML constants. An element
            // spelled in JSON camel case would fall through to the false result.
            if (reader.Name == _xml_element_EnableWordWrapping)
            {
                this._enableWordWrapping = reader.ReadBasicElement<bool>();
                return true;
            }
            else if (reader.Name == _xml_element_HeadingTextSymbol)
            {
                this._headingTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            else if (reader.Name == _xml_element_TextSymbol)
            {
                this._textSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            else if (reader.Name == _xml_element_BackgroundSymbol)
            {
                this._backgroundSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            else if (reader.Name == _xml_element_BorderSymbol)
            {
                this._borderSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            else if (reader.Name == _xml_element_VerticalLineSymbol)
            {
                this._verticalLineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }

            // False tells the caller this element belongs to neither this class nor its bases, and
            // the caller decides how to handle it.
            return false;
        }

        /// <summary>
        /// Serializes cim object xml elements.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written before this class's elements, which mirrors the base-first
            // order used on reading.
            base.WriteXmlElements(writer);

            // Elements are written in the same order as the constants and the binary layout.
            // Keeping all three in step makes a new property easier to check.
            writer.WriteElement(_xml_element_EnableWordWrapping, this._enableWordWrapping, false);
            writer.WriteElement(_xml_element_HeadingTextSymbol, this._headingTextSymbol, false);
            writer.WriteElement(_xml_element_TextSymbol, this._textSymbol, false);
            writer.WriteElement(_xml_element_BackgroundSymbol, this._backgroundSymbol, false);
            writer.WriteElement(_xml_element_BorderSymbol, this._borderSymbol, false);
            writer.WriteElement(_xml_element_VerticalLineSymbol, this._verticalLineSymbol, false);
        }

        private const string _json_property_enableWordWrapping = "enableWordWrapping";
        private const string _json_property_headingTextSymbol = "headingTextSymbol";
        private const string _json_property_textSymbol = "textSymbol";
        private const string _json_property_backgroundSymbol = "backgroundSymbol";
        private const string _json_property_borderSymbol = "borderSymbol";
        private const string _json_property_verticalLineSymbol = "verticalLineSymbol";

        /// <summary>
        /// Serializes the CIMTableFrameField into a JObject
        /// </summary>
        /// <param name="jObject">The JObject to serialize the CIMTableFrameField into.</param>
        /// <param name="settings">Optional serialization settings.  If not specified, the default <see cref="JsonSerializationSettings"/> will be used</param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            // base properties
            base.Serialize(jObject, settings);
            // The third argument is the value this property is compared with when settings decide
            // whether defaults are emitted. It must stay equal to the field initializer, or a
            // default field could be written or dropped wrongly.
            jObject.AddValueProperty(_json_property_enableWordWrapping, this._enableWordWrapping, false, settings);
            // Symbol references take no default argument, so whether null is omitted is decided
            // inside the helper and by the settings.
            jObject.AddCIMObjectProperty(_json_property_headingTextSymbol, this._headingTextSymbol, settings);
            jObject.AddCIMObjectProperty(_json_property_textSymbol, this._textSymbol, settings);
            jObject.AddCIMObjectProperty(_json_property_backgroundSymbol, this._backgroundSymbol, settings);
            jObject.AddCIMObjectProperty(_json_property_borderSymbol, this._borderSymbol, settings);
            jObject.AddCIMObjectProperty(_json_property_verticalLineSymbol, this._verticalLineSymbol, settings);
        }

        /// <summary>
        /// Deserializes the JObject into a CIMTableFrameField
        /// </summary>
        /// <param name="jObject">The JObject containing the json representation of the CIMTableFrameField</param>
        /// <param name="settings">Optional deserialization settings. If not specified <see cref="JsonDeserializationSettings"/> will be used. </param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            // base properties
            base.Deserialize(jObject, settings);
            // Each value is assigned by reference through the helper. Whether an absent property
            // leaves the current value in place depends on that helper, so the field initializers
            // may remain in effect.
            JsonUtils.TrySetSimpleMember(jObject, _json_property_enableWordWrapping, ref this._enableWordWrapping);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_headingTextSymbol, ref this._headingTextSymbol, settings);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_textSymbol, ref this._textSymbol, settings);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_backgroundSymbol, ref this._backgroundSymbol, settings);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_borderSymbol, ref this._borderSymbol, settings);
            JsonUtils.TrySetCIMObjectMember(jObject, _json_property_verticalLineSymbol, ref this._verticalLineSymbol, settings);
        }

        /// <summary>
        /// Deserialize a CIMTableFrameField from a JSON string
        /// </summary>
        /// <param name="json">The string json representation of an CIMTableFrameField</param>
        /// <param name="settings">Optional deserialization settings. If not specified <see cref="JsonDeserializationSettings"/> will be used. </param>
        public static CIMTableFrameField FromJson(string json, JsonDeserializationSettings settings = default)
        {
            // Builds the object through the shared generic parser, which ends up in the
            // Deserialize override above for this type's members.
            return JsonUtils.FromJson<CIMTableFrameField>(json, settings);
        }

        /// <summary>
        /// Serializes the CIMTableFrameField into a JSON string.
        /// </summary>
        /// <param name="settings">The JSON string containing the CIMTableFrameField.</param>
        public override string ToJson(JsonSerializationSettings settings = default)
        {
            // Uses the shared serializer, which calls the JObject Serialize override, so base and
            // derived properties both appear.
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Creates a deep copy of the CIMTableFrameField.
        /// </summary>
        public CIMTableFrameField Clone()
        {
            // The copy is made by the shared cloning helper. A new field is copied only if it is
            // also handled by every serialization path this class defines.
            return ProJsonUtils.Clone(this);
        }

        /// <summary>
        /// Creates a CIMTableFrameField from a BinaryReader.
        /// </summary>
        /// <param name="reader"></param>
        internal override void Deserialize(BinaryReader reader)
        {
            // This method does not read the CLSID, so the stream must already be positioned past
            // it when this is called.
            base.Deserialize(reader);

            // The reads must follow exactly the order and types of the writes in Serialize below.
            // Any mismatch shifts every later value in the stream.
            this._enableWordWrapping = reader.ReadVariantBool(true);
            // The as cast yields null if the object read is not a CIMSymbolReference, so a
            // mismatched object becomes a missing symbol instead of an exception.
            this._headingTextSymbol = reader.ReadCIMObject() as CIMSymbolReference;
            this._textSymbol = reader.ReadCIMObject() as CIMSymbolReference;
            this._backgroundSymbol = reader.ReadCIMObject() as CIMSymbolReference;
            this._borderSymbol = reader.ReadCIMObject() as CIMSymbolReference;
            this._verticalLineSymbol = reader.ReadCIMObject() as CIMSymbolReference;
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the identifier. Nested base calls pass false so that
            // it appears once.
            if (writeCLSID)
                writer.WriteGuid(CLSID);

            // serialize base cim class
            base.Serialize(writer, false);

            // Writing starts with the flag and then the five symbols in the same order Deserialize
            // reads them. Example: heading, text, background, border, vertical line.
            writer.WriteVariantBool(this._enableWordWrapping);
            writer.WriteCIMObject(this._headingTextSymbol);
            writer.WriteCIMObject(this._textSymbol);
            writer.WriteCIMObject(this._backgroundSymbol);
            writer.WriteCIMObject(this._borderSymbol);
            writer.WriteCIMObject(this._verticalLineSymbol);
        }
    }
}
