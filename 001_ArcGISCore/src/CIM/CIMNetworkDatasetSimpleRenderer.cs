using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Specifies the rendering information for a network dataset structure element.
    /// </summary>
    /// <remarks>
    /// Use this type to define a simple symbolization renderer that displays all network dataset structure elements using a single symbol.
    /// </remarks>
    public class CIMNetworkDatasetSimpleRenderer : CIMNetworkDatasetRenderer
    {
        #region Private Constants
        /// <summary>
        /// These names are both the XML element names and the names raised in property-changed
        /// notifications.
        /// </summary>
        private const string _xml_element_Description = "Description";
        private const string _xml_element_Symbol = "Symbol";
        #endregion

        #region Private Fields
        private string _description;
        private CIMSymbolReference _symbol;
        #endregion

        #region Public Properties
        /// <summary>
        /// The renderer description.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(_xml_element_Description);
            }
        }

        /// <summary>
        /// The reference to the symbol used to draw network dataset structure elements.
        /// </summary>
        public CIMSymbolReference Symbol
        {
            get { return _symbol; }
            set
            {
                _symbol = value;
                RaisePropertyChanged(_xml_element_Symbol);
            }
        }
        #endregion

        #region XmlSerialization
        /// <summary>
        /// Reads the xml element from the given xml reader.
        /// </summary>
        /// <param name="reader">The Xml Reader Object</param>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            //One of the inherited interface method
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Description)
            {
                _description = reader.ReadBasicElement<string>();
                return true;
            }

            // The symbol is read as a nested CIM element rather than a basic value, since it is
            // itself a CIMSymbolReference object.
            if (reader.Name == _xml_element_Symbol)
            {
                _symbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            // False means the element belongs neither to this class nor to its bases.
            return false;
        }

        /// <summary>
        /// Writes the xml elements to the given xml writer.
        /// </summary>
        /// <param name="writer">The Xml writer Object</param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // Description and symbol are written after the base label and visible elements.
            writer.WriteElement<string>(_xml_element_Description, _description);
            writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, _symbol);
        }
        #endregion

        #region Json Serialization
        private const string _json_property_description = "description";
        private const string _json_property_symbol = "symbol";

        /// <summary>
        /// Serializes the xml elements to the given json object.
        /// </summary>
        /// <param name="jObject">The json object.</param>
        /// <param name="settings">The serialization settings.</param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_description, _description, true);
            // The symbol goes through the CIM object path so its own serialization and the
            // settings apply to it.
            jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
        }

        /// <summary>
        /// Sets the values of the properties of this object from the given json object.
        /// </summary>
        /// <param name="jObject">The json object.</param>
        /// <param name="settings">The deserialization settings.</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetSimpleMember<string>(_json_property_description, ref _description);
            // An absent symbol property leaves the current symbol in place.
            jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_symbol, ref _symbol, settings);
        }

        /// <summary>
        /// Create an instance of <see cref="CIMNetworkDatasetSimpleRenderer"/> from a json string.
        /// </summary>
        /// <param name="json">The json string.</param>
        /// <param name="settings">The settings to use when deserializing the json string.  If no settings are specified then
        /// settings returned from <see cref="ArcGIS.Core.CIM.JsonDeserializationSettings.JsonSerializationBinder"/> are used. 
        /// If no custom settings are specified via the <see cref="ArcGIS.Core.CIM.JsonDeserializationSettings.JsonSerializationBinder"/>
        /// method, then <see cref="ArcGIS.Core.CIM.JsonDeserializationSettings.CreateProJsonDeserializationSettings"/>
        /// is used.</param>
        /// <returns>
        /// The object deserialized from the json string.
        /// </returns>
        public static CIMNetworkDatasetSimpleRenderer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // When settings is null the choice of settings is left to JsonUtils, as the summary
            // describes.
            return JsonUtils.FromJson<CIMNetworkDatasetSimpleRenderer>(json, settings);
        }

        /// <summary>
        /// Serializes a CIM object to a json string.
        /// </summary>
        /// <param name="settings">The settings to use when serializing to the json string.  If no settings are specified then
        /// settings returned from <see cref="ArcGIS.Core.CIM.JsonSerializationSettings.JsonSerializationBinder"/> are used. 
        /// If no custom settings are specified via the <see cref="ArcGIS.Core.CIM.JsonSerializationSettings.JsonSerializationBinder"/>
        /// method, then <see cref="ArcGIS.Core.CIM.JsonSerializationSettings.CreateProJsonSerializationSettings"/>
        /// is used.</param>
        /// <returns>
        /// The json string.
        /// </returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>A deep copy of this object.</returns>
        /// <remarks>This method provides a serialization-independent way of obtaining a deep copy of this object.  
        /// There are no guarantees that any subobjects referenced by this object are immutable.</remarks>
        public CIMNetworkDatasetSimpleRenderer Clone()
        {
            // The copy is made through ProJsonUtils, so a field that the JSON methods do not carry
            // is not carried into the clone either.
            return ProJsonUtils.Clone(this);
        }
        #endregion

        #region CLSID internal static
        /// <summary>
        /// Written ahead of the object data when writeCLSID is true; changing it makes existing
        /// binary data identify a different class.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("C832B72B-992B-46E9-9AA7-7D8F1B3A2FEE");
        #endregion

        #region BinaryReader | BinaryWriter
        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // Order must mirror Serialize: base fields, description, then symbol.
            base.Deserialize(reader);
            _description = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // The as cast yields null if the stored object is not a CIMSymbolReference, instead of
            // throwing.
            _symbol = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
        }

        /// <summary>
        /// Serializes to binary writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="writeCLSID">if set to <c>true</c> [write CLSID].</param>
        /// <value>
        ///   <c>true</c> if [write CLSID]; otherwise, <c>false</c>.
        /// </value>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // The class id is written only when asked; nested or base calls pass false so the id
            // appears once, before all field data.
            if (writeCLSID)
            {
                Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
            }
            // False is passed so the base writes no class id of its own after this one.
            base.Serialize(writer, false);
            Internal.CIM.BinaryUtil.WriteString(_description, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // The symbol is written as a whole CIM object, which is what ReadCIMObject expects on
            // the way back.
            Internal.CIM.BinaryUtil.WriteCIMObject(_symbol, writer);
        }
        #endregion
    }
}
