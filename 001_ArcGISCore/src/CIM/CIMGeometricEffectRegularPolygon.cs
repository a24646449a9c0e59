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
   /// CIMGeometricEffectRegularPolygon
   /// 
   /// A regular polygon geometric effect replaces each point in a geometry with a regular polygon of a specified radius, number of sides, and starting angle. 
   /// The point where the regular polygon is drawn must be in its center. Use a regular polygon geometric effect to display a uniform shape (triangle, 
   /// square, hexagon, and so on) at each vertex of linear or polygon features.
   /// </summary>
   public  class CIMGeometricEffectRegularPolygon : CIMGeometricEffect
   {
      #region Constants
      /// <summary>
      /// These element names are also the names passed to RaisePropertyChanged. Renaming one
      /// changes both the XML element and the change notification.
      /// </summary>
      private const string _xml_element_Angle = "Angle";
      private const string _xml_element_Edges = "Edges";
      private const string _xml_element_Radius = "Radius";
      #endregion

      #region Properties
      private double _angle; 
      public double Angle
      {
         get { return _angle; }
         set { _angle = value; RaisePropertyChanged(_xml_element_Angle); }
      }
      /// <summary>
      /// Field initializers are the defaults. Serialize(JObject) repeats them as 0, 4 and 2.5, and
      /// each pair must stay equal.
      /// </summary>
      private int _edges = 4; 
      public int Edges
      {
         get { return _edges; }
         set { _edges = value; RaisePropertyChanged(_xml_element_Edges); }
      }
      private double _radius = 2.5; 
      public double Radius
      {
         get { return _radius; }
         set { _radius = value; RaisePropertyChanged(_xml_element_Radius); }
      }
      #endregion

      #region XML Serialization
      /// <summary>
      /// Fields are assigned directly rather than through the properties, so loading XML raises no
      /// change notifications. The base class sees each element first. Returning false leaves an
      /// element this class does not know to the caller.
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
         if (reader.Name == _xml_element_Edges)
         {
            _edges = reader.ReadBasicElement<int>(); 
            return true;
         }
         if (reader.Name == _xml_element_Radius)
         {
            _radius = reader.ReadBasicElement<double>(); 
            return true;
         }
         return false;
      }

      /// <summary>
      /// Base elements are written first, so the element order matches the read side.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
         base.WriteXmlElements(writer);
         writer.WriteElement(_xml_element_Angle, _angle, false); 
         writer.WriteElement(_xml_element_Edges, _edges, false); 
         writer.WriteElement(_xml_element_Radius, _radius, false); 
      }

      #endregion XML Serialization

      #region Json

      private const string _json_property_angle = "angle";
      private const string _json_property_edges = "edges";
      private const string _json_property_radius = "radius";
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         base.Serialize(jObject, settings);
         // Each default passed here must equal the matching field initializer. Change both
         // together.
         jObject.AddValueProperty(_json_property_angle, _angle, 0d, settings); 
         jObject.AddValueProperty(_json_property_edges, _edges, 4, settings); 
         jObject.AddValueProperty(_json_property_radius, _radius, 2.5, settings); 
      }

      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         base.Deserialize(jObject, settings);
         // When a property is absent, the field keeps its current value, which on a new object is
         // its initializer.
         jObject.TrySetSimpleMember(_json_property_angle, ref _angle); 
         jObject.TrySetSimpleMember(_json_property_edges, ref _edges); 
         jObject.TrySetSimpleMember(_json_property_radius, ref _radius); 
      }

      /// <summary>
      /// Deserialize Json text into a CIMGeometricEffectRegularPolygon object.
      /// </summary> 
      /// <param name="json">The Json text to transform into a CIMGeometricEffectRegularPolygon object.</param>
      /// <param name="settings">The deserialization settings.</param> 
      /// <returns>CIMGeometricEffectRegularPolygon</returns>
      public static CIMGeometricEffectRegularPolygon FromJson(string json, JsonDeserializationSettings settings = null)
      {
         return JsonUtils.FromJson<CIMGeometricEffectRegularPolygon>(json, settings);
      }

      /// <summary>
      /// Serialize the CIMGeometricEffectRegularPolygon object to Json.
      /// </summary> 
      /// <param name="settings">The serialization settings.</param>
      /// <returns>A Json string text.</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
         return JsonUtils.ToJson(this, settings);
      }
      /// <summary>
      /// Return a deep copy of this CIMGeometricEffectRegularPolygon object.
      /// </summary> 
      /// <remarks>The cloned object can be cast back to its original type.</remarks>
      /// <returns>A deep copy of this CIMGeometricEffectRegularPolygon object.</returns>
      public CIMGeometricEffectRegularPolygon Clone()
      {
         return ProJsonUtils.Clone<CIMGeometricEffectRegularPolygon>(this);
      }

      #endregion Json

      #region Binary Serialization

      /// <summary>
      /// Reads must match Serialize(BinaryWriter) in both order and type: angle as a double, edges
      /// as a 32-bit int, then radius as a double. That is 20 bytes after the base data. The class
      /// GUID is not read here.
      /// </summary>
      internal override void Deserialize(System.IO.BinaryReader reader)
      {
         base.Deserialize(reader);
         _angle = reader.ReadDouble();
         _edges = reader.ReadInt32();
         _radius = reader.ReadDouble();
      }

      internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
         // Only the outermost call writes the GUID. Passing false to base keeps it to a single
         // GUID ahead of the whole record.
         if (writeCLSID)
         {
            BinaryUtil.WriteGuid(CLSID, writer);
         }
         base.Serialize(writer, false);
         writer.Write(_angle);
         writer.Write(_edges);
         writer.Write(_radius);
      }
      #endregion Binary

      #region Private
      /// <summary>
      /// This GUID tags the type in binary output, so changing it changes the binary format. Each
      /// access builds a new Guid value.
      /// </summary>
      internal static Guid CLSID => new Guid("548F195A-12A1-4E25-94D1-F30844FED25C");
      #endregion
   }
}
