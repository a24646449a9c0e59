/*
 * Holds the three numbers of a tapered polygon effect, a start width, a length and an end width,
 * and carries them through XML, JSON and a binary stream on top of the members handled by
 * CIMGeometricEffect. Each reader and writer lets the base class go first, then handles FromWidth,
 * Length and ToWidth in that order. Setters raise a change notification, while the readers assign
 * the backing fields directly and raise none.
 */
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
   /// CIMGeometricEffectTaperedPolygon
   /// 
   /// A line tapered polygon geometric effect modifies a polyline feature to display it with a tapered appearance.
   /// </summary>
   public  class CIMGeometricEffectTaperedPolygon : CIMGeometricEffect
   {
      #region Constants
      /// <summary>
      /// These element names are also the names passed to RaisePropertyChanged, so renaming one
      /// changes both the XML tag and the notified property name.
      /// </summary>
      private const string _xml_element_FromWidth = "FromWidth";
      private const string _xml_element_Length = "Length";
      private const string _xml_element_ToWidth = "ToWidth";
      #endregion

      #region Properties
      private double _fromWidth;
      public double FromWidth
      {
         get { return _fromWidth; }
         set { _fromWidth = value; RaisePropertyChanged(_xml_element_FromWidth); }
      }
      private double _length;
      public double Length
      {
         get { return _length; }
         set { _length = value; RaisePropertyChanged(_xml_element_Length); }
      }
      /// <summary>
      /// ToWidth starts at 1 while the other two start at 0. The JSON writer passes these same
      /// values, 0, 0 and 1, as its default arguments, so the two places must be changed together.
      /// </summary>
      private double _toWidth = 1d; 
      public double ToWidth
      {
         get { return _toWidth; }
         set { _toWidth = value; RaisePropertyChanged(_xml_element_ToWidth); }
      }
      #endregion

      #region XML Serialization
      protected override bool ReadXmlElement(XmlReader reader)
      {
         // The base class gets the first look at each element. True means the element was
         // consumed, and the final false leaves an unknown element to the caller.
         if (base.ReadXmlElement(reader))
         {
            return true;
         }
         if (reader.Name == _xml_element_FromWidth)
         {
            _fromWidth = reader.ReadBasicElement<double>(); 
            return true;
         }
         if (reader.Name == _xml_element_Length)
         {
            _length = reader.ReadBasicElement<double>(); 
            return true;
         }
         if (reader.Name == _xml_element_ToWidth)
         {
            _toWidth = reader.ReadBasicElement<double>(); 
            return true;
         }
         return false;
      }

      protected override void WriteXmlElements(XmlWriter writer)
      {
         // The reader matches elements by name, so XML element order is not binding here, unlike
         // the binary form below.
         base.WriteXmlElements(writer);
         writer.WriteElement(_xml_element_FromWidth, _fromWidth, false); 
         writer.WriteElement(_xml_element_Length, _length, false); 
         writer.WriteElement(_xml_element_ToWidth, _toWidth, false); 
      }

      #endregion XML Serialization

      #region Json

      private const string _json_property_fromWidth = "fromWidth";
      private const string _json_property_length = "length";
      private const string _json_property_toWidth = "toWidth";
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         jObject.AddValueProperty(_json_property_fromWidth, _fromWidth, 0d, settings); 
         jObject.AddValueProperty(_json_property_length, _length, 0d, settings); 
         jObject.AddValueProperty(_json_property_toWidth, _toWidth, 1d, settings); 
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         // Fields are written through ref, so loading from JSON raises no property-change
         // notification.
         jObject.TrySetSimpleMember(_json_property_fromWidth, ref _fromWidth); 
         jObject.TrySetSimpleMember(_json_property_length, ref _length); 
         jObject.TrySetSimpleMember(_json_property_toWidth, ref _toWidth); 
      }

      /// <summary>
      /// Deserialize Json text into a CIMGeometricEffectTaperedPolygon object.
      /// </summary> 
      /// <param name="json">The Json text to transform into a CIMGeometricEffectTaperedPolygon object.</param>
      /// <param name="settings">The deserialization settings.</param> 
      /// <returns>CIMGeometricEffectTaperedPolygon</returns>
      public static CIMGeometricEffectTaperedPolygon FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGeometricEffectTaperedPolygon>(json, settings);
      }

      /// <summary>
      /// Serialize the CIMGeometricEffectTaperedPolygon object to Json.
      /// </summary> 
      /// <param name="settings">The serialization settings.</param>
      /// <returns>A Json string text.</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }
      /// <summary>
      /// Return a deep copy of this CIMGeometricEffectTaperedPolygon object.
      /// </summary> 
      /// <remarks>The cloned object can be cast back to its original type.</remarks>
      /// <returns>A deep copy of this CIMGeometricEffectTaperedPolygon object.</returns>
      public CIMGeometricEffectTaperedPolygon Clone()
      {
         return ProJsonUtils.Clone<CIMGeometricEffectTaperedPolygon>(this);
      }

      #endregion Json

      #region Binary Serialization

      internal override void Deserialize(System.IO.BinaryReader reader)
      {
         base.Deserialize(reader);
         // Reads three doubles in the exact order Serialize writes them. No GUID is read here, so
         // the caller must already have consumed it. Swapping two reads would, for example, put
         // Length's 8 bytes into FromWidth.
         _fromWidth = reader.ReadDouble();
         _length = reader.ReadDouble();
         _toWidth = reader.ReadDouble();
      }

      internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
         if (writeCLSID)
         {
            // The type GUID goes first only when asked. base.Serialize is passed false so that the
            // base class writes no second GUID ahead of its own data.
            BinaryUtil.WriteGuid(CLSID, writer);
         }
         base.Serialize(writer, false);
         // After the base data this class adds 24 bytes: three 8-byte doubles, FromWidth, Length
         // and ToWidth.
         writer.Write(_fromWidth);
         writer.Write(_length);
         writer.Write(_toWidth);
      }
      #endregion Binary

      #region Private
      /// <summary>
      /// A fixed GUID, built anew on each access, that tags this type in the binary stream. Streams
      /// already written with it rely on it staying the same.
      /// </summary>
      internal static Guid CLSID => new Guid("87D6693E-7444-4C74-A298-57AF99FE0DA5");
      #endregion
   }
}
