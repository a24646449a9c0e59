/*
 * Holds a sub-layer that groups other sub-layers under one definition expression string, and
 * converts both to and from XML and JSON. SubLayers is typed as CIMSubLayerBase, which this class
 * itself derives from, so entries may be further composite sub-layers or plain dynamic service
 * sub-layers, forming a tree. The XML pair (ReadXmlElement, WriteXmlElements) and the JSON pair
 * (Serialize, Deserialize) each deal with base members first and then the two fields. The static
 * FromXml and FromJson and the ToXml and ToJson overrides pass this type or instance to the shared
 * helpers.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public class CIMDynamicServiceCompositeSubLayer : CIMSubLayerBase
  {
    /// <summary>
    /// The XML element names double as the property names given to RaisePropertyChanged, so
    /// renaming one changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_SubLayers = "SubLayers";
    private const string _xml_element_DefinitionExpression = "DefinitionExpression";

    private const string _json_property_subLayers = "subLayers";
    private const string _json_property_definitionExpression = "definitionExpression";

    private CIMSubLayerBase[] _subLayers;
    private string _definitionExpression;

    /// <summary>
    /// The setter keeps the caller's array reference as given and raises a notification; editing
    /// elements of that array afterwards raises nothing, only replacing the whole array does.
    /// </summary>
    public CIMSubLayerBase[] SubLayers
    {
      get
      {
        return _subLayers;
      }
      set
      {
        _subLayers = value;
        RaisePropertyChanged(_xml_element_SubLayers);
      }
    }

    public string DefinitionExpression
    {
      get
      {
        return _definitionExpression;
      }
      set
      {
        _definitionExpression = value;
        RaisePropertyChanged(_xml_element_DefinitionExpression);
      }
    }

    /// <summary>
    /// The base reader is tried first and wins for any name it knows; only a name it rejects is
    /// matched here, and false goes back to the caller for names neither recognises. Fields are
    /// assigned directly, so loading raises no property-changed events.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_SubLayers)
      {
        _subLayers = reader.ReadCIMArrayElement<CIMSubLayerBase>();
        return true;
      }

      if (reader.Name == _xml_element_DefinitionExpression)
      {
        _definitionExpression = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_SubLayers, _subLayers);
      writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression);
    }

    public static CIMDynamicServiceCompositeSubLayer FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMDynamicServiceCompositeSubLayer>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_subLayers, _subLayers, settings);
      jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Fields are passed by ref, so the helpers write them without change notifications; a field
      // they leave alone keeps its current value.
      jObject.TrySetCIMObjectArrayMember(_json_property_subLayers, ref _subLayers, settings);
      jObject.TrySetSimpleMember(_json_property_definitionExpression, ref _definitionExpression);
    }

    /// <summary>
    /// Deserialize a JSON string to CIM object.
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>
    /// The object built from its JSON represenation.
    /// </returns>
    public static CIMDynamicServiceCompositeSubLayer FromJson(string json,
        JsonDeserializationSettings settings = default)
    {
      return JsonUtils.FromJson<CIMDynamicServiceCompositeSubLayer>(json, settings);
    }

    /// <summary>
    /// Serialize a CIM object to JSON string.
    /// </summary>
    /// <param name="settings">The serialization setting.</param>
    /// <returns>
    /// The JSON representation of the CIM object.
    /// </returns>
    public override string ToJson(JsonSerializationSettings settings = default)
    {
      return JsonUtils.ToJson(this, settings);
    }
  }
}
