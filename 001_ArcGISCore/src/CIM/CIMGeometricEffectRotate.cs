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
   /// CIMGeometricEffectRotate
   /// 
   /// A rotate geometric effect is used with various constant symbols to specify the angle at which the symbol should be rotated when displayed on the map.
   /// </summary>
   public  class CIMGeometricEffectRotate : CIMGeometricEffect
   {
      #region Constants
      /// <summary>
      /// The element name doubles as the property-change name.
      /// </summary>
      private const string _xml_element_Angle = "Angle";
      #endregion

      #region Properties
      /// <summary>
      /// The default is 15, not 0, so a new effect rotates by 15 without any value being set.
      /// Serialize(JObject) repeats 15d.
      /// </summary>
      private double _angle = 15d; 
      public double Angle
      {
         get { return _angle; }
         set { _angle = value; RaisePropertyChanged(_xml_element_Angle); }
      }
      #endregion

      #region XML Serialization
      /// <summary>
      /// Assigning the field directly skips change notifications while loading. Base elements are
      /// tried first, and false passes an unknown element back to the caller.
      /// </summary>
      protected override bool ReadXmlElement(XmlReader reader)
      {
         if (base.ReadXmlElement(reader))
         {
            return true;
         }
         if (reader.Name == _xml_element_Angle)
         {
            _angle = reader.ReadBasicElement<double>(); 
            return true;
         }
         return false;
      }

      protected override void WriteXmlElements(XmlWriter writer)
      {
         base.WriteXmlElements(writer);
         writer.WriteElement(_xml_element_Angle, _angle, false); 
      }

      #endregion XML Serialization

      #region Json

      private const string _json_property_angle = "angle";
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         // The default 15d must stay equal to the field initializer.
         jObject.AddValueProperty(_json_property_angle, _angle, 15d, settings); 
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         // A missing property leaves the angle at its current value, which is 15 on a new object.
         jObject.TrySetSimpleMember(_json_property_angle, ref _angle); 
      }

      /// <summary>
      /// Deserialize Json text into a CIMGeometricEffectRotate object.
      /// </summary> 
      /// <param name="json">The Json text to transform into a CIMGeometricEffectRotate object.</param>
      /// <param name="settings">The deserialization settings.</param> 
      /// <returns>CIMGeometricEffectRotate</returns>
      public static CIMGeometricEffectRotate FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGeometricEffectRotate>(json, settings);
      }

      /// <summary>
      /// Serialize the CIMGeometricEffectRotate object to Json.
      /// </summary> 
      /// <param name="settings">The serialization settings.</param>
      /// <returns>A Json string text.</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }
      /// <summary>
      /// Return a deep copy of this CIMGeometricEffectRotate object.
      /// </summary> 
      /// <remarks>The cloned object can be cast back to its original type.</remarks>
      /// <returns>A deep copy of this CIMGeometricEffectRotate object.</returns>
      public CIMGeometricEffectRotate Clone()
      {
         return ProJsonUtils.Clone<CIMGeometricEffectRotate>(this);
      }

      #endregion Json

      #region Binary Serialization

      internal override void Deserialize(System.IO.BinaryReader reader)
      {
         base.Deserialize(reader);
         // There is one double, 8 bytes after the base data, in the same position Serialize writes
         // it.
         _angle = reader.ReadDouble();
      }

      internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
         // Only the outermost call writes the GUID. The base call is told not to repeat it.
         if (writeCLSID)
         {
            BinaryUtil.WriteGuid(CLSID, writer);
         }
         base.Serialize(writer, false);
         writer.Write(_angle);
      }
      #endregion Binary

      #region Private
      /// <summary>
      /// This GUID tags the type in binary output, and changing it changes the format.
      /// </summary>
      internal static Guid CLSID => new Guid("FEAFEC95-C246-40DC-98C4-8F28F19B0E1A");
      #endregion
   }
}
