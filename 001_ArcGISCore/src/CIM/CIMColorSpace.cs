/*
 * Adds no members of its own to CIMObject. Every XML, JSON and binary override only delegates to
 * the base. This gives concrete color space types a common abstract parent, which CIMColorRamp
 * holds through its ColorSpace property.
 */
using System.Xml;
using MethodImplAttribute = System.Runtime.CompilerServices.MethodImplAttribute;
using MethodImplOptions = System.Runtime.CompilerServices.MethodImplOptions;
using Guid = System.Guid;
using Convert = System.Convert;
using BinaryUtil = ArcGIS.Core.Internal.CIM.BinaryUtil;
using SharedJObjectExtensions = ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using JProperty = Newtonsoft.Json.Linq.JProperty;
using JObject = Newtonsoft.Json.Linq.JObject;
using JArray = Newtonsoft.Json.Linq.JArray;
using JToken = Newtonsoft.Json.Linq.JToken;
using JsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;

namespace ArcGIS.Core.CIM
{
 ///<summary>Defines a color space used to create color ramps.  The color space is based on a  perceptually uniform color space (e.g. CIE LAB).</summary>
 public abstract class CIMColorSpace : CIMObject
 {

   #region XML read

   protected override bool ReadXmlElement(XmlReader reader)
   {
     // With no elements of its own, the result is whatever the base reports, and unknown elements
     // fall through as false.
     if (base.ReadXmlElement(reader))
     {
       return true;
     }

     return false;
   }

   #endregion

   #region XML write

   protected override void WriteXmlElements(System.Xml.XmlWriter writer)
   {
     base.WriteXmlElements(writer);
   }

   #endregion

   #region JSON Write

   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
   {
     base.Serialize(jObject, settings);
   }

   #endregion

   #region JSON Read

   internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
   {
     base.Deserialize(jObject, settings);
   }

   #endregion


    #region Binary Read

    internal override void Deserialize(System.IO.BinaryReader reader)
   {
     // Reads nothing beyond the base data, so a subclass's own fields start right where the base
     // fields end.
     base.Deserialize(reader);

   }
    #endregion

   #region Binary write


   internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
   {

     // Passes false instead of writeCLSID, so no class id is written at this level; the class
     // declares none.
     base.Serialize(writer, false);

   }
    #endregion



  }

}
