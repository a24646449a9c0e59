using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.Geometry; 
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;
using ArcGIS.Shared.Internal; 

namespace ArcGIS.Core.CIM
{
   /// <summary> 
   /// CIMGeometricEffectReverse
   /// 
   /// A reverse geometric effect iterates through each path in the geometry and reverses (flips) the direction of each path.
   /// </summary>
   public  class CIMGeometricEffectReverse : CIMGeometricEffect
   {
      #region Constants
      /// <summary>
      /// The element name is also the property-change name, so renaming it affects both.
      /// </summary>
      private const string _xml_element_Reverse = "Reverse";
      #endregion

      #region Properties
      /// <summary>
      /// The default is true, and the JSON default in Serialize(JObject) must stay true to match.
      /// </summary>
      private bool _reverse = true; 
      public bool Reverse
      {
         get { return _reverse; }
         set { _reverse = value; RaisePropertyChanged(_xml_element_Reverse); }
      }
      #endregion

      #region XML Serialization
      /// <summary>
      /// Fields are set directly, so no change notification fires during XML load. The base class
      /// handles its own elements first. False means the element was not handled.
      /// </summary>
      protected override bool ReadXmlElement(XmlReader reader)
      {
         if (base.ReadXmlElement(reader))
         {
            return true;
         }
         if (reader.Name == _xml_element_Reverse)
         {
            _reverse = reader.ReadBasicElement<bool>(); 
            return true;
         }
         return false;
      }

      protected override void WriteXmlElements(XmlWriter writer)
      {
         base.WriteXmlElements(writer);
         writer.WriteElement(_xml_element_Reverse, _reverse, false); 
      }

      #endregion XML Serialization

      #region Json

      private const string _json_property_reverse = "reverse";
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         // The default true here must equal the field initializer.
         jObject.AddValueProperty(_json_property_reverse, _reverse, true, settings); 
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         jObject.TrySetSimpleMember(_json_property_reverse, ref _reverse); 
      }

      /// <summary>
      /// Deserialize Json text into a CIMGeometricEffectReverse object.
      /// </summary> 
      /// <param name="json">The Json text to transform into a CIMGeometricEffectReverse object.</param>
      /// <param name="settings">The deserialization settings.</param> 
      /// <returns>CIMGeometricEffectReverse</returns>
      public static CIMGeometricEffectReverse FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGeometricEffectReverse>(json, settings);
      }

      /// <summary>
      /// Serialize the CIMGeometricEffectReverse object to Json.
      /// </summary> 
      /// <param name="settings">The serialization settings.</param>
      /// <returns>A Json string text.</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }
      /// <summary>
      /// Return a deep copy of this CIMGeometricEffectReverse object.
      /// </summary> 
      /// <remarks>The cloned object can be cast back to its original type.</remarks>
      /// <returns>A deep copy of this CIMGeometricEffectReverse object.</returns>
      public CIMGeometricEffectReverse Clone()
      {
         return ProJsonUtils.Clone<CIMGeometricEffectReverse>(this);
      }

      #endregion Json

      #region Binary Serialization

      internal override void Deserialize(System.IO.BinaryReader reader)
      {
         base.Deserialize(reader);
         // ReadVariantBool pairs with WriteVariantBool in Serialize. Both sides must keep the same
         // encoding, or every field after this one is read from the wrong offset.
         _reverse = reader.ReadVariantBool(true);
      }

      internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
         // The GUID is written only at the top level. The base call gets false so the GUID appears
         // once.
         if (writeCLSID)
         {
            BinaryUtil.WriteGuid(CLSID, writer);
         }
         base.Serialize(writer, false);
         _reverse.WriteVariantBool(writer);
      }
      #endregion Binary

      #region Private
      /// <summary>
      /// This GUID tags the type in binary output, and changing it changes the format.
      /// </summary>
      internal static Guid CLSID => new Guid("7A37485F-8E91-44A5-B292-28752551F9B3");
      #endregion
   }
}
