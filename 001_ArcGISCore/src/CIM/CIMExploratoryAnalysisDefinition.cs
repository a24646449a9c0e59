/*
 * Abstract base for exploratory analysis definitions that persists a single integer ID after the
 * CIMObject fields in XML, JSON and binary form. ID starts at -1, which is also the JSON default
 * value, and the binary form writes no class identifier of its own.
 */
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM;

public abstract class CIMExploratoryAnalysisDefinition : CIMObject
{
    private const string _xml_element_ID = "ID";

    private const string _json_property_iD = "iD";

    /// <summary>
    /// -1 is what ID holds until set or loaded, and the JSON writer is given the same -1 as its
    /// default.
    /// </summary>
    private int _iD = -1;

    public int ID
    {
        get => _iD;
        set
        {
            _iD = value;
            RaisePropertyChanged(_xml_element_ID);
        }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
        if (base.ReadXmlElement(reader))
        {
            return true;
        }

        if (reader.Name == _xml_element_ID)
        {
            _iD = reader.ReadBasicElement<int>();
            return true;
        }

        return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
        base.WriteXmlElements(writer);
        writer.WriteElement(_xml_element_ID, _iD);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_iD, _iD, -1, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
    }

    internal override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);

        _iD = reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        base.Serialize(writer, false);

        // Written as a raw 4-byte little-endian integer, so -1 becomes FF FF FF FF, and read back
        // by ReadInt32.
        writer.Write(_iD);
    }
}
