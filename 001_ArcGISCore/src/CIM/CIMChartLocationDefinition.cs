using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Defines the geometry, symbol and label of a chart location
    /// </summary>
    public class CIMChartLocationDefinition : CIMObject
    {
        #region Fields

        /// <summary>
        /// These element names double as the property names passed to RaisePropertyChanged, so
        /// renaming one changes both the XML tag and the change notification.
        /// </summary>
        private const string _xml_element_Geometry = "Geometry";
        private const string _xml_element_Symbol = "Symbol";
        private const string _xml_element_Label = "Label";

        //Element Enabled is optional in XML, but mandatory in Binary
        private const string _xml_element_Enabled = "Enabled";

        //Element MapLocationSymbol is optional
        private const string _xml_element_MapLocationSymbol = "MapLocationSymbol";

        private const string _json_property_geometry = "geometry";
        private const string _json_property_symbol = "symbol";
        private const string _json_property_label = "label";
        private const string _json_property_enabled = "enabled";
        private const string _json_property_mapLocationSymbol = "mapLocationSymbol";

        private ArcGIS.Core.Geometry.Geometry _geometry;
        private CIMSymbolReference _symbol;
        private string _label;
        /// <summary>
        /// Defaults to true; a reader that finds no Enabled element or JSON property leaves it
        /// true, since the read paths only assign when the value is present.
        /// </summary>
        private bool _enabled = true;
        private CIMSymbolReference _mapLocationSymbol;

        #endregion Fields

        /// <summary>
        /// Written ahead of the fields in the binary stream so a reader can pick this type;
        /// changing it makes existing binary data unreadable as this class.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("AB6E0624-29FF-4A3A-A12E-BAB272F182FB");

        /// <summary>
        /// The geometry of the location.
        /// </summary>
        /// <value>
        /// The geometry.
        /// </value>
        public ArcGIS.Core.Geometry.Geometry Geometry
        {
            get => _geometry;
            set
            {
                _geometry = value;
                RaisePropertyChanged(_xml_element_Geometry);
            }
        }

        /// <summary>
        /// The symbol representing the location.
        /// </summary>
        /// <value>
        /// The symbol.
        /// </value>
        public CIMSymbolReference Symbol
        {
            get => _symbol;
            set
            {
                _symbol = value;
                RaisePropertyChanged(_xml_element_Symbol);
            }
        }

        /// <summary>
        /// The label of the location.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            get => _label;
            set
            {
                _label = value;
                RaisePropertyChanged(_xml_element_Label);
            }
        }

        /// <summary>
        /// If false, the corresponding feature will not be displayed in the chart view..
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                RaisePropertyChanged(_xml_element_Enabled);
            }
        }
        
        /// <summary>
        /// The map location symbol..
        /// </summary>
        /// <value>
        /// The map location symbol.
        /// </value>
        public CIMSymbolReference MapLocationSymbol
        {
            get => _mapLocationSymbol;
            set
            {
                _mapLocationSymbol = value;
                RaisePropertyChanged(_xml_element_MapLocationSymbol);
            }
        }

        #region XML

        /// <summary>
        /// Each matching element is consumed and reported as handled; an unknown name returns false
        /// so the caller can deal with it. Base elements are checked first.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Geometry)
            {
                // A missing Geometry element leaves the field null rather than clearing an earlier
                // value.
                _geometry = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Geometry>();
                return true;
            }

            if (reader.Name == _xml_element_Symbol)
            {
                _symbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }

            if (reader.Name == _xml_element_Label)
            {
                _label = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_Enabled)
            {
                _enabled = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_MapLocationSymbol)
            {
                _mapLocationSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }

            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // Element order here matches the read side only by name, so XML order can change,
            // unlike the binary layout below.
            writer.WriteGeometryElement(_xml_element_Geometry, _geometry);
            writer.WriteElement(_xml_element_Symbol, _symbol);
            writer.WriteElement(_xml_element_Label, _label);
            writer.WriteElement(_xml_element_Enabled, _enabled);
            writer.WriteElement(_xml_element_MapLocationSymbol, _mapLocationSymbol);
        }
        #endregion XML

        #region Json

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddExternalObjectProperty(_json_property_geometry, _geometry, settings);
            jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
            jObject.AddValueProperty(_json_property_label, _label);
            // The true passed here is the default, matching the field initializer; keep the two in
            // step.
            jObject.AddValueProperty(_json_property_enabled, _enabled, true, settings);
            jObject.AddCIMObjectProperty(_json_property_mapLocationSymbol, _mapLocationSymbol, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Each TrySet call only assigns when the property is present, so absent JSON
            // properties keep their current or default value.
            jObject.TrySetExternalObjectMember(_json_property_geometry, ref _geometry);
            jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
            jObject.TrySetSimpleMember(_json_property_label, ref _label);
            jObject.TrySetSimpleMember(_json_property_enabled, ref _enabled);
            jObject.TrySetCIMObjectMember(_json_property_mapLocationSymbol, ref _mapLocationSymbol, settings);
        }

        /// <summary>
        /// Initializes an instance of this type from a JSON string.
        /// </summary>
        /// <param name="json">The JSON string.</param>
        /// <param name="settings">The settings that are used to serialize the object.</param>
        /// <returns>
        /// The initialized instance.
        /// </returns>
        public static CIMChartLocationDefinition FromJson(string json,
            JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMChartLocationDefinition>(json, settings);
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
        public CIMChartLocationDefinition Clone()
        {
            // Copying goes through a JSON round trip, so only what Serialize writes survives into
            // the copy.
            return ProJsonUtils.Clone<CIMChartLocationDefinition>(this);
        }
        #endregion Json

        #region Binary

        /// <summary>
        /// Fields are read in a fixed order with no names or lengths, so this sequence must match
        /// Serialize exactly; adding a field means changing both and breaks older streams.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            BinaryUtil.ReadGeometry(ref _geometry, reader);
            // The "as" cast yields null if the stored object is of another CIM type instead of
            // throwing.
            _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _label = BinaryUtil.ReadString(reader);
            // Unlike XML, Enabled is always present in binary, so it must always be written and
            // read here.
            _enabled = BinaryUtil.ReadVariantBool(reader);
            _mapLocationSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
        }

        /// <summary>
        /// The base writes its own data without a CLSID, so only the outermost type tag appears
        /// once, ahead of all field data.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            BinaryUtil.WriteGeometry(_geometry, writer);
            BinaryUtil.WriteCIMObject(_symbol, writer);
            BinaryUtil.WriteString(_label, writer);
            BinaryUtil.WriteVariantBool(_enabled, writer);
            BinaryUtil.WriteCIMObject(_mapLocationSymbol, writer);
        }

        #endregion Binary
    }
}
