using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Fill symbol properties for the chart's marks where the encoding field is of Double type.
    /// </summary>
    [AllowJSSerialization, DynamicJsonConverter(IsAbstract = false)]
    public class CIMChartFillSymbolProperties : CIMObject
    {
        #region private constants
        private const string _xml_element_Color = "Color";
        private const string _xml_element_Opacity = "Opacity";
        private const string _xml_element_LineSymbolProperties = "LineSymbolProperties";
        private const string _xml_element_Visible = "Visible";

        private const string _json_property_color = "color";
        private const string _json_property_opacity = "opacity";
        private const string _json_property_lineSymbolProperties = "lineSymbolProperties";
        private const string _json_property_visible = "visible";
        #endregion
        #region private members

        private CIMColor _color;
        /// <summary>
        /// The summary gives a range of 0 to 100, but neither the setter nor any reader enforces
        /// it, so out-of-range values are stored as given.
        /// </summary>
        private int _opacity;
        private CIMChartLineSymbolProperties _lineSymbolProperties;
        /// <summary>
        /// Visible starts as true, so a newly built object and one read from JSON without a visible
        /// member are both shown.
        /// </summary>
        private bool _visible = true;
        #endregion

        #region public properties

        /// <summary>
        /// Color that is used for the symbol.
        /// </summary>
        public CIMColor Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                RaisePropertyChanged(_xml_element_Color);
            }
        }

        /// <summary>
        /// Opacity of the symbol ranging between 0 and 100.
        /// </summary>
        public int Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
                RaisePropertyChanged(_xml_element_Opacity);
            }
        }

        /// <summary>
        /// Line symbol properties for the outline of the symbol.
        /// </summary>
        public CIMChartLineSymbolProperties LineSymbolProperties
        {
            get
            {
                return _lineSymbolProperties;
            }
            set
            {
                _lineSymbolProperties = value;
                RaisePropertyChanged(_xml_element_LineSymbolProperties);
            }
        }

        /// <summary>
        /// Specifies whether something is visible or not. If false then element that is holding the this, e.g. the chart reference line or bar clus should not be rendered.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                RaisePropertyChanged(_xml_element_Visible);
            }
        }
        #endregion

        #region Xml Serialization

        /// <summary>Reads properties from a XML reader</summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
          if (base.ReadXmlElement(reader))
            return true;

          // Element names are compared case-sensitively, so an element spelled differently falls
          // through and returns false.
          if (reader.Name == _xml_element_Color)
        {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
        } 
        if (reader.Name == _xml_element_Opacity)
        {
        _opacity = reader.ReadBasicElement<int>();
        return true;
        } 
        if (reader.Name == _xml_element_LineSymbolProperties)
        {
        _lineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
        } 
        if (reader.Name == _xml_element_Visible)
        {
        _visible = reader.ReadBasicElement<bool>();
        return true;
        } 
          return false;
        }

        /// <summary>Writes properties to a XML Writer</summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
          base.WriteXmlElements(writer);
          writer.WriteElement(_xml_element_Color, _color, false);
        writer.WriteElement(_xml_element_Opacity, _opacity, false);
        writer.WriteElement(_xml_element_LineSymbolProperties, _lineSymbolProperties, false);
        writer.WriteElement(_xml_element_Visible, _visible, false);
        }
        #endregion

        #region Json Serialization

        /// <summary>Serializes properties to a JSON Object based on the JSON Serialization settings provided</summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
            // The 0 and true arguments are the defaults for these values and match the field
            // initialisers; if a field's default changes, its argument here must change with it.
            jObject.AddValueProperty(_json_property_opacity, _opacity, 0, settings);
            jObject.AddCIMObjectProperty(_json_property_lineSymbolProperties, _lineSymbolProperties, settings);
            jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
        }

        /// <summary>Deserializes properties from a JSON Object based on the JSON Serialization settings provided</summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // Color is read through its own helper and always assigned, unlike the other members,
            // which keep their value when absent.
            _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
            jObject.TrySetSimpleMember(_json_property_opacity, ref _opacity);
            jObject.TrySetCIMObjectMember(_json_property_lineSymbolProperties, ref _lineSymbolProperties, settings);
            // If visible is absent from the JSON, the field keeps its initial true.
            jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
        }

        /// <summary>
        /// Deserializes a <see cref="CIMChartFillSymbolProperties"/> object from its <see cref="string"/> representation.
        /// </summary>
        /// <param name="json">JSON representation of a <see cref="CIMChartFillSymbolProperties"/></param>
        /// <param name="settings">Specifies the Deserialization settings - keep null to use defaults</param> 
        /// <returns>The <see cref="CIMChartFillSymbolProperties"/> object that is created from the string</returns>
        /// <seealso cref="CIMChartFillSymbolProperties.ToJson"/>
        /// <since>ArcGIS Pro 3.4</since>
        public static CIMChartFillSymbolProperties FromJson([NotNull] string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMChartFillSymbolProperties>(settings);
        }

        /// <summary>
        /// Converts the <see cref="CIMChartFillSymbolProperties"/> to its JSON representation.
        /// </summary>
        /// <param name="settings">Specifies the serialization settings - keep null to use defaults</param> 
        /// <returns>JSON representation of an <see cref="CIMChartFillSymbolProperties"/></returns>
        /// <seealso cref="CIMChartFillSymbolProperties.FromJson(string, JsonDeserializationSettings)"/>
        /// <since>ArcGIS Pro 3.4</since>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        #endregion

        /// <summary>
        /// Make a deep copy of this Object. Object are not copied, but IDs are.
        /// </summary>
        /// <returns>Cloned Object</returns>
        public CIMChartFillSymbolProperties Clone()
        {
            // Cloning round-trips through JSON, so only the serialized members are carried into
            // the copy.
            return ProJsonUtils.Clone(this);
        }
        #region Binary Deserialization

        /// <summary>
        /// Reads back in the same order Serialize writes; any change has to be made on both sides
        /// together.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // A stored object of a different type becomes null through the as cast instead of
            // throwing.
            _color = reader.ReadCIMObject() as CIMColor;
        _opacity = reader.ReadInt32();
        _lineSymbolProperties = reader.ReadCIMObject() as CIMChartLineSymbolProperties;
        // The reader is given true as a fallback, which matches the field's initial value.
        _visible = reader.ReadVariantBool(true);
        }

        #endregion

        #region Binary Serialization

        /// <summary>
        /// Identifies this type in the binary stream; changing it makes earlier binary data
        /// unreadable as this class.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid(3831249674u, 38984, 18478, 178, 214, 201, 29, 78, 193, 207, 29);

        /// <summary>
        /// The write order must stay in step with the binary Deserialize below, since values are
        /// read back by position.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
          // Only the outermost call writes the class id; the base part is written without one.
          if (writeCLSID)
            BinaryUtil.WriteGuid(CLSID, writer);
          base.Serialize(writer, false);
          BinaryUtil.WriteCIMObject(_color, writer);
        writer.Write(_opacity);
        BinaryUtil.WriteCIMObject(_lineSymbolProperties, writer);
        BinaryUtil.WriteVariantBool(_visible, writer);
        }

        #endregion
    }
}
