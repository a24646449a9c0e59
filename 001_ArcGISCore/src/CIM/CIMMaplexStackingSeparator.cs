/*
 * Holds the settings for one Maplex stacking separator, namely the separator string and three
 * flags, and reads and writes them as XML, JSON and binary. Setters store the value and raise a
 * change notice named after the matching XML element; the read methods assign fields directly.
 * Each format method handles the base CIMObject data first and then the four fields in one fixed
 * order, which the binary pair in particular must share.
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
    public class CIMMaplexStackingSeparator : CIMObject
    {

        #region xml serialization

        /// <summary>
        /// Element names double as the property-changed names passed by the setters, so a rename
        /// affects both the XML and any listeners.
        /// </summary>
        private const string _xml_element_Separator = "Separator";
        private const string _xml_element_Visible = "Visible";
        private const string _xml_element_SplitForced = "SplitForced";
        private const string _xml_element_SplitAfter = "SplitAfter";

        /// <summary>
        /// Null until set or read.
        /// </summary>
        private string _separator;
        private bool _visible;
        private bool _splitForced;
        /// <summary>
        /// The only field with a non-default starting value: true, whereas _visible and
        /// _splitForced start false.
        /// </summary>
        private bool _splitAfter = true;

        /// <summary>
        /// Gets or sets the Separator
        /// </summary>
        /// <value>The Separator</value>
        public string Separator
        {
            get { return _separator; }
            set
            {
                _separator = value;
                RaisePropertyChanged(_xml_element_Separator);
            }
        }
        /// <summary>
        /// Gets or sets the Visible
        /// </summary>
        /// <value>The Visible</value>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                RaisePropertyChanged(_xml_element_Visible);
            }
        }
        /// <summary>
        /// Gets or sets the SplitForced
        /// </summary>
        /// <value>The SplitForced</value>
        public bool SplitForced
        {
            get { return _splitForced; }
            set
            {
                _splitForced = value;
                RaisePropertyChanged(_xml_element_SplitForced);
            }
        }
        /// <summary>
        /// Gets or sets the SplitAfter
        /// </summary>
        /// <value>The SplitAfter</value>
        public bool SplitAfter
        {
            get { return _splitAfter; }
            set
            {
                _splitAfter = value;
                RaisePropertyChanged(_xml_element_SplitAfter);
            }
        }

        /// <summary>
        /// Returns true once the base class or one of the four exact, case-sensitive name checks
        /// consumes the element; false leaves an unknown element to the caller.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_Separator)
            {
                _separator = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_Visible)
            {
                _visible = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_SplitForced)
            {
                _splitForced = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_SplitAfter)
            {
                _splitAfter = reader.ReadBasicElement<bool>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Emits the base elements first, then the four fields under the same names that
        /// ReadXmlElement recognizes.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_Separator, _separator, false);
            writer.WriteElement(_xml_element_Visible, _visible, false);
            writer.WriteElement(_xml_element_SplitForced, _splitForced, false);
            writer.WriteElement(_xml_element_SplitAfter, _splitAfter, false);
        }

        #endregion

        #region json serialization

        private const string _json_property_separator = "separator";
        private const string _json_property_visible = "visible";
        private const string _json_property_splitForced = "splitForced";
        private const string _json_property_splitAfter = "splitAfter";

        /// <summary>
        /// Each bool's default argument mirrors its field's initializer: false for _visible and
        /// _splitForced, true for _splitAfter. If an initializer changes, change the matching
        /// argument with it.
        /// </summary>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_separator, _separator, true);
            jObject.AddValueProperty(_json_property_visible, _visible, false, settings);
            jObject.AddValueProperty(_json_property_splitForced, _splitForced, false, settings);
            jObject.AddValueProperty(_json_property_splitAfter, _splitAfter, true, settings);
        }
        /// <summary>
        /// Looks up each property by its camelCase name and writes into the field by reference,
        /// bypassing the setters so no change notices are raised.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_separator, ref _separator);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_visible, ref _visible);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_splitForced, ref _splitForced);
            JsonUtils.TrySetSimpleMember(jObject, _json_property_splitAfter, ref _splitAfter);
        }

        /// <summary>
        /// Create an instance of this Type from a JSON string
        /// </summary>
        public static CIMMaplexStackingSeparator FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMMaplexStackingSeparator>(json, settings);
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
        /// <returns>A new instance of CIMMaplexStackingSeparator.</returns>
        public CIMMaplexStackingSeparator Clone()
        {
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region binary serialization


        /// <summary>
        /// Identifier written before the body when writeCLSID is true; Deserialize does not read
        /// it, so the caller reading the stream must consume it first.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(0xF66C8ED7, 0xEF05, 0x444E, 0xB0, 0xCA, 0x20, 0x1A, 0x6, 0x3E, 0xBB, 0xDE);  // {F66C8ED7-EF05-444E-B0CA-201A063EBBDE}

        /// <summary>
        /// Reads the string and then three booleans in the same order Serialize writes them; the
        /// stream holds no field names, so both methods must change together or later fields are
        /// misread.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The length prefix is a character count, matching the WriteString call in Serialize.
            _separator = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _visible = BinaryUtil.ReadVariantBool(reader, true);
            _splitForced = BinaryUtil.ReadVariantBool(reader, true);
            _splitAfter = BinaryUtil.ReadVariantBool(reader, true);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // False keeps the base class from writing its own identifier, so only this type's GUID
            // precedes the object.
            base.Serialize(writer, false);
            BinaryUtil.WriteString(_separator, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_visible, writer);
            BinaryUtil.WriteVariantBool(_splitForced, writer);
            BinaryUtil.WriteVariantBool(_splitAfter, writer);
        }
        #endregion
    }
}
