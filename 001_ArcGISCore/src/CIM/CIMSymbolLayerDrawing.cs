using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// CIM class that, given a layer and symbol, identifies which CIMSymbolLayers should be used to draw the symbol.
    /// </summary>
    public class CIMSymbolLayerDrawing : CIMObject
    {
        #region Private constants

        /// <summary>
        /// XML element and JSON property names.
        /// </summary>
        private const string _xml_element_SymbolLayers = @"SymbolLayers";
        private const string _xml_element_UseSymbolLayerDrawing = @"UseSymbolLayerDrawing";
        private const string _json_property_symbolLayers = @"symbolLayers";
        private const string _json_property_useSymbolLayerDrawing = @"useSymbolLayerDrawing";

        #endregion

        #region Private fields

        private CIMSymbolLayerIdentifier[] _symbolLayers;
        private bool _useSymbolLayerDrawing;

        #endregion

        #region Public properties

        /// <summary>
        /// Holds references to the identifier objects; assigning a new array raises a notification,
        /// but changing its elements does not.
        /// </summary>
        public CIMSymbolLayerIdentifier[] SymbolLayers
        {
            get { return _symbolLayers; }
            set { _symbolLayers = value; RaisePropertyChanged(_xml_element_SymbolLayers); }
        }

        /// <summary>
        /// Defaults to false when never set or when the JSON member is missing.
        /// </summary>
        public bool UseSymbolLayerDrawing
        {
            get { return _useSymbolLayerDrawing; }
            set { _useSymbolLayerDrawing = value; RaisePropertyChanged(_xml_element_UseSymbolLayerDrawing); }
        }

        #endregion

        #region Protected and internal methods (overridden)

        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_SymbolLayers)
            {
                // Each array item is read as a full CIM object element rather than a plain value.
                _symbolLayers = reader.ReadCIMArrayElement<CIMSymbolLayerIdentifier>();
                return true;
            }
            if (reader.Name == _xml_element_UseSymbolLayerDrawing)
            {
                // Parsed as a boolean, so the element text must be a valid bool value.
                _useSymbolLayerDrawing = reader.ReadBasicElement<bool>();
                return true;
            }

            return false;
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteArrayElement(_xml_element_SymbolLayers, _symbolLayers, false);
            // Base elements are written first, then the array, then the flag; the reader accepts
            // the elements in any order.
            writer.WriteElement(_xml_element_UseSymbolLayerDrawing, _useSymbolLayerDrawing, false);
        }

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_symbolLayers, _symbolLayers, settings);
            // False is passed to AddValueProperty here, unlike the identifier's name, which passes
            // true.
            jObject.AddValueProperty(_json_property_useSymbolLayerDrawing, _useSymbolLayerDrawing, false, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // A missing array member leaves the current array as it is, including null.
            JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_symbolLayers, ref _symbolLayers, settings);
            // A missing flag member keeps the current value, which is false on a new object.
            JsonUtils.TrySetSimpleMember(jObject, _json_property_useSymbolLayerDrawing, ref _useSymbolLayerDrawing);
        }

        #endregion

        #region Public static methods

        /// <summary>
        /// Creates an instance of this CIM type from a JSON string.
        /// </summary>
        /// <returns>When this method completes, it returns a CIM object containing data
        ///       from the JSON string.  This method will never return null.</returns>
        /// <exception cref="ArcGIS.Core.CIM.CIMException" > Thrown if an error occurs while extracting CIM data from the JSON.</exception>
        public static CIMSymbolLayerDrawing FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMSymbolLayerDrawing>(json, settings);
        }

        #endregion

        #region Public and internal methods (no base class)

        /// <summary>
        /// Creates a JSON representation of this CIM object.
        /// </summary>
        /// <returns>When this method completes, it returns a string containing
        ///   the serialized contents of the current CIM object.  This method will
        ///   never return null.</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Creates a deep copy of this CIM *VERSION* object.
        /// </summary>
        /// <returns>When this method completes, it returns a deep copy of the current
        ///   CIM *VERSION* object.  This method will never return null.</returns>
        public CIMSymbolLayerDrawing Clone()
        {
            return ProJsonUtils.Clone<CIMSymbolLayerDrawing>(this);
        }

        /// <summary>
        /// CLSID for this CIM type.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(345347357, 51818, 19334, 178, 250, 076, 249, 191, 73, 134, 98);

        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The array is filled through a ref argument, so its reference may be replaced, and it
            // must be read before the bool to match the write order.
            BinaryUtil.ReadCIMObjectArray(ref _symbolLayers, reader);
            // True is passed to the variant-bool read; it must stay the counterpart of
            // WriteVariantBool below.
            _useSymbolLayerDrawing = BinaryUtil.ReadVariantBool(reader, true);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID goes first so a reader can pick the type before any fields are read.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            BinaryUtil.WriteCIMObjectArray(_symbolLayers, writer);
            // Written last, after the identifier array, and read back in that same position.
            BinaryUtil.WriteVariantBool(_useSymbolLayerDrawing, writer);
        }

        #endregion
    }
}
