using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a Catalog layer in a map.
  /// </summary>
  public class CIMCatalogLayer : CIMBasicFeatureLayer
  {
        #region Constants

        private const string _xml_element_FootprintLayer = "FootprintLayer";
        private const string _xml_element_CatalogDynamicGroupLayer = "CatalogDynamicGroupLayer";
        private const string _xml_element_MaximumVisibleSublayers = "MaximumVisibleSublayers";

        private const string _json_property_footprintLayer = "footprintLayer";
        private const string _json_property_catalogDynamicGroupLayer = "catalogDynamicGroupLayer";
        private const string _json_property_maximumVisibleSublayers = "maximumVisibleSublayers";

        #endregion Constants

        /// <summary>
        /// The field starts at 10, the same default passed to the JSON writer, so a value of 10 is
        /// omitted from JSON and restored on load by this initializer.
        /// </summary>
        private int _maximumVisibleSublayers = 10;

        /// <summary>
        /// Gets and sets the footprint layer.
        /// </summary>
        public string FootprintLayer { get => _footprintLayer; set { _footprintLayer = value; RaisePropertyChanged(_xml_element_FootprintLayer);}}
        private string _footprintLayer;

        /// <summary>
        /// Gets and sets the name of an associated <see cref="ArcGIS.Core.CIM.CIMCatalogDynamicGroupLayer"/>.
        /// </summary>
        public string CatalogDynamicGroupLayer { get => _catalogDynamicGroupLayer; set { _catalogDynamicGroupLayer = value; RaisePropertyChanged(_xml_element_CatalogDynamicGroupLayer);}}
        private string _catalogDynamicGroupLayer;

        /// <summary>
        /// Gets and sets the maximum visible sublayers.
        /// </summary>
        public int MaximumVisibleSublayers { get => _maximumVisibleSublayers; set { _maximumVisibleSublayers = value; RaisePropertyChanged(_xml_element_MaximumVisibleSublayers);}}

        #region Xml Deserialization
        /// <summary>
        /// Called during deserialization to read the child element of the current xml node being read.
        /// </summary>
        /// <param name="reader">The xml reader.</param>
        /// <returns>bool</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader)) return true;

            if (reader.Name == _xml_element_FootprintLayer)
            {
                _footprintLayer = reader.ReadBasicElement<string>();
              return true;
            }
            if (reader.Name == _xml_element_CatalogDynamicGroupLayer)
            {
                _catalogDynamicGroupLayer = reader.ReadBasicElement<string>();
              return true;
            }
            if (reader.Name == _xml_element_MaximumVisibleSublayers)
            {
                // The XML value is read as an int; no bounds are applied here.
                _maximumVisibleSublayers = reader.ReadBasicElement<int>();
              return true;
            }
            return false;
        }
        #endregion
        #region Xml Serialization
        /// <summary>
        /// Called during serialization to write the element for each public property.
        /// </summary>
        /// <param name="writer">The xml writer</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement<string>(_xml_element_FootprintLayer, _footprintLayer);
            writer.WriteElement<string>(_xml_element_CatalogDynamicGroupLayer, _catalogDynamicGroupLayer);
            writer.WriteElement<int>(_xml_element_MaximumVisibleSublayers, _maximumVisibleSublayers);
        }
        #endregion

        #region Json Deserialization

        /// <summary>
        /// Fills the CIM object instance using data from a JSON object.
        /// </summary>
        /// <param name="jObject">JObject that will contain the serialized data.</param>
        /// <param name="settings">Parameters for deserializing JSON data</param>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_footprintLayer, ref _footprintLayer);
            jObject.TrySetSimpleMember(_json_property_catalogDynamicGroupLayer, ref _catalogDynamicGroupLayer);
            // When the member is absent the field keeps its initial value of 10 rather than
            // becoming 0.
            jObject.TrySetSimpleMember(_json_property_maximumVisibleSublayers, ref _maximumVisibleSublayers);

        }

        /// <summary>
        /// Creates a CIM object from JSON.
        /// </summary>
        /// <param name="json">Json string (UTF-8)</param>
        /// <param name="settings">Parameters for deserializing json data</param>
        /// <returns>CIMCatalogLayer</returns>
        public static CIMCatalogLayer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMCatalogLayer>(json, settings);
        }
        #endregion
        #region Json Serialization

        /// <summary>
        /// Fills a Json object with the instance data.
        /// </summary>
        /// <param name="jObject">JObject that will contain the serialized data.</param>
        /// <param name="settings">Parameters for serializing data as json.</param>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_footprintLayer, _footprintLayer, true);
            jObject.AddValueProperty(_json_property_catalogDynamicGroupLayer, _catalogDynamicGroupLayer, true);
            // The 10 here must match the field initializer; if they differ, a value equal to this
            // default is dropped from JSON and reloads as the initializer instead.
            jObject.AddValueProperty(_json_property_maximumVisibleSublayers, _maximumVisibleSublayers, 10, settings);
        }

        /// <summary>
        /// Generate a json string that represents this object.
        /// </summary>
        /// <param name="settings">Optional parameters for formatting the serialized data.</param>
        /// <returns>String that contains the json used to create this object.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this CIM object graph
        /// </summary>
        public new CIMCatalogLayer Clone() => ProJsonUtils.Clone<CIMCatalogLayer>(this);

        #endregion
        #region Binary Deserialization
        /// <summary>
        /// Binary deserialization of a CIM object instance
        /// </summary>
        /// <param name="reader">The reader stream to read data from</param>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            _footprintLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _catalogDynamicGroupLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The count is read as a raw 32-bit integer with no range check, so zero or negative
            // values pass through unchanged.
            _maximumVisibleSublayers = reader.ReadInt32();
        }

        /// <summary>
        /// Binary serialization of a CIM object instance
        /// </summary>
        /// <param name="writer">The writer stream to write data to</param>
        /// <param name="writeCLSID">if set to <c>true</c> writer the CLSID of the CIM object instance</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // Base fields come first without a CLSID, then the two strings and the integer in the
            // order Deserialize reads them.
            base.Serialize(writer, false);
            BinaryUtil.WriteString(_footprintLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_catalogDynamicGroupLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(_maximumVisibleSublayers);
        }

        #endregion
        #region Private members
        /// <summary>
        /// This identifier tags the binary form of the catalog layer and must stay stable for
        /// stored data to load.
        /// </summary>
        internal static new Guid CLSID { get; } = new Guid("363D0D47-0C68-4679-815B-AF44007B7C96");

        #endregion
  }
}
