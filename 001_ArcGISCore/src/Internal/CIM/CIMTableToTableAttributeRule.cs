/*
 * Holds the settings of a table-to-table attribute rule on top of the dependent validation rule it
 * extends: an attribute-check flag, a field comparison expression and a negation flag. XML
 * reading, XML writing, JSON writing and JSON reading each run the base version first. Each then
 * handles these three members in the same order. Setters store the value and raise a change
 * notification named by the XML element constant, while reading assigns the fields directly.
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
  /// CIM CIMTableToTableAttributeRule
  /// </summary>	
  public class CIMTableToTableAttributeRule : CIMReviewerDependentValidationRule
	{
    #region Xml Attributes

    /// <summary>
    /// Starts as true, and the JSON writer is given true as its default to match. NotQuery, by
    /// contrast, starts as false and has false as its default.
    /// </summary>
    private bool _checkAttributes = true;
    public bool CheckAttributes
    {
      get { return _checkAttributes; }
      set
      {
        _checkAttributes = value;
        RaisePropertyChanged(_xml_element_CheckAttributes);
      }
    }

    /// <summary>
    /// A nested CIM object that is null until set or read. It therefore goes through the
    /// single-object helpers ReadCIMElement, AddCIMObjectProperty and TrySetCIMObjectMember rather
    /// than the value helpers.
    /// </summary>
    private CIMFieldComparisonExpression _attributeComparisons;
    public CIMFieldComparisonExpression AttributeComparisons
    {
      get { return _attributeComparisons; }
      set
      {
        _attributeComparisons = value;
        RaisePropertyChanged(_xml_element_AttributeComparisons);
      }
    }

    private bool _notQuery;
    public bool NotQuery
    {
      get { return _notQuery; }
      set
      {
        _notQuery = value;
        RaisePropertyChanged(_xml_element_NotQuery);
      }
    }

    #endregion

    #region Xml Serialization

    #region Constants

    private const string _xml_element_CheckAttributes = "CheckAttributes";
    private const string _xml_element_AttributeComparisons = "AttributeComparisons";
    private const string _xml_element_NotQuery = "NotQuery";
    #endregion

    /// <summary>
    /// Base rule elements are tried first. For example, an element named NotQuery fails the first
    /// two checks and is then read as a bool by the third.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      
      if (reader.Name == _xml_element_CheckAttributes)
      {
        _checkAttributes = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_AttributeComparisons)
      {
        // Reads the nested comparison expression as a complete CIM object and replaces the
        // previous reference.
        _attributeComparisons = reader.ReadCIMElement<CIMFieldComparisonExpression>();
        return true;
      }

      if (reader.Name == _xml_element_NotQuery)
      {
        _notQuery = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }


    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      writer.WriteElement(_xml_element_CheckAttributes, _checkAttributes, false);
      // Uses the same WriteElement call as the flags even though this value is a CIM object. The
      // order here (flag, expression, flag) mirrors the reader.
      writer.WriteElement(_xml_element_AttributeComparisons, _attributeComparisons, false);
      writer.WriteElement(_xml_element_NotQuery, _notQuery, false);
    }

    public static CIMTableToTableAttributeRule FromXml(string xml)
    {    
      return XmlReaderExtensions.FromXml<CIMTableToTableAttributeRule>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMTableToTableAttributeRule>(this);
    }
    #endregion

    #region JSON Serialization

    #region Constants

    private const string _json_property_checkAttributes = "checkAttributes"; 
    private const string _json_property_attributeComparisons = "attributeComparisons"; 
    private const string _json_property_notQuery = "notQuery"; 
    #endregion

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      jObject.AddValueProperty(_json_property_checkAttributes, _checkAttributes, new bool?(true));
      // The nested expression goes through the CIM object helper and receives the same settings
      // that were passed in.
      jObject.AddCIMObjectProperty(_json_property_attributeComparisons, _attributeComparisons, settings);
      jObject.AddValueProperty(_json_property_notQuery, _notQuery, new bool?(false));
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_checkAttributes, ref _checkAttributes);
      // The deserialization settings are passed on to the nested object reader, while the two
      // flags take none.
      JsonUtils.TrySetCIMObjectMember<CIMFieldComparisonExpression>(jObject, _json_property_attributeComparisons, ref _attributeComparisons, settings);
      JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_notQuery, ref _notQuery);
    }
    
    public static CIMTableToTableAttributeRule FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTableToTableAttributeRule>(json, settings);
    }  
    
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

  }
}
