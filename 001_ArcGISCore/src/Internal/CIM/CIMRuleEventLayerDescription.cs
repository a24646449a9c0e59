/*
 * Adds from-measure and to-measure field names to the LRS layer description it extends, and
 * carries them through XML and JSON. Reading, writing and JSON serialization each defer to the
 * base chain first. That chain handles the inherited members (route ID field, fields to compare,
 * layer URI, definition expression and enabled flag) before these two. Each setter stores its
 * value and raises a change notification named by the matching XML element constant.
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
  /// CIM CIMRuleEventLayerDescription
  /// </summary>	
  public class CIMRuleEventLayerDescription : CIMRuleLRSLayerDescription
	{
    #region Xml Attributes

    private string _fromMeasureFieldName;
    public string FromMeasureFieldName
    {
      get { return _fromMeasureFieldName; }
      set
      {
        _fromMeasureFieldName = value;
        RaisePropertyChanged(_xml_element_FromMeasureFieldName);
      }
    }

    private string _toMeasureFieldName;
    public string ToMeasureFieldName
    {
      get { return _toMeasureFieldName; }
      set
      {
        _toMeasureFieldName = value;
        RaisePropertyChanged(_xml_element_ToMeasureFieldName);
      }
    }

    #endregion

    #region Xml Serialization

    #region Constants

    private const string _xml_element_FromMeasureFieldName = "FromMeasureFieldName";
    private const string _xml_element_ToMeasureFieldName = "ToMeasureFieldName";
    #endregion

    /// <summary>
    /// An element such as RouteIDFieldName is consumed by the base class, which returns true, so
    /// the checks below are skipped. Only the two measure-field names are tested here, and any
    /// other name returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      
      if (reader.Name == _xml_element_FromMeasureFieldName)
      {
        // The field is assigned directly, so no change notification is raised while reading.
        _fromMeasureFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ToMeasureFieldName)
      {
        _toMeasureFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }


    /// <summary>
    /// Output order is the base elements, then FromMeasureFieldName, then ToMeasureFieldName.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      writer.WriteElement(_xml_element_FromMeasureFieldName, _fromMeasureFieldName, false);
      writer.WriteElement(_xml_element_ToMeasureFieldName, _toMeasureFieldName, false);
    }

    public static CIMRuleEventLayerDescription FromXml(string xml)
    {    
      return XmlReaderExtensions.FromXml<CIMRuleEventLayerDescription>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMRuleEventLayerDescription>(this);
    }
    #endregion

    #region JSON Serialization

    #region Constants

    private const string _json_property_fromMeasureFieldName = "fromMeasureFieldName"; 
    private const string _json_property_toMeasureFieldName = "toMeasureFieldName"; 
    #endregion

    /// <summary>
    /// Both strings pass true as the third argument, the same form used for every string member
    /// across these classes.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      jObject.AddValueProperty(_json_property_fromMeasureFieldName, _fromMeasureFieldName, true);
      jObject.AddValueProperty(_json_property_toMeasureFieldName, _toMeasureFieldName, true);
    }

    /// <summary>
    /// After the base members are read, the helper receives each field by ref and may overwrite it.
    /// The setters are bypassed.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_fromMeasureFieldName, ref _fromMeasureFieldName);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_toMeasureFieldName, ref _toMeasureFieldName);
    }
    
    public static CIMRuleEventLayerDescription FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRuleEventLayerDescription>(json, settings);
    }  
    
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

  }
}
