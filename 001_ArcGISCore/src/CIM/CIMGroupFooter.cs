/*
 * Holds a field name string and a bool for aligning the subsection to the bottom, layered on the
 * state inherited from CIMReportSectionElement. Both values travel through XML, JSON and binary
 * forms, each time after the base class has handled its own part. XML reading dispatches on
 * element names, so element order there does not matter. The binary form is positional, so
 * Serialize and Deserialize must keep base fields, then the string, then the flag in the same
 * order. Clone and the JSON entry points hand the work to shared utility classes.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
   public class CIMGroupFooter : CIMReportSectionElement
   {
      private const string _xml_element_Field = "Field";
      private const string _xml_element_AlignSubsectionToBottom = "AlignSubsectionToBottom";
      private const string _json_property_field = "field";
      private const string _json_property_alignSubsectionToBottom = "alignSubsectionToBottom";

      private string _field;
      public string Field
      {
         get { return _field; }
         // As with AlignSubsectionToBottom, the change name is the XML element constant;
         // deserialization writes the backing fields directly and so raises no notification.
         set { _field = value; RaisePropertyChanged(_xml_element_Field); }
      }

      private bool _alignSubsectionToBottom;
      public bool AlignSubsectionToBottom
      {
         get { return _alignSubsectionToBottom; }
         set { _alignSubsectionToBottom = value; RaisePropertyChanged(_xml_element_AlignSubsectionToBottom); }
      }
      
      protected override bool ReadXmlElement(System.Xml.XmlReader reader)
      {
         // Base elements are tried first; a true result means the reader already consumed the
         // element, and it must not be read again here.
         if (base.ReadXmlElement(reader))
            return true;

         if (reader.Name == _xml_element_Field)
         {
            _field = XmlReaderExtensions.ReadBasicElement<string>(reader);
            return true;
         }

         if (reader.Name == _xml_element_AlignSubsectionToBottom)
         {
            _alignSubsectionToBottom = XmlReaderExtensions.ReadBasicElement<bool>(reader);
            return true;
         }

         // Unrecognised names return false so the caller can deal with them.
         return false;
      }

      protected override void WriteXmlElements(System.Xml.XmlWriter writer)
      {
         base.WriteXmlElements(writer);
         XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Field, _field, false);
         // Field is written before the flag, but ReadXmlElement matches by name, so reading
         // accepts either order.
         XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_AlignSubsectionToBottom, _alignSubsectionToBottom, false);
      }

      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         SharedJObjectExtensions.AddValueProperty(jObject, _json_property_field, _field, true);
         SharedJObjectExtensions.AddValueProperty(jObject, _json_property_alignSubsectionToBottom, _alignSubsectionToBottom, new bool?(false), settings);
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_field, ref _field);
         JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_alignSubsectionToBottom, ref _alignSubsectionToBottom);
      }

      public static CIMGroupFooter FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGroupFooter>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }

      public CIMGroupFooter Clone()
      {
         return ProJsonUtils.Clone<CIMGroupFooter>(this);
      }

      internal override void Deserialize(BinaryReader reader)
      {
         base.Deserialize(reader);
         // Reads in exactly the order Serialize writes, using the same CharacterCount size type
         // for the string; changing either side alone shifts every value after it.
         _field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
         _alignSubsectionToBottom = BinaryUtil.ReadVariantBool(reader, true);
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
         if (writeCLSID)
            BinaryUtil.WriteGuid(CLSID, writer);

         // Passing false stops the base from writing a second GUID, so only this type's CLSID,
         // when requested, precedes the base fields.
         base.Serialize(writer, false);
         BinaryUtil.WriteString(_field, writer, BinaryUtil.StringSizeType.CharacterCount);
         BinaryUtil.WriteVariantBool(_alignSubsectionToBottom, writer);
      }

      internal static Guid CLSID { get; } = new Guid("94c7c458-ec2e-430b-adbe-ca7cdf4e93d5");
   }
}
