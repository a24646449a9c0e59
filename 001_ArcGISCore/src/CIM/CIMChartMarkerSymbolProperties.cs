/*
 * Holds the display settings of a chart marker (visibility, width, height, style, color and border
 * line properties) and converts them to and from XML, JSON and a binary stream. Each property
 * setter stores the value and raises a change notification named after its XML element. Each
 * format handles the base class's data first and then the same six values. The binary reader and
 * writer must keep the same field order, because that format has no names to match on.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;


namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Properties for rendering chart markers.	
    /// </summary>
    public class CIMChartMarkerSymbolProperties : CIMObject
    {
        #region Fields

        /// <summary>
        /// These names are both the XML tags and the names passed to RaisePropertyChanged, so
        /// renaming one changes both at once.
        /// </summary>
        private const string _xml_element_Visible = "Visible";
        private const string _xml_element_Width = "Width";
        private const string _xml_element_Height = "Height";
        private const string _xml_element_Style = "Style";
        private const string _xml_element_Color = "Color";
        private const string _xml_element_LineSymbolProperties = "LineSymbolProperties";

        /// <summary>
        /// JSON uses its own camel-case names, kept apart from the XML tags.
        /// </summary>
        private const string _json_property_visible = "visible";
        private const string _json_property_width = "width";
        private const string _json_property_height = "height";
        private const string _json_property_style = "style";
        private const string _json_property_color = "color";
        private const string _json_property_lineSymbolProperties = "lineSymbolProperties";

        /// <summary>
        /// These starting values (visible true, width and height 2) are the same values the JSON
        /// writer passes as defaults. An XML input that lacks an element leaves the matching field
        /// at its starting value.
        /// </summary>
        private bool _visible = true;
        private double _width = 2;
        private double _height = 2;
        /// <summary>
        /// Until it is set, the style is the enum's zero value.
        /// </summary>
        private ChartMarkerSymbolStyle _style;
        /// <summary>
        /// Color and border properties start as null references.
        /// </summary>
        private CIMColor _color;
        private CIMChartLineSymbolProperties _lineSymbolProperties;

        #endregion Fields

        /// <summary>
        /// This type identifier is written at the start of the binary data when Serialize is asked
        /// to write it.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("35BB31B9-4769-47EA-AAA2-1790B74FEDB5");

        /// <summary>
        /// If false, the marker will not be displayed in the chart view.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                RaisePropertyChanged(_xml_element_Visible);
            }
        }

        /// <summary>
        /// The width of the marker.
        /// </summary>
        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                RaisePropertyChanged(_xml_element_Width);
            }
        }

        /// <summary>
        /// Height of the marker.
        /// </summary>
        public double Height
        {
            get => _height;
            set
            {
                _height = value;
                RaisePropertyChanged(_xml_element_Height);
            }
        }

        /// <summary>
        /// Marker symbol style.
        /// </summary>
        public ChartMarkerSymbolStyle Style
        {
            get => _style;
            set
            {
                _style = value;
                RaisePropertyChanged(_xml_element_Style);
            }
        }

        /// <summary>
        /// Color of the marker.
        /// </summary>
        public CIMColor Color
        {
            get => _color;
            set
            {
                _color = value;
                RaisePropertyChanged(_xml_element_Color);
            }
        }

        /// <summary>
        /// Line symbol properties of the marker border.
        /// </summary>
        public CIMChartLineSymbolProperties LineSymbolProperties
        {
            get => _lineSymbolProperties;
            set
            {
                _lineSymbolProperties = value;
                RaisePropertyChanged(_xml_element_LineSymbolProperties);
            }
        }

        #region XML Serialization

        /// <summary>
        /// The base class sees each element first and returns true when it has consumed it. A false
        /// result here means the element name matched none of the six tags; the comparison is exact
        /// and case-sensitive. Since matching goes by name, XML elements may arrive in any order.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Visible)
            {
                _visible = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_Width)
            {
                _width = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_Height)
            {
                _height = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_Style)
            {
                _style = reader.ReadBasicElement<ChartMarkerSymbolStyle>();
                return true;
            }

            if (reader.Name == _xml_element_Color)
            {
                _color = reader.ReadCIMElement<CIMColor>();
                return true;
            }

            if (reader.Name == _xml_element_LineSymbolProperties)
            {
                _lineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The base elements are written before the six marker elements, in a fixed order. The
        /// order only matters for readers other than ReadXmlElement, which matches by name.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement(_xml_element_Visible, _visible);
            writer.WriteElement(_xml_element_Width, _width);
            writer.WriteElement(_xml_element_Height, _height);
            writer.WriteElement(_xml_element_Style, _style);
            writer.WriteElement(_xml_element_Color, _color);
            writer.WriteElement(_xml_element_LineSymbolProperties, _lineSymbolProperties);
        }
        #endregion XML Serialization

        #region Json Serialization

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The defaults passed here (true, 2.0, 2.0) must stay equal to the field initializers
            // for the two to describe the same default marker.
            jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
            jObject.AddValueProperty(_json_property_width, _width, 2.0, settings);
            jObject.AddValueProperty(_json_property_height, _height, 2.0, settings);
            // The style is stored as the enum member's name, not its number. It is assigned by
            // indexer, so it is always present and replaces any existing key. A number that the
            // enum does not define would come out as its digits.
            jObject[_json_property_style] = _style.ToString();
            jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
            jObject.AddCIMObjectProperty(_json_property_lineSymbolProperties, _lineSymbolProperties, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
            jObject.TrySetSimpleMember(_json_property_width, ref _width);
            jObject.TrySetSimpleMember(_json_property_height, ref _height);
            // This reads back the name string written by Serialize.
            jObject.TrySetEnumMember(_json_property_style, ref _style);
            // The helper's result is assigned directly, so _color takes whatever it returns. The
            // other members are passed by ref to TrySet helpers instead.
            _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
            jObject.TrySetCIMObjectMember(_json_property_lineSymbolProperties, ref _lineSymbolProperties, settings);
        }

        /// <summary>
        /// Initializes an instance of this type from a JSON string.
        /// </summary>
        /// <param name="json">The JSON string.</param>
        /// <param name="settings">The settings that are used to serialize the object.</param>
        /// <returns>
        /// The initialized instance.
        /// </returns>
        public static CIMChartMarkerSymbolProperties FromJson(string json,
            JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMChartMarkerSymbolProperties>(json, settings);
        }

        /// <summary>
        /// Serializes this object to its JSON representation.
        /// </summary>
        /// <param name="settings">The settings that the serializer will use for objects that are nested within this one.</param>
        /// <returns>
        /// The JSON string.
        /// </returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>CIMObject.</returns>
        public CIMChartMarkerSymbolProperties Clone()
        {
            return ProJsonUtils.Clone<CIMChartMarkerSymbolProperties>(this);
        }
        #endregion Json Serialization

        #region Binary

        /// <summary>
        /// Fields are read in the exact order Serialize writes them: base data, a variant bool, two
        /// 8-byte doubles, a 32-bit style number, then two CIM objects. Changing the order on only
        /// one side shifts every later read.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            _visible = BinaryUtil.ReadVariantBool(reader);
            _width = reader.ReadDouble();
            _height = reader.ReadDouble();
            // The integer is cast straight to the enum, so the stored number carries over
            // unchanged.
            _style = (ChartMarkerSymbolStyle) reader.ReadInt32();
            // The 'as' casts give null if the stored object is of another type.
            _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
            _lineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
        }

        /// <summary>
        /// The identifier is written only at this level. The base is called with false, so a
        /// top-level write produces one GUID followed by base data and then these fields.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            BinaryUtil.WriteVariantBool(_visible, writer);
            writer.Write(_width);
            writer.Write(_height);
            // Convert.ToInt32 writes the enum's numeric value, which matches the ReadInt32 in
            // Deserialize.
            writer.Write(Convert.ToInt32(_style));
            BinaryUtil.WriteCIMObject(_color, writer);
            BinaryUtil.WriteCIMObject(_lineSymbolProperties, writer);
        }

        #endregion Binary
    }
}
