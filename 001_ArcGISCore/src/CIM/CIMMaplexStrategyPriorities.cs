/*
 * Holds five integer priorities for Maplex fitting strategies (stacking, overrun, font
 * compression, font reduction and abbreviation) and moves them through XML, JSON and binary. The
 * fields start at 1 through 5 in that order, and the JSON writer is passed those same numbers as
 * defaults, so the two sets must stay equal. Setters store any int and raise a change notice named
 * after the XML element, while the read methods assign fields directly without notices. Every
 * format method calls its base first and then handles the five fields in one fixed order.
 */
using System;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <remarks>Application layer code should not inherit from this class.</remarks>  
    public class CIMMaplexStrategyPriorities : CIMObject
    {

        #region xml serialization

        private const string _xml_element_Stacking = "Stacking";
        private const string _xml_element_Overrun = "Overrun";
        private const string _xml_element_FontCompression = "FontCompression";
        private const string _xml_element_FontReduction = "FontReduction";
        private const string _xml_element_Abbreviation = "Abbreviation";

        /// <summary>
        /// The starting values 1 to 5 are distinct, but nothing in this class checks range or
        /// uniqueness: setters and readers accept any int, including zero, negatives or two equal
        /// priorities.
        /// </summary>
        private int _stacking = 1;
        private int _overrun = 2;
        private int _fontCompression = 3;
        private int _fontReduction = 4;
        private int _abbreviation = 5;

        /// <summary>
        /// Gets or sets the Stacking
        /// </summary>
        /// <value>The Stacking</value>
        public int Stacking
        {
            get { return _stacking; }
            set
            {
                _stacking = value;
                RaisePropertyChanged(_xml_element_Stacking);
            }
        }
        /// <summary>
        /// Gets or sets the Overrun
        /// </summary>
        /// <value>The Overrun</value>
        public int Overrun
        {
            get { return _overrun; }
            set
            {
                _overrun = value;
                RaisePropertyChanged(_xml_element_Overrun);
            }
        }
        /// <summary>
        /// Gets or sets the FontCompression
        /// </summary>
        /// <value>The FontCompression</value>
        public int FontCompression
        {
            get { return _fontCompression; }
            set
            {
                _fontCompression = value;
                RaisePropertyChanged(_xml_element_FontCompression);
            }
        }
        /// <summary>
        /// Gets or sets the FontReduction
        /// </summary>
        /// <value>The FontReduction</value>
        public int FontReduction
        {
            get { return _fontReduction; }
            set
            {
                _fontReduction = value;
                RaisePropertyChanged(_xml_element_FontReduction);
            }
        }
        /// <summary>
        /// Gets or sets the Abbreviation
        /// </summary>
        /// <value>The Abbreviation</value>
        public int Abbreviation
        {
            get { return _abbreviation; }
            set
            {
                _abbreviation = value;
                RaisePropertyChanged(_xml_element_Abbreviation);
            }
        }

        /// <summary>
        /// Returns true once the base class or one of the five exact, case-sensitive name checks
        /// consumes the element; false passes an unknown element back to the caller. A priority
        /// absent from the XML is never matched here, so its field is not assigned by this method.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_Stacking)
            {
                _stacking = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_Overrun)
            {
                _overrun = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_FontCompression)
            {
                _fontCompression = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_FontReduction)
            {
                _fontReduction = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_Abbreviation)
            {
                _abbreviation = reader.ReadBasicElement<int>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Base elements first, then the five priorities under the names ReadXmlElement matches.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_Stacking, _stacking, false);
            writer.WriteElement(_xml_element_Overrun, _overrun, false);
            writer.WriteElement(_xml_element_FontCompression, _fontCompression, false);
            writer.WriteElement(_xml_element_FontReduction, _fontReduction, false);
            writer.WriteElement(_xml_element_Abbreviation, _abbreviation, false);
        }

        #endregion

        #region json serialization

        private const string _json_property_stacking = "stacking";
        private const string _json_property_overrun = "overrun";
        private const string _json_property_fontCompression = "fontCompression";
        private const string _json_property_fontReduction = "fontReduction";
        private const string _json_property_abbreviation = "abbreviation";

        /// <summary>
        /// Each default argument equals its field's initializer, for example 3 for fontCompression.
        /// If _fontCompression were changed to start at 6 while this argument stayed 3, the two
        /// would disagree about the starting value, so edit them together.
        /// </summary>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_stacking, _stacking, 1, settings);
            jObject.AddValueProperty(_json_property_overrun, _overrun, 2, settings);
            jObject.AddValueProperty(_json_property_fontCompression, _fontCompression, 3, settings);
            jObject.AddValueProperty(_json_property_fontReduction, _fontReduction, 4, settings);
            jObject.AddValueProperty(_json_property_abbreviation, _abbreviation, 5, settings);
        }
        /// <summary>
        /// Looks up each priority by its camelCase name and writes straight into its field by
        /// reference, so no property-changed notices fire.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_stacking, ref _stacking);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_overrun, ref _overrun);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_fontCompression, ref _fontCompression);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_fontReduction, ref _fontReduction);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_abbreviation, ref _abbreviation);
        }

        /// <summary>
        /// Create an instance of this Type from a JSON string
        /// </summary>
        public static CIMMaplexStrategyPriorities FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMMaplexStrategyPriorities>(json, settings);
        }
        /// <summary>
        /// Convert this instance to a JSON string.
        /// </summary>
        /// <param name="settings">Optional settings object to customize the JSON serialization behavior.</param>
        /// <returns>System.String.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Creates a new instance of this Type and copies the values from this instance to the new one.
        /// </summary>
        /// <returns>A new instance of CIMMaplexStrategyPriorities.</returns>
        public CIMMaplexStrategyPriorities Clone()
        {
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region binary serialization


        /// <summary>
        /// Identifier written ahead of the body only when writeCLSID is true; Deserialize does not
        /// read it, so the reader of the stream must consume it before calling in.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(0x1A5E3A59, 0x6E30, 0x4612, 0x8D, 0x60, 0xD6, 0xEF, 0x52, 0x9D, 0x42, 0x5E);  // {1A5E3A59-6E30-4612-8D60-D6EF529D425E}

        /// <summary>
        /// After the base data the body is exactly five little-endian Int32 values, 20 bytes, read
        /// in the order Serialize writes them. Reordering either list silently swaps priorities,
        /// because all five have the same type and nothing marks which is which.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            _stacking = reader.ReadInt32();
            _overrun = reader.ReadInt32();
            _fontCompression = reader.ReadInt32();
            _fontReduction = reader.ReadInt32();
            _abbreviation = reader.ReadInt32();
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // False suppresses the base class's own identifier, so only this type's GUID precedes
            // the object.
            base.Serialize(writer, false);
            // BinaryWriter.Write(int) writes 4 bytes, so Stacking takes the first 4 of the 20 body
            // bytes and Abbreviation the last 4.
            writer.Write(_stacking);
            writer.Write(_overrun);
            writer.Write(_fontCompression);
            writer.Write(_fontReduction);
            writer.Write(_abbreviation);
        }
        #endregion
    }
}
