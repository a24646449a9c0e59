/*
 * Holds a switch form input's on and off values, each kept both as a 64-bit integer and as a
 * string, and carries all four through XML, JSON and binary forms after the base CIMFormInput
 * data. The four fields are independent: setting the long form of a value does not touch its
 * string form, or the other way round. Every serializer handles them in the same sequence (off
 * long, off string, on long, on string), and the binary reader depends on that sequence matching
 * the writer's exactly.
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
    /// Derives directly from CIMFormInput, unlike the attachment inputs, which derive from
    /// CIMFormAttachmentInput.
    /// </summary>
    public class CIMFormSwitchInput : CIMFormInput
    {
        private const string _xml_element_OffValueAsLong = "OffValueAsLong";
        private const string _xml_element_OffValueAsString = "OffValueAsString";
        private const string _xml_element_OnValueAsLong = "OnValueAsLong";
        private const string _xml_element_OnValueAsString = "OnValueAsString";

        // property backing variables
		private long _offValueAsLong;
		/// <summary>
		/// The strings have no initializer and so start as null, while the two long fields start at
		/// 0.
		/// </summary>
		private string _offValueAsString;
		private long _onValueAsLong;
		private string _onValueAsString;

        /// <summary>
        /// OffValueAsLong
        /// </summary>
        public long OffValueAsLong
        {
            get
            {
                return _offValueAsLong;
            }
            set
            {
                _offValueAsLong = value;
                // Each setter raises a notice named by its XML element constant, which is the same
                // text as the property name.
                RaisePropertyChanged(_xml_element_OffValueAsLong);
            }
        }

        /// <summary>
        /// OffValueAsString
        /// </summary>
        public string OffValueAsString
        {
            get
            {
                return _offValueAsString;
            }
            set
            {
                _offValueAsString = value;
                RaisePropertyChanged(_xml_element_OffValueAsString);
            }
        }

        /// <summary>
        /// OnValueAsLong
        /// </summary>
        public long OnValueAsLong
        {
            get
            {
                return _onValueAsLong;
            }
            set
            {
                _onValueAsLong = value;
                RaisePropertyChanged(_xml_element_OnValueAsLong);
            }
        }

        /// <summary>
        /// OnValueAsString
        /// </summary>
        public string OnValueAsString
        {
            get
            {
                return _onValueAsString;
            }
            set
            {
                _onValueAsString = value;
                RaisePropertyChanged(_xml_element_OnValueAsString);
            }
        }

        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Base elements are checked first. The four names below are checked only after the
            // base returns false.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_OffValueAsLong)
            {
              // ReadBasicElement is typed as long here and as string for the text forms, so each
              // field keeps its own type.
              _offValueAsLong = reader.ReadBasicElement<long>();
              return true;
            }
            if (reader.Name == _xml_element_OffValueAsString)
            {
              _offValueAsString = reader.ReadBasicElement<string>();
              return true;
            }
            if (reader.Name == _xml_element_OnValueAsLong)
            {
              _onValueAsLong = reader.ReadBasicElement<long>();
              return true;
            }
            if (reader.Name == _xml_element_OnValueAsString)
            {
              _onValueAsString = reader.ReadBasicElement<string>();
              return true;
            }
            // No name matched, so the element is left for the caller.
            return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // Written off before on, long before string. ReadXmlElement matches by name, so it
            // does not need this order.
            writer.WriteElement(_xml_element_OffValueAsLong, _offValueAsLong, false);
            writer.WriteElement(_xml_element_OffValueAsString, _offValueAsString, false);
            writer.WriteElement(_xml_element_OnValueAsLong, _onValueAsLong, false);
            writer.WriteElement(_xml_element_OnValueAsString, _onValueAsString, false);
        }

        private const string _json_property_offValueAsLong = "offValueAsLong";
        private const string _json_property_offValueAsString = "offValueAsString";
        private const string _json_property_onValueAsLong = "onValueAsLong";
        private const string _json_property_onValueAsString = "onValueAsString";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // long _offValueAsLong;
            {
              // Passes 0, the starting value of the long fields, as the third argument. The string
              // calls below pass true instead and no settings.
              jObject.AddValueProperty(_json_property_offValueAsLong, _offValueAsLong, 0, settings);
            }

            // string _offValueAsString;
            {
              // The string overload takes a flag rather than a default value and settings.
              jObject.AddValueProperty(_json_property_offValueAsString, _offValueAsString, true);
            }

            // long _onValueAsLong;
            {
              jObject.AddValueProperty(_json_property_onValueAsLong, _onValueAsLong, 0, settings);
            }

            // string _onValueAsString;
            {
              jObject.AddValueProperty(_json_property_onValueAsString, _onValueAsString, true);
            }
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // long _offValueAsLong;
            {
              // By ref, so the field stays 0, or whatever it already held, unless the helper
              // assigns it.
              jObject.TrySetSimpleMember<long>(_json_property_offValueAsLong, ref _offValueAsLong);
            }

            // string _offValueAsString;
            {
              // The same ref pattern, so a string that is not assigned stays at its current value,
              // null on a new instance.
              jObject.TrySetSimpleMember<string>(_json_property_offValueAsString, ref _offValueAsString);
            }

            // long _onValueAsLong;
            {
              jObject.TrySetSimpleMember<long>(_json_property_onValueAsLong, ref _onValueAsLong);
            }

            // string _onValueAsString;
            {
              jObject.TrySetSimpleMember<string>(_json_property_onValueAsString, ref _onValueAsString);
            }

        }

        /// <summary>
        /// Create an instance of CIMFormSwitchInput from a Json string.
        /// </summary>
        public static new CIMFormSwitchInput FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Declared static new, so it hides CIMFormInput's FromJson and returns this type.
            return json.FromJson<CIMFormSwitchInput>(settings);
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
        public new CIMFormSwitchInput Clone()
        {
            // Declared new, so a call through a CIMFormInput reference does not reach this Clone.
            return ProJsonUtils.Clone(this);
        }
        /// <summary>
        /// Fixed for this class. Serialize writes it before the data only when writeCLSID is true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("f4863c1e-3902-4545-9d2d-d49f5a6015ac");

		/// <summary>
		/// Reads the base data, then two 8-byte integers and two strings, interleaved exactly as
		/// Serialize writes them. Any change of order on one side alone would misread every later
		/// field.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
			// long _offValueAsLong;
            _offValueAsLong = reader.ReadInt64();
			// string _offValueAsString;
			_offValueAsString = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// long _onValueAsLong;
            _onValueAsLong = reader.ReadInt64();
			// string _onValueAsString;
			_onValueAsString = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
        }

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
               Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            // False keeps the base from adding a second GUID after the one that may have been
            // written above.
            base.Serialize(writer, false);
			// long _offValueAsLong;
			writer.Write(_offValueAsLong);
			// string _offValueAsString;
			Core.Internal.CIM.BinaryUtil.WriteString(_offValueAsString, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// long _onValueAsLong;
			writer.Write(_onValueAsLong);
			// string _onValueAsString;
			Core.Internal.CIM.BinaryUtil.WriteString(_onValueAsString, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);

        }

    }
}
