/*
 * Keeps the color space that every color ramp kind shares, and carries it through the XML, JSON
 * and binary round trips that CIMObject defines. Each reader and writer first hands control to the
 * base class and then handles the single ColorSpace member. A subclass that calls into these
 * methods therefore gets the base fields, then the color space, then its own. The class is
 * abstract and declares no CLSID, so it never writes a class id itself.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using ComImport = System.Runtime.InteropServices.ComImportAttribute;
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
 ///<summary>Defines a color ramp.  A color ramp is used to generate a range of colors and
 ///  create color classification schemes.  The colors calculated from a color ramp
 ///  are based on a color space and interpolator.</summary>
 public abstract class CIMColorRamp : CIMObject
 {
   #region XML ElementNames
   private const string _xml_element_ColorSpace = "ColorSpace";
   #endregion

   #region JSON property names
   private const string _json_property_colorSpace = "colorSpace";
   #endregion


   /// <summary>Gets or sets the color space of the color ramp - Gets or sets the color space.</summary>
   public CIMColorSpace ColorSpace
   {
     get => _colorSpace;

     set
     {
       _colorSpace = value;
       // The XML element name doubles as the property name passed to the change notification.
       RaisePropertyChanged(_xml_element_ColorSpace);
     }
   }
   private CIMColorSpace _colorSpace;

   #region XML read

   protected override bool ReadXmlElement(XmlReader reader)
   {
     if (base.ReadXmlElement(reader))
     {
       return true;
     }

     // Reached only when the base did not consume the element; returning false tells the caller
     // that the element belongs to neither level.
     if (reader.Name == _xml_element_ColorSpace)
     {
       // The field is assigned directly rather than through the setter, so loading raises no
       // property-changed notification.
       _colorSpace = reader.ReadCIMElement<CIMColorSpace>();
       return true;
     }

     return false;
   }

   #endregion

   #region XML write

   protected override void WriteXmlElements(System.Xml.XmlWriter writer)
   {
     base.WriteXmlElements(writer);
     writer.WriteElement(_xml_element_ColorSpace, _colorSpace, false);
   }

   #endregion

   #region JSON Write

   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
   {
     base.Serialize(jObject, settings);

     // colorSpace is the only key this level adds to the JSON object, after the keys the base
     // writes.
     jObject.AddCIMObjectProperty(_json_property_colorSpace, _colorSpace, settings);
   }

   #endregion

   #region JSON Read

   internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
   {
     base.Deserialize(jObject, settings);

     jObject.TrySetCIMObjectMember(_json_property_colorSpace, ref _colorSpace, settings);
   }

   #endregion


    #region Binary Read

    internal override void Deserialize(System.IO.BinaryReader reader)
   {
     base.Deserialize(reader);

     // Must be read at the same position Serialize writes it, right after the base data; the as
     // cast yields null when the stored object is not a CIMColorSpace.
     _colorSpace = BinaryUtil.ReadCIMObject(reader) as CIMColorSpace;
   }
    #endregion

   #region Binary write


   internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
   {

     // The writeCLSID argument is ignored and false is passed on, so neither this level nor the
     // base writes a class id here.
     base.Serialize(writer, false);

     BinaryUtil.WriteCIMObject(_colorSpace, writer);
   }
    #endregion



  }

}
