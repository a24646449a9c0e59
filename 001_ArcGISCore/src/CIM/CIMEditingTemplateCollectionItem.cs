/*
 * Abstract base shared by template collections and template references, carrying only the Name
 * that both persist. Each format adds Name after the CIMObject base fields, so subclasses find it
 * at the front of their own data.
 */
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM;

public abstract class CIMEditingTemplateCollectionItem : CIMObject
{
    private const string _xml_element_Name = "Name";

    private const string _json_property_name = "name";

    private string _name;

    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            RaisePropertyChanged(_xml_element_Name);
        }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
        if (base.ReadXmlElement(reader))
        {
            return true;
        }

        if (reader.Name == _xml_element_Name)
        {
            _name = reader.ReadBasicElement<string>();
            return true;
        }

        return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
        base.WriteXmlElements(writer);
        writer.WriteElement(_xml_element_Name, _name);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_name, _name);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_name, ref _name);
    }

    internal override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);

        // Name is read as a character-counted string, matching the size type WriteString uses
        // below.
        _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// writeCLSID is ignored and no identifier is written here: subclasses write their own CLSID
    /// before calling this with false, and this passes false to CIMObject in turn.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        base.Serialize(writer, false);

        BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
}
