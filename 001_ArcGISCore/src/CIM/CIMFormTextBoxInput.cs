/*
 * Adds a minimum and a maximum length, both 64-bit integers, to a text box form input, and carries
 * them through XML, JSON and binary forms after the base CIMFormInput data. MaxLength starts at -1
 * and MinLength at 0, and the same two numbers are handed to the JSON helper. The setters store
 * any value they are given. Maximum always comes before minimum, and the binary reader depends on
 * that order.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using System.IO;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Matches CIMFormTextAreaInput field for field. Only the CLSID and the class name separate the
    /// two in binary and JSON output.
    /// </summary>
    public class CIMFormTextBoxInput : CIMFormInput
    {
        private const string _xml_element_MaxLength = "MaxLength";
        private const string _xml_element_MinLength = "MinLength";

        // property backing variables
		private long _maxLength = -1;
		/// <summary>
		/// Starts at 0, unlike _maxLength, which starts at -1.
		/// </summary>
		private long _minLength;

        /// <summary>
        /// MaxLength
        /// </summary>
        public long MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                _maxLength = value;
                // Raises a notice named "MaxLength", the XML element constant.
                RaisePropertyChanged(_xml_element_MaxLength);
            }
        }

        /// <summary>
        /// MinLength
        /// </summary>
        public long MinLength
        {
            get
            {
                return _minLength;
            }
            set
            {
                _minLength = value;
                RaisePropertyChanged(_xml_element_MinLength);
            }
        }

        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // The base gets first try at each element. Returning false passes an unknown element
            // back to the caller.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_MaxLength)
            {
              // Stored as long, so 64-bit values in the XML are kept.
              _maxLength = reader.ReadBasicElement<long>();
              return true;
            }
            if (reader.Name == _xml_element_MinLength)
            {
              _minLength = reader.ReadBasicElement<long>();
              return true;
            }
            return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // Written after the base elements, maximum first. The reader goes by name and not by
            // order.
            writer.WriteElement(_xml_element_MaxLength, _maxLength, false);
            writer.WriteElement(_xml_element_MinLength, _minLength, false);
        }

        private const string _json_property_maxLength = "maxLength";
        private const string _json_property_minLength = "minLength";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // long _maxLength;
            {
              // The -1 passed here is the same number _maxLength starts with.
              jObject.AddValueProperty(_json_property_maxLength, _maxLength, -1, settings);
            }

            // long _minLength;
            {
              // The 0 passed here is the same number _minLength starts with.
              jObject.AddValueProperty(_json_property_minLength, _minLength, 0, settings);
            }
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // long _maxLength;
            {
              // The field is passed by ref and keeps its current value unless the helper assigns
              // it.
              jObject.TrySetSimpleMember<long>(_json_property_maxLength, ref _maxLength);
            }

            // long _minLength;
            {
              jObject.TrySetSimpleMember<long>(_json_property_minLength, ref _minLength);
            }

        }

        /// <summary>
        /// Create an instance of CIMFormTextBoxInput from a Json string.
        /// </summary>
        public static new CIMFormTextBoxInput FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Declared static new, so it hides the base FromJson and returns this type.
            return json.FromJson<CIMFormTextBoxInput>(settings);
        }

        /// <summary>
        /// Serialize this object to a json string.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Create a Clone of this object.
        /// </summary>
        public new CIMFormTextBoxInput Clone()
        {
            // Declared new rather than override, so a call through a CIMFormInput reference runs
            // the base Clone.
            return ProJsonUtils.Clone(this);
        }
        /// <summary>
        /// Identifies this class in binary data when writeCLSID is true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("3da990ba-ab2d-49c4-a9e6-16a0e4a1a279");

		/// <summary>
		/// The order is the base data, then the maximum, then the minimum, as 8-byte integers. This
		/// must match Serialize exactly.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
			// long _maxLength;
            _maxLength = reader.ReadInt64();
			// long _minLength;
            _minLength = reader.ReadInt64();
        }

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
               Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            // False stops the base from writing its own GUID, so at most this class's GUID
            // precedes the data.
            base.Serialize(writer, false);
			// long _maxLength;
			writer.Write(_maxLength);
			// long _minLength;
			writer.Write(_minLength);

        }

    }
}
