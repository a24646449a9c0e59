using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{

	#region CIMAltitudeParams


    /// <summary>The CIMAltitudeParams object defines the altitude parameters.</summary>
    
    // Warning: Don't change this class as changes will be lost when regenerated.
    [DataContract]
    public partial class CIMAltitudeParams : CIMObject
    {
        /// <summary>
        /// Initializes the new instance.
        /// </summary>
        public CIMAltitudeParams()
        {
        }

        /// <summary>
        /// Binary identifier for this type, written ahead of the fields when writeCLSID is true.
        /// </summary>
        internal new static Guid CLSID { get; } = new Guid("289bd202-6ddc-4deb-ad6f-d1584343ee2e");


        #region _xml_elements
        private const string _xml_element_AltitudeValue = @"AltitudeValue";
        private const string _xml_element_Mode = @"Mode";
        #endregion
	    
        #region properties
        private double _altitudeValue = 0d;
        /// <summary>
        /// The altitude value.
        /// </summary>
        public double AltitudeValue
        {
            get
            {
                return _altitudeValue;
            }
            set
            {
                _altitudeValue = value;
                RaisePropertyChanged(_xml_element_AltitudeValue);
            }
        }
        /// <summary>
        /// A new instance defaults to RelativeToGround, not to the enum's zero value. XML or JSON
        /// input without a mode keeps this default.
        /// </summary>
        private AltitudeMode _mode = AltitudeMode.RelativeToGround;
        public AltitudeMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
                RaisePropertyChanged(_xml_element_Mode);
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
            if (reader.Name == _xml_element_AltitudeValue)
            {
                _altitudeValue = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_Mode)
            {
                _mode = reader.ReadBasicElement<AltitudeMode>();
                // The mode is parsed from the element text as an AltitudeMode member.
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
            writer.WriteElement(_xml_element_AltitudeValue, _altitudeValue, false);
            writer.WriteElement(_xml_element_Mode, _mode, false);
        }
        #endregion

        #region json serialization
        private const string _json_property_altitudeValue = "altitudeValue"; //Serialized name of the 'AltitudeValue' property
        private const string _json_property_mode = "mode"; //Serialized name of the 'Mode' property

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // The 0d argument is the default value for altitudeValue and matches the field
            // initializer.
            jObject.AddValueProperty(_json_property_altitudeValue, _altitudeValue, 0d, settings);
            // The mode is written as its member name, so renumbering the enum does not affect
            // JSON. It does affect the Int32 in the binary stream.
            jObject[_json_property_mode] = _mode.ToString();
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetSimpleMember<double>(_json_property_altitudeValue, ref _altitudeValue);
            // If mode is missing from the JSON, the field keeps its current value,
            // RelativeToGround on a new object.
            jObject.TrySetEnumMember<AltitudeMode>(_json_property_mode, ref _mode);
        }
        /// <summary>
        /// Converts from the Json string to the object
        /// </summary>
        public static new CIMAltitudeParams FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMAltitudeParams>(json, settings);
        }

        /// <summary>
        /// Converts the CIMAltitudeParams to Json
        /// </summary>
        /// <returns>a Json string of this object</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
		
		/// <summary>
        /// Creates a deep copy of the CIMAltitudeParams
        /// </summary>
        /// <returns>a clone of this CIMAltitudeParams</returns>
		public new CIMAltitudeParams Clone()
        {
	    return ProJsonUtils.Clone<CIMAltitudeParams>(this);
		}
        #endregion



        #region binary serialization
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // The layout is one 8-byte double followed by a 4-byte enum value. The cast does not
            // validate the value.
            base.Deserialize(reader);
            _altitudeValue = reader.ReadDouble();
            _mode = (AltitudeMode)reader.ReadInt32();
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            // The base is written after the optional CLSID and before this class's fields,
            // matching the read order in Deserialize.
            base.Serialize(writer, false);
            writer.Write(_altitudeValue);
            writer.Write(Convert.ToInt32(_mode));
        }
        #endregion

        #endregion

    }

	#endregion

}
