/*
 * Points to one editing template by its layer URI and template name, as a leaf inside a template
 * collection. It stores only these two strings beside the inherited Name, and nothing here
 * resolves them to an actual template. All three formats run the item base first, then LayerURI,
 * then TemplateName.
 */
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM;

public class CIMEditingTemplateReference : CIMEditingTemplateCollectionItem
{
    internal static System.Guid CLSID { get; } = new System.Guid(588695142, 59042, 18861, 187, 129, 66, 29, 218, 212, 88, 193);

    private const string _xml_element_LayerURI = "LayerURI";
    private const string _xml_element_TemplateName = "TemplateName";
    private const string _json_property_layerURI = "layerURI";
    private const string _json_property_templateName = "templateName";

    /// <summary>
    /// Both strings start out null and stay so until set or loaded; no format here checks that they
    /// name an existing layer or template.
    /// </summary>
    private string _layerURI;
    private string _templateName;

    public string LayerURI
    {
        get => _layerURI;
        set
        {
            _layerURI = value;
            RaisePropertyChanged(_xml_element_LayerURI);
        }
    }

    public string TemplateName
    {
        get => _templateName;
        set
        {
            _templateName = value;
            RaisePropertyChanged(_xml_element_TemplateName);
        }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
        if (base.ReadXmlElement(reader))
        {
            return true;
        }

        if (reader.Name == _xml_element_LayerURI)
        {
            // Assigned directly, so loading raises no property-changed notifications.
            _layerURI = reader.ReadBasicElement<string>();
            return true;
        }

        if (reader.Name == _xml_element_TemplateName)
        {
            _templateName = reader.ReadBasicElement<string>();
            return true;
        }

        return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
        base.WriteXmlElements(writer);
        writer.WriteElement(_xml_element_LayerURI, _layerURI);
        writer.WriteElement(_xml_element_TemplateName, _templateName);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

        // Neither string passes a default or the settings, unlike value-typed members such as the
        // constant value in CIMEditingElevation, which pass both.
        jObject.AddValueProperty(_json_property_layerURI, _layerURI);
        jObject.AddValueProperty(_json_property_templateName, _templateName);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

        // Fields are set by ref, bypassing the setters.
        jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
        jObject.TrySetSimpleMember(_json_property_templateName, ref _templateName);
    }

    public static CIMEditingTemplateReference FromJson(string json, JsonDeserializationSettings settings = null)
    {
        return JsonUtils.FromJson<CIMEditingTemplateReference>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
        return JsonUtils.ToJson(this, settings);
    }

    public CIMEditingTemplateReference Clone()
    {
        return ProJsonUtils.Clone<CIMEditingTemplateReference>(this);
    }

    internal override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);

        // The layer URI is read before the template name, the order Serialize writes them; both
        // use character-count strings.
        _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        _templateName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }

        // Passing false keeps the item base and CIMObject from adding another identifier after
        // this CLSID.
        base.Serialize(writer, false);

        BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.WriteString(_templateName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
}
