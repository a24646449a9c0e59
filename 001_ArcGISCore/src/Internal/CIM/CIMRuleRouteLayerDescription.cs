/*
 * Adds no members of its own. Its XML and JSON member overrides just call the base LRS layer
 * description, so it reads and writes the same members as that class. The static FromXml and
 * FromJson methods exist so the helpers construct this type rather than the base.
 */
using Newtonsoft.Json;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// CIM CIMRuleRouteLayerDescription
  /// </summary>	
  public class CIMRuleRouteLayerDescription : CIMRuleLRSLayerDescription
	{
    #region Xml Serialization

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      
      // Reached only when no base class claimed the element, and returning false marks the element
      // as unknown.
      return false;
    }


    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    public static CIMRuleRouteLayerDescription FromXml(string xml)
    {    
      return XmlReaderExtensions.FromXml<CIMRuleRouteLayerDescription>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMRuleRouteLayerDescription>(this);
    }
    #endregion

    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
    
    public static CIMRuleRouteLayerDescription FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRuleRouteLayerDescription>(json, settings);
    }  
    
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

  }
}
