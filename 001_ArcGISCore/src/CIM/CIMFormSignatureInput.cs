/*
 * Adds one enum setting, the input method, to an attachment form input and carries it through XML,
 * JSON and binary forms alongside the inherited data. Each serializer calls the base class first
 * and then handles this field, so the field always comes after the base data. The binary writer
 * can put this class's GUID in front of the data, but the binary reader here never reads that
 * GUID, so the caller must consume it first.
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
    /// Derives from CIMFormAttachmentInput, so every serializer below adds to the base output
    /// rather than replacing it.
    /// </summary>
    public class CIMFormSignatureInput : CIMFormAttachmentInput
    {
        private const string _xml_element_InputMethod = "InputMethod";

        // property backing variables
		private FormElementInputMethod _inputMethod;

        /// <summary>
        /// InputMethod
        /// </summary>
        public FormElementInputMethod InputMethod
        {
            get
            {
                return _inputMethod;
            }
            set
            {
                _inputMethod = value;
                // The change notice uses the XML element constant, which is the same text as the
                // property name.
                RaisePropertyChanged(_xml_element_InputMethod);
            }
        }

        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Base elements are tried first. True means the element was consumed, and false tells
            // the caller that the element belongs to neither this class nor its bases.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_InputMethod)
            {
              _inputMethod = reader.ReadBasicElement<FormElementInputMethod>();
              return true;
            }
            return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // Written after all base elements, so the XML order is base data, then InputMethod.
            writer.WriteElement(_xml_element_InputMethod, _inputMethod, false);
        }

        private const string _json_property_inputMethod = "inputMethod";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // FormElementInputMethod _inputMethod;
            {
              // The enum is stored under its ToString name. A value with no named member would
              // come out as its number.
              jObject[_json_property_inputMethod] = _inputMethod.ToString();
            }
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // FormElementInputMethod _inputMethod;
            {
              // The field is passed by ref, so it keeps its current value unless the helper
              // assigns it.
              jObject.TrySetEnumMember<FormElementInputMethod>(_json_property_inputMethod, ref _inputMethod);
            }

        }

        /// <summary>
        /// Create an instance of CIMFormSignatureInput from a Json string.
        /// </summary>
        public static new CIMFormSignatureInput FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMFormSignatureInput>(settings);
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
        public new CIMFormSignatureInput Clone()
        {
            // Declared new rather than override, so a call made through a CIMFormAttachmentInput
            // reference runs the base Clone, not this one.
            return ProJsonUtils.Clone(this);
        }
        /// <summary>
        /// Fixed for this class. Serialize writes it ahead of the data on request, so a reader can
        /// tell which type follows.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("a20add82-d7fa-4c14-b212-fe94feb33840");

		/// <summary>
		/// Reads must follow the order Serialize writes: base data first, then one 32-bit integer
		/// for the enum.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
			// FormElementInputMethod _inputMethod;
            _inputMethod = (FormElementInputMethod)reader.ReadInt32();
        }

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
               Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            // Passes false so the base is told not to write a GUID of its own, which leaves at
            // most one identifier, this class's.
            base.Serialize(writer, false);
			// FormElementInputMethod _inputMethod;
			writer.Write(Convert.ToInt32(_inputMethod));
        }

    }
}
