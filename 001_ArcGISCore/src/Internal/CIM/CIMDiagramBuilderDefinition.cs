/*
 * Holds the settings for building a diagram (arrays of rule and layout definitions, a vertex flag,
 * a container margin and a network string) and moves them to and from XML and JSON. Each property
 * setter stores the value and then raises a change notification keyed by the XML element name. XML
 * reading, XML writing, JSON writing and JSON reading each call the base class first, so inherited
 * content is handled before these members. The five members are then handled in one fixed order.
 * The static FromXml and FromJson methods and the ToXml and ToJson overrides pass this type to
 * shared helper classes.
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
  /// Defines rules for building a diagram
  /// </summary>	
  [System.Obsolete("CIMDiagramBuilderDefinition is deprecated at 1.4. ", false)]  
  public class CIMDiagramBuilderDefinition : CIMObject
	{
    #region Xml Attributes

    /// <summary>
    /// Null until it is set or read. Both XML and JSON treat it as an array of CIM objects, using
    /// the array helpers rather than element-by-element calls.
    /// </summary>
    private CIMDiagramRuleDefinition[] _rules;
    /// <summary>
    /// Gets or sets the rules
    /// </summary>
    public CIMDiagramRuleDefinition[] Rules
    {
      get { return _rules; }
      set
      {
        // There is no equality check, so assigning the same value still raises a notification.
        _rules = value;
        // The notification name is the XML element constant. It holds the same text as the
        // property name here, so renaming the constant also changes the name the notification
        // carries.
        RaisePropertyChanged(_xml_element_Rules);
      }
    }

    private CIMDiagramLayoutDefinition[] _layouts;
    /// <summary>
    /// Gets or sets the layouts
    /// </summary>
    public CIMDiagramLayoutDefinition[] Layouts
    {
      get { return _layouts; }
      set
      {
        _layouts = value;
        RaisePropertyChanged(_xml_element_Layouts);
      }
    }

    private bool _keepEdgeVertices;
    /// <summary>
    /// Gets or sets the KeepEdgeVertices
    /// </summary>
    public bool KeepEdgeVertices
    {
      get { return _keepEdgeVertices; }
      set
      {
        _keepEdgeVertices = value;
        RaisePropertyChanged(_xml_element_KeepEdgeVertices);
      }
    }

    /// <summary>
    /// Starts at 0, which matches the 0d default passed to the JSON writer below.
    /// </summary>
    private double _containerMargin;
    /// <summary>
    /// Gets or sets the ContainerMargin
    /// </summary>
    public double ContainerMargin
    {
      get { return _containerMargin; }
      set
      {
        _containerMargin = value;
        RaisePropertyChanged(_xml_element_ContainerMargin);
      }
    }

    private string _network;
    /// <summary>
    /// Gets or sets the network
    /// </summary>
    public string Network
    {
      get { return _network; }
      set
      {
        _network = value;
        RaisePropertyChanged(_xml_element_Network);
      }
    }

    #endregion

    #region Xml Serialization

    #region Constants

    private const string _xml_element_Rules = "Rules";
    private const string _xml_element_Layouts = "Layouts";
    private const string _xml_element_KeepEdgeVertices = "KeepEdgeVertices";
    private const string _xml_element_ContainerMargin = "ContainerMargin";
    private const string _xml_element_Network = "Network";
    #endregion

    /// <summary>
    /// Returns true when the current element belonged to this type or a base class, and false so
    /// the caller can treat the element as unknown. Base classes get the first look, so an element
    /// name they claim is never tested here.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      
      // Names are compared with case-sensitive string equality, so an element spelled "rules"
      // falls through every check and returns false.
      if (reader.Name == _xml_element_Rules)
      {
        // Assigns the field directly instead of using the setter, so reading XML raises no
        // property-changed notifications.
        _rules = reader.ReadCIMArrayElement<CIMDiagramRuleDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_Layouts)
      {
        _layouts = reader.ReadCIMArrayElement<CIMDiagramLayoutDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_KeepEdgeVertices)
      {
        _keepEdgeVertices = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ContainerMargin)
      {
        _containerMargin = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Network)
      {
        _network = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }


    /// <summary>
    /// Writes the base elements first, then these five in declaration order. ReadXmlElement must
    /// recognise every name written here, or that element will not read back.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      writer.WriteArrayElement(_xml_element_Rules, _rules, false);
      writer.WriteArrayElement(_xml_element_Layouts, _layouts, false);
      writer.WriteElement(_xml_element_KeepEdgeVertices, _keepEdgeVertices, false);
      writer.WriteElement(_xml_element_ContainerMargin, _containerMargin, false);
      writer.WriteElement(_xml_element_Network, _network, false);
    }

    public static CIMDiagramBuilderDefinition FromXml(string xml)
    {    
      return XmlReaderExtensions.FromXml<CIMDiagramBuilderDefinition>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMDiagramBuilderDefinition>(this);
    }
    #endregion

    #region JSON Serialization

    #region Constants

    private const string _json_property_rules = "rules"; 
    private const string _json_property_layouts = "layouts"; 
    private const string _json_property_keepEdgeVertices = "keepEdgeVertices"; 
    private const string _json_property_containerMargin = "containerMargin"; 
    private const string _json_property_network = "network"; 
    #endregion

    /// <summary>
    /// The JSON names are camel-case forms of the XML names. Each value-type property is passed a
    /// default equal to the field's initial value: false for the flag and 0 for the margin.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      jObject.AddCIMObjectArrayProperty(_json_property_rules, _rules, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_layouts, _layouts, settings);
      jObject.AddValueProperty(_json_property_keepEdgeVertices, _keepEdgeVertices, new bool?(false));
      jObject.AddValueProperty(_json_property_containerMargin, _containerMargin, new double?(0d));
      jObject.AddValueProperty(_json_property_network, _network, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Fields are passed by ref so the helper can overwrite them in place. Like the XML path,
      // this bypasses the setters and raises no notifications.
      JsonUtils.TrySetCIMObjectArrayMember<CIMDiagramRuleDefinition>(jObject, _json_property_rules, ref _rules, settings);
      JsonUtils.TrySetCIMObjectArrayMember<CIMDiagramLayoutDefinition>(jObject, _json_property_layouts, ref _layouts, settings);
      JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_keepEdgeVertices, ref _keepEdgeVertices);
      JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_containerMargin, ref _containerMargin);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_network, ref _network);
    }
    
    public static CIMDiagramBuilderDefinition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMDiagramBuilderDefinition>(json, settings);
    }  
    
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

  }
}
