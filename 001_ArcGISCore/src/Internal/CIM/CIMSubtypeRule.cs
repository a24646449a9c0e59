/*
 * Adds a single null-check flag to the independent validation rule it extends, and carries the
 * flag through XML and JSON. Each override lets the base class handle its members first, then
 * handles CheckNulls. The setter raises a change notification keyed by the XML element name.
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
  /// CIM CIMSubtypeRule
  /// </summary>	
  public class CIMSubtypeRule : CIMReviewerIndependentValidationRule
	{
    #region Xml Attributes

    /// <summary>
    /// Starts as false, and the JSON writer is given false as its default to match.
    /// </summary>
    private bool _checkNulls;
    public bool CheckNulls
    {
      get { return _checkNulls; }
      set
      {
        _checkNulls = value;
        RaisePropertyChanged(_xml_element_CheckNulls);
      }
    }

    #endregion

    #region Xml Serialization

    #region Constants

    private const string _xml_element_CheckNulls = "CheckNulls";
    #endregion

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      
      // The name match is case-sensitive. Any other name returns false to the caller.
      if (reader.Name == _xml_element_CheckNulls)
      {
        _checkNulls = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }


    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      // Written after all base-class elements.
      writer.WriteElement(_xml_element_CheckNulls, _checkNulls, false);
    }

    public static CIMSubtypeRule FromXml(string xml)
    {    
      return XmlReaderExtensions.FromXml<CIMSubtypeRule>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMSubtypeRule>(this);
    }
    #endregion

    #region JSON Serialization

    #region Constants

    private const string _json_property_checkNulls = "checkNulls"; 
    #endregion

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      jObject.AddValueProperty(_json_property_checkNulls, _checkNulls, new bool?(false));
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Sets the field by ref after the base members are read, without raising a notification.
      JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_checkNulls, ref _checkNulls);
    }
    
    public static CIMSubtypeRule FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSubtypeRule>(json, settings);
    }  
    
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

  }
}
