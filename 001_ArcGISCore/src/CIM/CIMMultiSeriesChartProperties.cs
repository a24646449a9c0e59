/*
 * Provides the Enabled flag that multi-series chart properties such as CIMGridChartProperties
 * build on, and serializes it in XML, JSON and binary form. Each override calls the base first and
 * then handles Enabled. A subclass therefore sees base members, then Enabled, then its own. Unlike
 * the abstract color classes, this class is concrete and has its own CLSID, FromJson and Clone.
 */
using ArcGIS.Shared.Internal.CIM;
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
 ///<summary>CIM properties used for grid charts.</summary>
 public class CIMMultiSeriesChartProperties : CIMObject
 {
   #region XML ElementNames
   private const string _xml_element_Enabled = "Enabled";
   #endregion

   #region JSON property names
   private const string _json_property_enabled = "enabled";
   #endregion


   /// <summary>Flag for whether properties are enabled</summary>
   public bool Enabled
   {
     get => _enabled;

     set
     {
       _enabled = value;
       RaisePropertyChanged(_xml_element_Enabled);
     }
   }
   /// <summary>
   /// Defaults to false, the same default passed to the JSON writer.
   /// </summary>
   private bool _enabled;

   #region XML read

   protected override bool ReadXmlElement(XmlReader reader)
   {
     if (base.ReadXmlElement(reader))
     {
       return true;
     }

     if (reader.Name == _xml_element_Enabled)
     {
       // Assigned directly, so loading does not raise the notification that the setter would.
       _enabled = reader.ReadBasicElement<bool>();
       return true;
     }

     return false;
   }

   #endregion

   #region XML write

   protected override void WriteXmlElements(System.Xml.XmlWriter writer)
   {
     base.WriteXmlElements(writer);
     writer.WriteElement(_xml_element_Enabled, _enabled, false);
   }

   #endregion

   #region JSON Write

   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
   {
     base.Serialize(jObject, settings);

     jObject.AddValueProperty(_json_property_enabled, _enabled, false, settings);
   }

   #endregion

   #region JSON Read

   internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
   {
     base.Deserialize(jObject, settings);

     jObject.TrySetSimpleMember(_json_property_enabled, ref _enabled);
   }

   #endregion

   #region Deserialization methods

   /// <summary>
   /// Hides the base FromJson with static new so the result is typed as this class.
   /// </summary>
   public static new CIMMultiSeriesChartProperties FromJson(string json, JsonDeserializationSettings settings = null)
   {
     return JsonUtils.FromJson<CIMMultiSeriesChartProperties>(json, settings);
   }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

   #region Clone
   public CIMMultiSeriesChartProperties Clone()
   {
     return ProJsonUtils.Clone<CIMMultiSeriesChartProperties>(this);
   }

    #endregion


    #region Binary Read

    internal override void Deserialize(System.IO.BinaryReader reader)
   {
     base.Deserialize(reader);

     // Read at the position where Serialize writes it, just after the base data, using the variant
     // bool encoding.
     _enabled = BinaryUtil.ReadVariantBool(reader);
   }
    #endregion

    /// <summary>
    /// Class id for this type, written only when Serialize is called with writeCLSID true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(3527361901, 17627, 17992, 175, 71, 106, 161, 136, 217, 42, 134);

   #region Binary write


   internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
   {
     // When a subclass such as CIMGridChartProperties calls this method with false, only the
     // subclass's id is in the stream and none is added here.
     if (writeCLSID)
     {
       BinaryUtil.WriteGuid(CLSID, writer);
     }

     base.Serialize(writer, false);

     BinaryUtil.WriteVariantBool(_enabled, writer);
   }
    #endregion



  }

}
