/*
 * Holds the settings of a report watermark: an element, a page-exclusion string and a background
 * flag that starts as true. Each setter stores the value and raises a change notification. The
 * same three fields are read and written in XML, JSON and binary form, always after the base
 * class's own data. In the binary form the read order in Deserialize must match the write order in
 * Serialize field for field, or later values are misread.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared;

using Geometry = ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
    public class CIMReportWatermark : CIMObject
    {
        private const string _xml_element_Element = "Element";
        private const string _xml_element_ExcludePageNumbers = "ExcludePageNumbers";
        private const string _xml_element_IsBackground = "IsBackground";
        private const string _json_property_element = "element";
        private const string _json_property_excludePageNumbers = "excludePageNumbers";
        private const string _json_property_isBackground = "isBackground";
        /// <summary>
        /// Element and ExcludePageNumbers start as null until set or read; only IsBackground has a
        /// non-default start value.
        /// </summary>
        private CIMElement _element = default(CIMElement);
        private string _excludePageNumbers = default(string);
        /// <summary>
        /// The setters pass the XML element name as the changed property's name, which equals the
        /// property name here, so listeners see "Element", "ExcludePageNumbers" or "IsBackground".
        /// </summary>
        public CIMElement Element
        {
            get { return _element; }
            set
            {
                _element = value;
                RaisePropertyChanged(_xml_element_Element);
            }
        }
        public string ExcludePageNumbers
        {
            get { return _excludePageNumbers; }
            set
            {
                _excludePageNumbers = value;
                RaisePropertyChanged(_xml_element_ExcludePageNumbers);
            }
        }
        public bool IsBackground
        {
            get { return _isBackground; }
            set
            {
                _isBackground = value;
                RaisePropertyChanged(_xml_element_IsBackground);
            }
        }
        /// <summary>
        /// The base class gets the first chance at each XML element. Otherwise the reader's current
        /// name is matched against the three element names. Returning false for any other name
        /// signals that this class did not consume the element.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
            {
                return true;
            }
            if (reader.Name == _xml_element_Element)
            {
                _element = reader.ReadCIMElement<CIMElement>();
                return true;
            }
            if (reader.Name == _xml_element_ExcludePageNumbers)
            {
                _excludePageNumbers = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_IsBackground)
            {
                _isBackground = reader.ReadBasicElement<bool>();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Base elements are written first, then the three fields in a fixed order.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement<CIMElement>(_xml_element_Element, _element, false);
            writer.WriteElement<string>(_xml_element_ExcludePageNumbers, _excludePageNumbers, false);
            writer.WriteElement<bool>(_xml_element_IsBackground, _isBackground, false);
        }
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectProperty(_json_property_element, _element, settings);
            jObject.AddValueProperty(_json_property_excludePageNumbers, _excludePageNumbers, true);
            jObject.AddValueProperty(_json_property_isBackground, _isBackground, true, settings);
        }
        /// <summary>
        /// Members are read by their lower-camel JSON names, which differ in case from the XML
        /// element names.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetCIMObjectMember<CIMElement>(_json_property_element, ref _element, settings);
            jObject.TrySetSimpleMember<string>(_json_property_excludePageNumbers, ref _excludePageNumbers);
            jObject.TrySetSimpleMember<bool>(_json_property_isBackground, ref _isBackground);
        }
        public static CIMReportWatermark FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMReportWatermark>(json, settings);
        }
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        public CIMReportWatermark Clone()
        {
            return ProJsonUtils.Clone<CIMReportWatermark>(this);
        }
        /// <summary>
        /// Because this initializer runs on construction, a watermark read from XML or JSON without
        /// an IsBackground value keeps true.
        /// </summary>
        private bool _isBackground = true;
        #region Binary serialization
        /// <summary>
        /// Written at the head of the binary stream by Serialize when writeCLSID is true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(0xF8041634, 0x3FEE, 0x4F49, 0x9B, 0x5D, 0x40, 0xF9, 0x4A, 0xBC, 0x1D, 0x83);
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The "as" cast yields null if the stored object is not a CIMElement.
            _element = BinaryUtil.ReadCIMObject(reader) as CIMElement;
            // The string's length is stored as a character count, matching the size type used when
            // writing.
            _excludePageNumbers = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // True is passed as the default, the same value as the field initializer.
            _isBackground = BinaryUtil.ReadVariantBool(reader, true);
        }
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
            {
                BinaryUtil.WriteGuid(CLSID, writer);
            }
            // False is passed so the base writes no CLSID of its own; only this class's identifier
            // comes before the data.
            base.Serialize(writer, false);
            BinaryUtil.WriteCIMObject(_element, writer);
            BinaryUtil.WriteString(_excludePageNumbers, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_isBackground, writer);
        }
        #endregion
    }
}
