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
  /// Represents the aggregation that uses clustering to reduce the number of features based on a minimum separation distance and zoom level.
  /// </summary>
  public class CIMClusteringFeatureReduction : CIMAggregationFeatureReduction
  {
        #region Constants

        private const string _xml_element_MaximumScale = "MaximumScale";
        private const string _xml_element_ClusterRadius = "ClusterRadius";
        private const string _xml_element_Visualization = "Visualization";

        private const string _json_property_maximumScale = "maximumScale";
        private const string _json_property_clusterRadius = "clusterRadius";
        private const string _json_property_visualization = "visualization";

        #endregion Constants

        /// <summary>
        /// Gets and sets the maximum scale.
        /// </summary>
        public double MaximumScale { get => _maximumScale; set { _maximumScale = value; RaisePropertyChanged(_xml_element_MaximumScale);}}
        /// <summary>
        /// Defaults of 500000 and 72 apply to new objects and to JSON that omits these members;
        /// they must match the defaults given in Serialize.
        /// </summary>
        private double _maximumScale = 500000;

        /// <summary>
        /// Gets and sets the cluster radius.
        /// </summary>
        public double ClusterRadius { get => _clusterRadius; set { _clusterRadius = value; RaisePropertyChanged(_xml_element_ClusterRadius);}}
        private double _clusterRadius = 72;

        /// <summary>
        /// Gets and sets the visualization.
        /// </summary>
        public CIMAggregateVisualization Visualization { get => _visualization; set { _visualization = value; RaisePropertyChanged(_xml_element_Visualization);}}
        private CIMAggregateVisualization _visualization;

        #region Xml Deserialization
        /// <summary>
        /// Called during deserialization to read the child element of the current xml node being read.
        /// </summary>
        /// <param name="reader">The xml reader.</param>
        /// <returns>bool</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader)) return true;

            if (reader.Name == _xml_element_MaximumScale)
            {
                _maximumScale = reader.ReadBasicElement<double>();
              return true;
            }
            if (reader.Name == _xml_element_ClusterRadius)
            {
                _clusterRadius = reader.ReadBasicElement<double>();
              return true;
            }
            if (reader.Name == _xml_element_Visualization)
            {
                _visualization = reader.ReadCIMElement<CIMAggregateVisualization>();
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

            writer.WriteElement<double>(_xml_element_MaximumScale, _maximumScale);
            writer.WriteElement<double>(_xml_element_ClusterRadius, _clusterRadius);
            writer.WriteElement<CIMAggregateVisualization>(_xml_element_Visualization, _visualization);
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

            jObject.TrySetSimpleMember(_json_property_maximumScale, ref _maximumScale);
            jObject.TrySetSimpleMember(_json_property_clusterRadius, ref _clusterRadius);
            jObject.TrySetCIMObjectMember(_json_property_visualization, ref _visualization, settings);

        }

        /// <summary>
        /// Creates a CIM object from JSON.
        /// </summary>
        /// <param name="json">Json string (UTF-8)</param>
        /// <param name="settings">Parameters for deserializing json data</param>
        /// <returns>CIMClusteringFeatureReduction</returns>
        public static CIMClusteringFeatureReduction FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMClusteringFeatureReduction>(json, settings);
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

            // A value equal to its default is passed with that default, so it may be omitted from
            // JSON and then restored by the field initializer on load; the two numbers must stay
            // in step.
            jObject.AddValueProperty(_json_property_maximumScale, _maximumScale, 500000, settings);
            jObject.AddValueProperty(_json_property_clusterRadius, _clusterRadius, 72, settings);
            jObject.AddCIMObjectProperty(_json_property_visualization, _visualization, settings);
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
        public new CIMClusteringFeatureReduction Clone() => ProJsonUtils.Clone<CIMClusteringFeatureReduction>(this);

        #endregion
        #region Binary Deserialization
        /// <summary>
        /// Binary deserialization of a CIM object instance
        /// </summary>
        /// <param name="reader">The reader stream to read data from</param>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Both doubles are read raw in the order written: scale first, then radius. Swapping
            // them would silently exchange the two settings.
            _maximumScale = reader.ReadDouble();
            _clusterRadius = reader.ReadDouble();
            // A stored object that is not an aggregate visualization reads as null through the as
            // cast.
            _visualization = BinaryUtil.ReadCIMObject(reader) as CIMAggregateVisualization;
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

            // The base class writes its fields first with no CLSID, matching base.Deserialize at
            // the start of the read.
            base.Serialize(writer, false);
            writer.Write(_maximumScale);
            writer.Write(_clusterRadius);
            BinaryUtil.WriteCIMObject(_visualization, writer);
        }

        #endregion
        #region Private members
        /// <summary>
        /// This identifier tags the binary form of clustering reduction and must stay stable for
        /// stored data to load.
        /// </summary>
        internal static new Guid CLSID { get; } = new Guid("4B0D21D6-044F-44AB-B04C-23E6B5532293");

        #endregion
  }
}
