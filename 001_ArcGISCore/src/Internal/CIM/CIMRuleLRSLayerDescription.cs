/*
 * Extends the rule layer description with a route ID field name and a list of field names to
 * compare, and moves both through XML and JSON. It sits between the rule layer description and the
 * event and route layer descriptions. Their overrides call into these methods before handling
 * their own members. Every override here defers to the base first, then handles its own two
 * members in a fixed order.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// CIM CIMRuleLRSLayerDescription
  /// </summary>	
  public class CIMRuleLRSLayerDescription : CIMRuleLayerDescription
	{
    #region Xml Attributes

    private string _routeIDFieldName;
    public string RouteIDFieldName
    {
      get { return _routeIDFieldName; }
      set
      {
        _routeIDFieldName = value;
        RaisePropertyChanged(_xml_element_RouteIDFieldName);
      }
    }

    /// <summary>
    /// An array of plain strings rather than CIM objects, so both formats use the simple-array read
    /// and write helpers for it.
    /// </summary>
    private string[] _fieldsToCompare;
    public string[] FieldsToCompare
    {
      get { return _fieldsToCompare; }
      set
      {
        _fieldsToCompare = value;
        RaisePropertyChanged(_xml_element_FieldsToCompare);
      }
    }

    #endregion

    #region Xml Serialization

    #region Constants

    private const string _xml_element_RouteIDFieldName = "RouteIDFieldName";
    private const string _xml_element_FieldsToCompare = "FieldsToCompare";
    #endregion

    /// <summary>
    /// Runs only after base handling fails. It returns true for the two names below and false
    /// otherwise, which lets a derived class test its own names next.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      
      if (reader.Name == _xml_element_RouteIDFieldName)
      {
        _routeIDFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_FieldsToCompare)
      {
        // Reads the whole array element in one call and replaces the previous array reference.
        _fieldsToCompare = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      return false;
    }


    /// <summary>
    /// Subclasses write their elements after these two, so the XML order runs from the most basic
    /// class outward.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      writer.WriteElement(_xml_element_RouteIDFieldName, _routeIDFieldName, false);
      writer.WriteArrayElement(_xml_element_FieldsToCompare, _fieldsToCompare, false);
    }

    public static CIMRuleLRSLayerDescription FromXml(string xml)
    {    
      return XmlReaderExtensions.FromXml<CIMRuleLRSLayerDescription>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMRuleLRSLayerDescription>(this);
    }
    #endregion

    #region JSON Serialization

    #region Constants

    private const string _json_property_routeIDFieldName = "routeIDFieldName"; 
    private const string _json_property_fieldsToCompare = "fieldsToCompare"; 
    #endregion

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      jObject.AddValueProperty(_json_property_routeIDFieldName, _routeIDFieldName, true);
      jObject.AddSimpleArrayProperty(_json_property_fieldsToCompare, _fieldsToCompare);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_routeIDFieldName, ref _routeIDFieldName);
      // Fills the string array by ref through the simple-array helper, matching the serializer
      // above.
      JsonUtils.TrySetSimpleArrayMember<string>(jObject, _json_property_fieldsToCompare, ref _fieldsToCompare);
    }
    
    public static CIMRuleLRSLayerDescription FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRuleLRSLayerDescription>(json, settings);
    }  
    
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

  }
}
