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
   /// CIMGeometricEffectSuppress
   /// 
   /// A suppress geometric effect is used to hide parts of features when they are drawn on the map.
   /// </summary>
   public  class CIMGeometricEffectSuppress : CIMGeometricEffect
   {
      #region Constants
      /// <summary>
      /// Element names double as property-change names.
      /// </summary>
      private const string _xml_element_Suppress = "Suppress";
      private const string _xml_element_Invert = "Invert";
      #endregion

      #region Properties
      /// <summary>
      /// Suppress defaults to true and Invert to false. Serialize(JObject) repeats both defaults.
      /// </summary>
      private bool _suppress = true; 
      public bool Suppress
      {
         get { return _suppress; }
         set { _suppress = value; RaisePropertyChanged(_xml_element_Suppress); }
      }
      private bool _invert;
      public bool Invert
      {
         get { return _invert; }
         set { _invert = value; RaisePropertyChanged(_xml_element_Invert); }
      }
      #endregion

      #region XML Serialization
      /// <summary>
      /// Fields are set directly, so no notifications fire during XML load. The base class takes
      /// its elements first, and false leaves unknown elements to the caller.
      /// </summary>
      protected override bool ReadXmlElement(XmlReader reader)
      {
         if (base.ReadXmlElement(reader))
         {
            return true;
         }
         if (reader.Name == _xml_element_Suppress)
         {
            _suppress = reader.ReadBasicElement<bool>(); 
            return true;
         }
         if (reader.Name == _xml_element_Invert)
         {
            _invert = reader.ReadBasicElement<bool>(); 
            return true;
         }
         return false;
      }

      protected override void WriteXmlElements(XmlWriter writer)
      {
         base.WriteXmlElements(writer);
         writer.WriteElement(_xml_element_Suppress, _suppress, false); 
         writer.WriteElement(_xml_element_Invert, _invert, false); 
      }

      #endregion XML Serialization

      #region Json

      private const string _json_property_suppress = "suppress";
      private const string _json_property_invert = "invert";
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         // The defaults true and false must equal the field initializers.
         jObject.AddValueProperty(_json_property_suppress, _suppress, true, settings); 
         jObject.AddValueProperty(_json_property_invert, _invert, false, settings); 
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         jObject.TrySetSimpleMember(_json_property_suppress, ref _suppress); 
         // A missing property leaves the field at its current value.
         jObject.TrySetSimpleMember(_json_property_invert, ref _invert); 
      }

      /// <summary>
      /// Deserialize Json text into a CIMGeometricEffectSuppress object.
      /// </summary> 
      /// <param name="json">The Json text to transform into a CIMGeometricEffectSuppress object.</param>
      /// <param name="settings">The deserialization settings.</param> 
      /// <returns>CIMGeometricEffectSuppress</returns>
      public static CIMGeometricEffectSuppress FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGeometricEffectSuppress>(json, settings);
      }

      /// <summary>
      /// Serialize the CIMGeometricEffectSuppress object to Json.
      /// </summary> 
      /// <param name="settings">The serialization settings.</param>
      /// <returns>A Json string text.</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }
      /// <summary>
      /// Return a deep copy of this CIMGeometricEffectSuppress object.
      /// </summary> 
      /// <remarks>The cloned object can be cast back to its original type.</remarks>
      /// <returns>A deep copy of this CIMGeometricEffectSuppress object.</returns>
      public CIMGeometricEffectSuppress Clone()
      {
         return ProJsonUtils.Clone<CIMGeometricEffectSuppress>(this);
      }

      #endregion Json

      #region Binary Serialization

      internal override void Deserialize(System.IO.BinaryReader reader)
      {
         base.Deserialize(reader);
         // Suppress comes before Invert, each in the variant-bool encoding. Since both are bools,
         // swapping the order would exchange their meanings without any error.
         _suppress = reader.ReadVariantBool(true);
         _invert = reader.ReadVariantBool(true);
      }

      internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
         // Only the outermost call writes the GUID, and the base call is passed false.
         if (writeCLSID)
         {
            BinaryUtil.WriteGuid(CLSID, writer);
         }
         base.Serialize(writer, false);
         _suppress.WriteVariantBool(writer);
         _invert.WriteVariantBool(writer);
      }
      #endregion Binary

      #region Private
      /// <summary>
      /// This GUID tags the type in binary output, and changing it changes the format.
      /// </summary>
      internal static Guid CLSID => new Guid("AC20F7B8-7655-4789-BE70-E8F222481577");
      #endregion
   }
}
