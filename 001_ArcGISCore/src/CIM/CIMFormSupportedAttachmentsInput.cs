/*
 * Describes an attachment form input that holds an association-type enum and an array of further
 * attachment inputs, and carries both through XML, JSON and binary forms. Every serializer handles
 * the base data first, then the enum, then the array. The binary reader must see exactly the
 * sequence the writer produced. The array elements are typed as CIMFormAttachmentInput, the same
 * base this class derives from, so an array can hold more instances of this class nested inside
 * one another.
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
    /// Only the base type of the array elements is fixed. Each element is handled by the CIM
    /// object-array helpers rather than as a simple value.
    /// </summary>
    public class CIMFormSupportedAttachmentsInput : CIMFormAttachmentInput
    {
        private const string _xml_element_AttachmentAssociationType = "AttachmentAssociationType";
        private const string _xml_element_SupportedInputs = "SupportedInputs";

        // property backing variables
		private FormAttachmentAssociationType _attachmentAssociationType;
		/// <summary>
		/// Null until it is set or read in. The setter stores the given array reference itself, so
		/// later edits to that array show through this object without any change notice.
		/// </summary>
		private CIMFormAttachmentInput[] _supportedInputs;

        /// <summary>
        /// AttachmentAssociationType
        /// </summary>
        public FormAttachmentAssociationType AttachmentAssociationType
        {
            get
            {
                return _attachmentAssociationType;
            }
            set
            {
                _attachmentAssociationType = value;
                // The notice name is the XML element constant, which matches the property name.
                RaisePropertyChanged(_xml_element_AttachmentAssociationType);
            }
        }

        /// <summary>
        /// SupportedInputs
        /// </summary>
        public CIMFormAttachmentInput[] SupportedInputs
        {
            get
            {
                return _supportedInputs;
            }
            set
            {
                _supportedInputs = value;
                // Only replacing the whole array raises the notice. Changing an element inside the
                // array never passes through this setter.
                RaisePropertyChanged(_xml_element_SupportedInputs);
            }
        }

        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Base elements are matched first. Returning false leaves an unknown element for the
            // caller to deal with.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_AttachmentAssociationType)
            {
              _attachmentAssociationType = reader.ReadBasicElement<FormAttachmentAssociationType>();
              return true;
            }
            if (reader.Name == _xml_element_SupportedInputs)
            {
              // Read with the CIM array helper because the elements are objects, whereas the enum
              // above uses the basic-element reader.
              _supportedInputs = reader.ReadCIMArrayElement<CIMFormAttachmentInput>();
              return true;
            }
            return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_AttachmentAssociationType, _attachmentAssociationType, false);
            // Written after the enum. ReadXmlElement matches elements by name, so reading the XML
            // back does not depend on this order.
            writer.WriteArrayElement(_xml_element_SupportedInputs, _supportedInputs, false);
        }

        private const string _json_property_attachmentAssociationType = "attachmentAssociationType";
        private const string _json_property_supportedInputs = "supportedInputs";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // FormAttachmentAssociationType _attachmentAssociationType;
            {
              // The enum is stored as its ToString name. An undefined value would appear as a
              // number.
              jObject[_json_property_attachmentAssociationType] = _attachmentAssociationType.ToString();
            }

            // CIMFormAttachmentInput[] _supportedInputs;
            {
              // The settings are passed to the array helper along with the array.
              jObject.AddCIMObjectArrayProperty(_json_property_supportedInputs, _supportedInputs, settings);
            }
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // FormAttachmentAssociationType _attachmentAssociationType;
            {
              jObject.TrySetEnumMember<FormAttachmentAssociationType>(_json_property_attachmentAssociationType, ref _attachmentAssociationType);
            }

            // CIMFormAttachmentInput[] _supportedInputs;
            {
              // By ref, so an array that is already present stays in place unless the helper
              // assigns a new one.
              jObject.TrySetCIMObjectArrayMember(_json_property_supportedInputs, ref _supportedInputs, settings);
            }

        }

        /// <summary>
        /// Create an instance of CIMFormSupportedAttachmentsInput from a Json string.
        /// </summary>
        public static new CIMFormSupportedAttachmentsInput FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Declared static new, so calling FromJson through CIMFormAttachmentInput gives that
            // type's version, not this one.
            return json.FromJson<CIMFormSupportedAttachmentsInput>(settings);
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
        public new CIMFormSupportedAttachmentsInput Clone()
        {
            // Declared new, not override, so a call through a base-typed reference runs the base
            // Clone.
            return ProJsonUtils.Clone(this);
        }
        /// <summary>
        /// Fixed for this type. It goes in front of the binary data only when writeCLSID is true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("74dec3f3-d4c0-4170-bd57-b2261ff57ef7");

		/// <summary>
		/// Reads the base data, then a 32-bit enum, then the array, which is the same order
		/// Serialize writes. Any type GUID must already have been read by the caller.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
			// FormAttachmentAssociationType _attachmentAssociationType;
            _attachmentAssociationType = (FormAttachmentAssociationType)reader.ReadInt32();
			// CIMFormAttachmentInput[] _supportedInputs;
            Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMFormAttachmentInput>(ref _supportedInputs, reader);
        }

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
               Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            // False tells the base not to add its own GUID after the one that may have been
            // written above.
            base.Serialize(writer, false);
			// FormAttachmentAssociationType _attachmentAssociationType;
			writer.Write(Convert.ToInt32(_attachmentAssociationType));
			// CIMFormAttachmentInput[] _supportedInputs;
			Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_supportedInputs, writer);
        }

    }
}
