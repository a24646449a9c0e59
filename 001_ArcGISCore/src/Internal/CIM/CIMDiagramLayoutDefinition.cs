using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Collections.Generic;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Layout definition made of a name, a description and a free-form property set. The obsolete
  /// attribute makes every use compile with a warning.
  /// </summary>
  [System.Obsolete("CIMDiagramLayoutDefinition is deprecated at 2.0. ")]
  public class CIMDiagramLayoutDefinition : CIMObject
  {
    #region ReadXmlElement

    private const string _xml_element_Name = "Name";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Properties = "Properties";

    private string _name;
    private string _description;
    private Dictionary<string, object> _properties;

    /// <summary>Name of the layout.</summary>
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

    /// <summary>Description of the layout.</summary>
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

    /// <summary>Structure of type CIMPropertySet that defines the diagram layout.</summary>
    public IDictionary<string, object> Properties
    {
      get
      {
        return _properties;
      }
      set
      {
        // The setter stores a copy of the dictionary passed in, so later changes to the caller's
        // dictionary do not reach this object. Setting null stores null, and Properties then
        // returns null.
        _properties = value == null ? null : new Dictionary<string, object>(value);
        RaisePropertyChanged(_xml_element_Properties);
      }
    }

    /// <summary>Inheriting classes should override ReadXmlElements and return true if the Xml element name is handled
    /// and false if it isn't</summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Properties is read as a whole CIM property set. A document without that element leaves
      // _properties null.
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
      // The property set is written through WritePropertySet with false as its last argument,
      // unlike the scalar elements above.
      writer.WritePropertySet(_xml_element_Properties, _properties, false);
    }

    #endregion

    /// <summary>
    /// a convenience method to create a CIMDiagramLayoutDefinition object from an XmlReader object.
    /// </summary>
    public static CIMDiagramLayoutDefinition FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMDiagramLayoutDefinition>(xml);
    }

    /// <summary>
    /// convert a CIMDiagramLayoutDefinition object to an a valid XML string.
    /// </summary>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMDiagramLayoutDefinition>(this);
    }
    #region JSON

    private const string _json_property_name = "name";
    private const string _json_property_description = "description";
    private const string _json_property_properties = "properties";


    /// <summary>Serialize this to a JSON object.</summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddDictionaryProperty(_json_property_properties, _properties, settings);
    }

    /// <summary>Set this instance's properties to the properties in JSON object.</summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_description, ref _description);
      // TrySetDictionaryMember replaces the dictionary by ref, and only when the key is present.
      // Without the key the existing dictionary is kept.
      jObject.TrySetDictionaryMember(_json_property_properties, ref _properties, settings);
    }

    /// <summary>
    /// a convenience method to create a CIMDiagramLayoutDefinition object from an a valid JSON string.
    /// </summary>
    public static CIMDiagramLayoutDefinition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMDiagramLayoutDefinition>(json, settings);
    }

    /// <summary>
    /// convert a CIMDiagramLayoutDefinition object to an a valid JSON string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion
  }
}
