/*
 * Describes a layer for a rule by URI, definition expression and an enabled flag, and carries
 * these through XML and JSON on top of the base CIM object. It is the root of the layer
 * description chain. The LRS, event and route descriptions inherit these members and reach them
 * through base calls. Each setter assigns its field and raises a change notification keyed by the
 * XML element name.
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
  /// CIM CIMRuleLayerDescription
  /// </summary>	
  public class CIMRuleLayerDescription : CIMObject
	{
    #region Xml Attributes

    private string _layerURI;
    public string LayerURI
    {
      get { return _layerURI; }
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    private string _definitionExpression;
    public string DefinitionExpression
    {
      get { return _definitionExpression; }
      set
      {
        _definitionExpression = value;
        RaisePropertyChanged(_xml_element_DefinitionExpression);
      }
    }

    /// <summary>
    /// Starts as true rather than bool's default of false. The JSON writer is given true as its
    /// default to match.
    /// </summary>
    private bool _enabled = true;
    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        _enabled = value;
        RaisePropertyChanged(_xml_element_Enabled);
      }
    }

    #endregion

    #region Xml Serialization

    #region Constants

    private const string _xml_element_LayerURI = "LayerURI";
    private const string _xml_element_DefinitionExpression = "DefinitionExpression";
    private const string _xml_element_Enabled = "Enabled";
    #endregion

    /// <summary>
    /// Checks the three names in turn after the base. A matched element sets its field directly,
    /// skipping the setter, and returns true.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      
      if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DefinitionExpression)
      {
        _definitionExpression = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Enabled)
      {
        // Reads the element text as a bool, replacing the initial value of true.
        _enabled = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }


    /// <summary>
    /// These three elements come before any written by subclasses, because each subclass writes its
    /// base first.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      writer.WriteElement(_xml_element_LayerURI, _layerURI, false);
      writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression, false);
      writer.WriteElement(_xml_element_Enabled, _enabled, false);
    }

    public static CIMRuleLayerDescription FromXml(string xml)
    {    
      return XmlReaderExtensions.FromXml<CIMRuleLayerDescription>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMRuleLayerDescription>(this);
    }
    #endregion

    #region JSON Serialization

    #region Constants

    private const string _json_property_layerURI = "layerURI"; 
    private const string _json_property_definitionExpression = "definitionExpression"; 
    private const string _json_property_enabled = "enabled"; 
    #endregion

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      jObject.AddValueProperty(_json_property_layerURI, _layerURI, true);
      jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression, true);
      jObject.AddValueProperty(_json_property_enabled, _enabled, new bool?(true));
    }

    /// <summary>
    /// Runs the base first, then reads each property into its field by ref, bypassing the setters.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_layerURI, ref _layerURI);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_definitionExpression, ref _definitionExpression);
      JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_enabled, ref _enabled);
    }
    
    public static CIMRuleLayerDescription FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRuleLayerDescription>(json, settings);
    }  
    
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

  }
}
