/*
 * Models a named group of editing templates that can hold further groups. Contents is typed as the
 * abstract item base from which both this class and CIMEditingTemplateReference derive, which
 * gives a tree of groups and references. Besides the inherited Name, it carries the child array
 * and an Expanded flag. The XML, JSON and binary forms each run the item base first, then the
 * contents, then the flag.
 */
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM;

public class CIMEditingTemplateCollection : CIMEditingTemplateCollectionItem
{
    /// <summary>
    /// Written before the binary data only when writeCLSID is true; the abstract item base writes
    /// no identifier of its own.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(845312608, 43302, 18121, 166, 62, 35, 148, 229, 22, 152, 152);

    private const string _xml_element_Contents = "Contents";
    private const string _xml_element_Expanded = "Expanded";

    private const string _json_property_contents = "contents";
    private const string _json_property_expanded = "expanded";

    /// <summary>
    /// Children may themselves be collections, so the tree can nest to any depth.
    /// </summary>
    private CIMEditingTemplateCollectionItem[] _contents;
    private bool _expanded;

    public CIMEditingTemplateCollectionItem[] Contents
    {
        get => _contents;
        set
        {
            _contents = value;
            RaisePropertyChanged(_xml_element_Contents);
        }
    }

    public bool Expanded
    {
        get => _expanded;
        set
        {
            _expanded = value;
            RaisePropertyChanged(_xml_element_Expanded);
        }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
        if (base.ReadXmlElement(reader))
        {
            return true;
        }

        if (reader.Name == _xml_element_Contents)
        {
            // The array read here is assigned over the field, so any children set before loading
            // are replaced, not merged.
            _contents = reader.ReadCIMArrayElement<CIMEditingTemplateCollectionItem>();
            return true;
        }

        if (reader.Name == _xml_element_Expanded)
        {
            _expanded = reader.ReadBasicElement<bool>();
            return true;
        }

        return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
        base.WriteXmlElements(writer);
        writer.WriteArrayElement(_xml_element_Contents, _contents);
        writer.WriteElement(_xml_element_Expanded, _expanded);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

        jObject.AddCIMObjectArrayProperty(_json_property_contents, _contents, settings);
        // false is passed as the default for Expanded, matching the initial value of a bool field.
        jObject.AddValueProperty(_json_property_expanded, _expanded, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

        jObject.TrySetCIMObjectArrayMember(_json_property_contents, ref _contents, settings);
        jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
    }

    public static CIMEditingTemplateCollection FromJson(string json, JsonDeserializationSettings settings = null)
    {
        return JsonUtils.FromJson<CIMEditingTemplateCollection>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
        return JsonUtils.ToJson(this, settings);
    }

    public CIMEditingTemplateCollection Clone()
    {
        return ProJsonUtils.Clone<CIMEditingTemplateCollection>(this);
    }

    internal override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);

        BinaryUtil.ReadCIMObjectArray(ref _contents, reader);
        // Reading and writing Expanded both go through the variant bool helpers, which must stay
        // paired for the stream to line up.
        _expanded = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }

        base.Serialize(writer, false);

        // Children are written after the base's Name and before Expanded; Deserialize reads them
        // in the same order.
        BinaryUtil.WriteCIMObjectArray(_contents, writer);
        BinaryUtil.WriteVariantBool(_expanded, writer);
    }
}
