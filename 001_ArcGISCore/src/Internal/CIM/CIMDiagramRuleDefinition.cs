using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Collections.Generic;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Represents a diagram rule.
  /// </summary>
  [System.Obsolete("CIMDiagramRuleDefinition is deprecated at 1.4. ")]
  public class CIMDiagramRuleDefinition : CIMObject
  {
    #region ReadXmlElement

    /// <summary>
    /// Diagram rule with a name, a description, an on/off flag and a property set. The element
    /// names are also the names raised on change.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_IsActive = "IsActive";
    private const string _xml_element_Properties = "Properties";

    private string _name;
    private string _description;
    private Dictionary<string, object> _properties;
    /// <summary>
    /// Rules start out active. Because IsActive is set only when its element or key is present, a
    /// document that lacks it loads as active.
    /// </summary>
    private bool _isActive = true;

    /// <summary>Get or set the name of the rule.</summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>Get or set the description of the rule.</summary>
    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }

    /// <summary>Get or set whether the rule is active.</summary>
    public bool IsActive
    {
      get
      {
        return _isActive;
      }
      set
      {
        _isActive = value;
        RaisePropertyChanged(_xml_element_IsActive);
      }
    }

    /// <summary>Get or set the properties of the rule.</summary>
    public IDictionary<string, object> Properties
    {
      get
      {
        return _properties;
      }
      set
      {
        // The setter stores a copy of the dictionary passed in, as in CIMDiagramLayoutDefinition.
        // A null value is kept as null rather than replaced with an empty dictionary.
        _properties = value == null ? null : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_Properties);
      }
    }

    /// <summary>Inheriting classes should override ReadXmlElements and return true if the Xml element name is handled
    /// and false if it isn't</summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      // ReadBasicElement<bool> parses the element text as a bool. Any other read of this flag must
      // give the same result for the default of true to hold.
      if (reader.Name == _xml_element_IsActive)
      {
        _isActive = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Properties)
      {
        _properties = reader.ReadCIMPropertySetElement();
        return true;
      }

      return false;
    }

    #endregion

    #region WriteXmlElements

    /// <summary>Inheriting classes should override WriteXmlElements and call reader.WriteElement
    /// for the non default elements in the inheriting class</summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_Description, _description);
      // IsActive is always written, even when it is true. So the default applies only to documents
      // that leave it out, not to ones this class wrote.
      writer.WriteElement(_xml_element_IsActive, _isActive);
      writer.WritePropertySet(_xml_element_Properties, _properties, false);
    }

    #endregion

    /// <summary>
    /// a convenience method to create a CIMDiagramRuleDefinition object from an XmlReader object.
    /// </summary>
    public static CIMDiagramRuleDefinition FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMDiagramRuleDefinition>(xml);
    }

    /// <summary>
    /// convert a CIMDiagramRuleDefinition object to an a valid XML string.
    /// </summary>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMDiagramRuleDefinition>(this);
    }
    #region JSON

    private const string _json_property_name = "name";
    private const string _json_property_description = "description";
    private const string _json_property_isActive = "isActive";
    private const string _json_property_properties = "properties";


    /// <summary>Serialize this to a JSON object.</summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddValueProperty(_json_property_isActive, _isActive, true);
      jObject.AddDictionaryProperty(_json_property_properties, _properties, settings);
    }

    /// <summary>Set this instance's properties to the properties in JSON object.</summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_description, ref _description);
      // The flag is passed by ref, so the default of true survives when the key is absent from the
      // JSON.
      jObject.TrySetSimpleMember(_json_property_isActive, ref _isActive);
      jObject.TrySetDictionaryMember(_json_property_properties, ref _properties, settings);
    }

    /// <summary>
    /// a convenience method to create a CIMDiagramRuleDefinition object from an a valid JSON string.
    /// </summary>
    public static CIMDiagramRuleDefinition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMDiagramRuleDefinition>(json, settings);
    }

    /// <summary>
    /// convert a CIMDiagramRuleDefinition object to an a valid JSON string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion
  }
}
