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
   /// CIMGeometricEffectScale
   /// 
   /// A scale geometric effect is used by various constant symbols to change the scale of the symbol when it is displayed on the map.
   /// </summary>
   public  class CIMGeometricEffectScale : CIMGeometricEffect
   {
      #region Constants
      /// <summary>
      /// Element names are reused as property-change names, so renaming one affects both.
      /// </summary>
      private const string _xml_element_XScaleFactor = "XScaleFactor";
      private const string _xml_element_YScaleFactor = "YScaleFactor";
      #endregion

      #region Properties
      /// <summary>
      /// Both factors default to 1.15, not 1, so a new effect enlarges by 15 percent on each axis.
      /// Serialize(JObject) repeats 1.15d for each.
      /// </summary>
      private double _xScaleFactor = 1.15d; 
      public double XScaleFactor
      {
         get { return _xScaleFactor; }
         set { _xScaleFactor = value; RaisePropertyChanged(_xml_element_XScaleFactor); }
      }
      private double _yScaleFactor = 1.15d; 
      public double YScaleFactor
      {
         get { return _yScaleFactor; }
         set { _yScaleFactor = value; RaisePropertyChanged(_xml_element_YScaleFactor); }
      }
      #endregion

      #region XML Serialization
      /// <summary>
      /// Fields are set directly, so XML load raises no notifications. The base class consumes its
      /// elements first, and false hands unknown elements back.
      /// </summary>
      protected override bool ReadXmlElement(XmlReader reader)
      {
         if (base.ReadXmlElement(reader))
         {
            return true;
         }
         if (reader.Name == _xml_element_XScaleFactor)
         {
            _xScaleFactor = reader.ReadBasicElement<double>(); 
            return true;
         }
         if (reader.Name == _xml_element_YScaleFactor)
         {
            _yScaleFactor = reader.ReadBasicElement<double>(); 
            return true;
         }
         return false;
      }

      protected override void WriteXmlElements(XmlWriter writer)
      {
         base.WriteXmlElements(writer);
         writer.WriteElement(_xml_element_XScaleFactor, _xScaleFactor, false); 
         writer.WriteElement(_xml_element_YScaleFactor, _yScaleFactor, false); 
      }

      #endregion XML Serialization

      #region Json

      private const string _json_property_xScaleFactor = "xScaleFactor";
      private const string _json_property_yScaleFactor = "yScaleFactor";
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         // Both defaults must equal the field initializers of 1.15.
         jObject.AddValueProperty(_json_property_xScaleFactor, _xScaleFactor, 1.15d, settings); 
         jObject.AddValueProperty(_json_property_yScaleFactor, _yScaleFactor, 1.15d, settings); 
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         jObject.TrySetSimpleMember(_json_property_xScaleFactor, ref _xScaleFactor); 
         jObject.TrySetSimpleMember(_json_property_yScaleFactor, ref _yScaleFactor); 
      }

      /// <summary>
      /// Deserialize Json text into a CIMGeometricEffectScale object.
      /// </summary> 
      /// <param name="json">The Json text to transform into a CIMGeometricEffectScale object.</param>
      /// <param name="settings">The deserialization settings.</param> 
      /// <returns>CIMGeometricEffectScale</returns>
      public static CIMGeometricEffectScale FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGeometricEffectScale>(json, settings);
      }

      /// <summary>
      /// Serialize the CIMGeometricEffectScale object to Json.
      /// </summary> 
      /// <param name="settings">The serialization settings.</param>
      /// <returns>A Json string text.</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }
      /// <summary>
      /// Return a deep copy of this CIMGeometricEffectScale object.
      /// </summary> 
      /// <remarks>The cloned object can be cast back to its original type.</remarks>
      /// <returns>A deep copy of this CIMGeometricEffectScale object.</returns>
      public CIMGeometricEffectScale Clone()
      {
         return ProJsonUtils.Clone<CIMGeometricEffectScale>(this);
      }

      #endregion Json

      #region Binary Serialization

      /// <summary>
      /// X is read before Y, 16 bytes after the base data. Swapping the two reads would swap the
      /// axes without any error.
      /// </summary>
      internal override void Deserialize(System.IO.BinaryReader reader)
      {
         base.Deserialize(reader);
         _xScaleFactor = reader.ReadDouble();
         _yScaleFactor = reader.ReadDouble();
      }

      /// <summary>
      /// The GUID is written once, at the top level. The base call gets false.
      /// </summary>
      internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
         if (writeCLSID)
         {
            BinaryUtil.WriteGuid(CLSID, writer);
         }
         base.Serialize(writer, false);
         writer.Write(_xScaleFactor);
         writer.Write(_yScaleFactor);
      }
      #endregion Binary

      #region Private
      /// <summary>
      /// This GUID tags the type in binary output, and changing it changes the format.
      /// </summary>
      internal static Guid CLSID => new Guid("044462A7-5441-4CF6-B8B0-F27DD4524E66");
      #endregion
   }
}
