/*
 * Keeps an ordered array of child CIMElement objects on top of the state inherited from
 * CIMFrameElement, and carries that array through XML, JSON and binary forms. Each reader and
 * writer first hands off to the base class and then handles the Elements array, so the array
 * always follows the inherited data. Binary output begins with this type's CLSID only when the
 * caller asks for it, and Deserialize reads no GUID itself.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
   public class CIMGroupElement : CIMFrameElement
   {
      private const string _xml_element_Elements = "Elements";
      private const string _json_property_elements = "elements";

      private CIMElement[] _elements;
      public CIMElement[] Elements
      {
         get { return _elements; }
         // The change name passed is the XML element constant; the deserializers below assign
         // _elements directly, so loading an object raises no change notification.
         set { _elements = value; RaisePropertyChanged(_xml_element_Elements); }
      }

      protected override bool ReadXmlElement(System.Xml.XmlReader reader)
      {
         // The base class gets first chance at each XML element; true means it already consumed
         // the element, so this class must not read it again.
         if (base.ReadXmlElement(reader))
            return true;

         if (reader.Name == _xml_element_Elements)
         {
            _elements = XmlReaderExtensions.ReadCIMArrayElement<CIMElement>(reader);
            return true;
         }

         // False tells the caller that neither this class nor its bases recognised the element
         // name.
         return false;
      }

      protected override void WriteXmlElements(System.Xml.XmlWriter writer)
      {
         base.WriteXmlElements(writer);
         XmlWriterExtensions.WriteArrayElement<CIMElement>(writer, _xml_element_Elements, _elements, false);
      }

      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_elements, _elements, settings);
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         JsonUtils.TrySetCIMObjectArrayMember<CIMElement>(jObject, _json_property_elements, ref _elements, settings);
      }

      public static CIMGroupElement FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGroupElement>(json, settings);
      }

      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }

      public CIMGroupElement Clone()
      {
         return ProJsonUtils.Clone<CIMGroupElement>(this);
      }

      internal override void Deserialize(BinaryReader reader)
      {
         base.Deserialize(reader);
         // Must read in the same order Serialize writes: base fields first, then the element
         // array, or every later value shifts.
         BinaryUtil.ReadCIMObjectArray<CIMElement>(ref _elements, reader);
      }

      internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
      {
         if (writeCLSID)
            BinaryUtil.WriteGuid(CLSID, writer);

         // Passing false keeps the base from writing its own GUID, so at most this type's CLSID
         // precedes the base fields and the array.
         base.Serialize(writer, false);
         BinaryUtil.WriteCIMObjectArray<CIMElement>(_elements, writer);
      }

      internal static Guid CLSID { get; } = new Guid("705bc85c-093d-4fdf-8ab6-e12cd132c7e3");
   }
}
