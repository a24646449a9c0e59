using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{

	#region CIMLinkChartViewport

    
    // Warning: Don't change this class as changes will be lost when regenerated.
    [DataContract]
    public partial class CIMLinkChartViewport : CIMObject
    {
        /// <summary>
        /// Initializes the new instance.
        /// </summary>
        public CIMLinkChartViewport()
        {
        }

        /// <summary>
        /// Binary identifier for this type. It is written before the three doubles only when
        /// writeCLSID is true.
        /// </summary>
        internal new static Guid CLSID { get; } = new Guid("18457541-e66f-4aa1-9bc3-d97e53670d37");


        #region _xml_elements
        private const string _xml_element_CenterX = @"CenterX";
        private const string _xml_element_CenterY = @"CenterY";
        private const string _xml_element_ZoomLevel = @"ZoomLevel";
        #endregion
	    
        #region properties
        private double _centerX = default(double);
        /// <summary>
        /// Center x-coordinate of the viewport when it was last saved.
        /// </summary>
        public double CenterX
        {
            get
            {
                return _centerX;
            }
            set
            {
                _centerX = value;
                RaisePropertyChanged(_xml_element_CenterX);
            }
        }
        private double _centerY = default(double);
        /// <summary>
        /// Center y-coordinate of the viewport when it was last saved.
        /// </summary>
        public double CenterY
        {
            get
            {
                return _centerY;
            }
            set
            {
                _centerY = value;
                RaisePropertyChanged(_xml_element_CenterY);
            }
        }
        /// <summary>
        /// A new viewport starts at zoom 1, not 0, so an unset zoom stays at a usable scale.
        /// </summary>
        private double _zoomLevel = 1d;
        /// <summary>
        /// Zoom level of the viewport when it was last saved.
        /// </summary>
        public double ZoomLevel
        {
            get
            {
                return _zoomLevel;
            }
            set
            {
                _zoomLevel = value;
                RaisePropertyChanged(_xml_element_ZoomLevel);
            }
        }
        #endregion

        #region Overrides

        #region xml serialization
        /// <summary>
        /// Reads the XML elements onto the CIM properties.
        /// </summary>
        /// <param name="reader">The XML stream.</param>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_CenterX)
            {
                _centerX = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_CenterY)
            {
                _centerY = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_ZoomLevel)
            {
                // If the ZoomLevel element is absent, the zoom keeps its default of 1.
                _zoomLevel = reader.ReadBasicElement<double>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the objects attributes and elements to the given XML stream.
        /// </summary>
        /// <param name="writer">The XML stream.</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_CenterX, _centerX, false);
            writer.WriteElement(_xml_element_CenterY, _centerY, false);
            writer.WriteElement(_xml_element_ZoomLevel, _zoomLevel, false);
        }
        #endregion

        #region json serialization
        private const string _json_property_centerX = "centerX"; //Serialized name of the 'CenterX' property
        private const string _json_property_centerY = "centerY"; //Serialized name of the 'CenterY' property
        private const string _json_property_zoomLevel = "zoomLevel"; //Serialized name of the 'ZoomLevel' property

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // The third argument is the default value for each member. These defaults (0 for
            // centre, 1 for zoom) must match the field initializers, or round trips may change
            // values.
            jObject.AddValueProperty(_json_property_centerX, _centerX, 0d, settings);
            jObject.AddValueProperty(_json_property_centerY, _centerY, 0d, settings);
            jObject.AddValueProperty(_json_property_zoomLevel, _zoomLevel, 1d, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // A member missing from the JSON leaves its field unchanged, so an absent zoomLevel
            // stays at 1.
            jObject.TrySetSimpleMember<double>(_json_property_centerX, ref _centerX);
            jObject.TrySetSimpleMember<double>(_json_property_centerY, ref _centerY);
            jObject.TrySetSimpleMember<double>(_json_property_zoomLevel, ref _zoomLevel);
        }
        /// <summary>
        /// Converts from the Json string to the object
        /// </summary>
        public static new CIMLinkChartViewport FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMLinkChartViewport>(json, settings);
        }

        /// <summary>
        /// Converts the CIMLinkChartViewport to Json
        /// </summary>
        /// <returns>a Json string of this object</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
		
		/// <summary>
        /// Creates a deep copy of the CIMLinkChartViewport
        /// </summary>
        /// <returns>a clone of this CIMLinkChartViewport</returns>
		public new CIMLinkChartViewport Clone()
        {
	    // The copy is built through JSON, so its values are exactly what the JSON round trip
	    // preserves.
	    return ProJsonUtils.Clone<CIMLinkChartViewport>(this);
		}
        #endregion



        #region binary serialization
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // The layout is three consecutive 8-byte doubles in the order X, Y, zoom. Serialize
            // must write them in the same order.
            base.Deserialize(reader);
            _centerX = reader.ReadDouble();
            _centerY = reader.ReadDouble();
            _zoomLevel = reader.ReadDouble();
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // The identifier is written only at the top level. The base writes none of its own
            // because it is passed false.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            writer.Write(_centerX);
            writer.Write(_centerY);
            writer.Write(_zoomLevel);
        }
        #endregion

        #endregion

    }

	#endregion

}
