/*
 * Describes how a layer supplies facilities: a layer URI, a sublayer ID and three field-name
 * strings for site ID, facility ID and name. The five values sit in plain fields behind notifying
 * properties. They are persisted in XML, JSON and binary form, each after the CIMObject base data
 * and in the same order: URI, sublayer ID, site, facility, name. Only SubLayerID has a non-default
 * start, -1, which the JSON writer also receives as its default; the string fields start null.
 */
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM;

public class CIMFacilityLayerProperties : CIMObject
{
    /// <summary>
    /// Class identifier placed ahead of the binary data when writeCLSID is true; Deserialize does
    /// not read it.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(702595341, 34998, 19224, 137, 168, 18, 50, 160, 241, 254, 199);

    private const string _xml_element_LayerURI = "LayerURI";
    private const string _xml_element_SubLayerID = "SubLayerID";
    private const string _xml_element_SiteIDField = "SiteIDField";
    private const string _xml_element_FacilityIDField = "FacilityIDField";
    private const string _xml_element_NameField = "NameField";

    private const string _json_property_layerURI = "layerURI";
    private const string _json_property_subLayerID = "subLayerID";
    private const string _json_property_siteIDField = "siteIDField";
    private const string _json_property_facilityIDField = "facilityIDField";
    private const string _json_property_nameField = "nameField";

    private string _layerURI;
    /// <summary>
    /// -1 is what SubLayerID holds until set or loaded.
    /// </summary>
    private int _subLayerID = -1;
    /// <summary>
    /// The three field-name strings are only stored; nothing here checks them against the layer's
    /// fields.
    /// </summary>
    private string _siteIDField;
    private string _facilityIDField;
    private string _nameField;

    public string LayerURI
    {
        get => _layerURI;
        set
        {
            _layerURI = value;
            RaisePropertyChanged(_xml_element_LayerURI);
        }
    }

    public int SubLayerID
    {
        get => _subLayerID;
        set
        {
            _subLayerID = value;
            RaisePropertyChanged(_xml_element_SubLayerID);
        }
    }

    public string SiteIDField
    {
        get => _siteIDField;
        set
        {
            _siteIDField = value;
            RaisePropertyChanged(_xml_element_SiteIDField);
        }
    }

    public string FacilityIDField
    {
        get => _facilityIDField;
        set
        {
            _facilityIDField = value;
            RaisePropertyChanged(_xml_element_FacilityIDField);
        }
    }

    public string NameField
    {
        get => _nameField;
        set
        {
            _nameField = value;
            RaisePropertyChanged(_xml_element_NameField);
        }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
        if (base.ReadXmlElement(reader))
        {
            return true;
        }

        // Each element name is tested in turn with case-sensitive equality; the first match reads
        // its value and returns true, and an element matching none returns false for the caller.
        if (reader.Name == _xml_element_LayerURI)
        {
            _layerURI = reader.ReadBasicElement<string>();
            return true;
        }

        if (reader.Name == _xml_element_SubLayerID)
        {
            _subLayerID = reader.ReadBasicElement<int>();
            return true;
        }

        if (reader.Name == _xml_element_SiteIDField)
        {
            _siteIDField = reader.ReadBasicElement<string>();
            return true;
        }

        if (reader.Name == _xml_element_FacilityIDField)
        {
            _facilityIDField = reader.ReadBasicElement<string>();
            return true;
        }

        if (reader.Name == _xml_element_NameField)
        {
            _nameField = reader.ReadBasicElement<string>();
            return true;
        }

        return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
        base.WriteXmlElements(writer);
        writer.WriteElement(_xml_element_LayerURI, _layerURI);
        writer.WriteElement(_xml_element_SubLayerID, _subLayerID);
        writer.WriteElement(_xml_element_SiteIDField, _siteIDField);
        writer.WriteElement(_xml_element_FacilityIDField, _facilityIDField);
        writer.WriteElement(_xml_element_NameField, _nameField);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_layerURI, _layerURI);
        // Only the sublayer ID passes a default and the settings; the four strings are added with
        // just a name and value.
        jObject.AddValueProperty(_json_property_subLayerID, _subLayerID, -1, settings);
        jObject.AddValueProperty(_json_property_siteIDField, _siteIDField);
        jObject.AddValueProperty(_json_property_facilityIDField, _facilityIDField);
        jObject.AddValueProperty(_json_property_nameField, _nameField);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
        // Each member is passed by ref and written straight into its field, so no change
        // notifications are raised while loading.
        jObject.TrySetSimpleMember(_json_property_subLayerID, ref _subLayerID);
        jObject.TrySetSimpleMember(_json_property_siteIDField, ref _siteIDField);
        jObject.TrySetSimpleMember(_json_property_facilityIDField, ref _facilityIDField);
        jObject.TrySetSimpleMember(_json_property_nameField, ref _nameField);
    }

    public static CIMFacilityLayerProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
        return JsonUtils.FromJson<CIMFacilityLayerProperties>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
        return JsonUtils.ToJson(this, settings);
    }

    public CIMFacilityLayerProperties Clone()
    {
        return ProJsonUtils.Clone<CIMFacilityLayerProperties>(this);
    }

    internal override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);

        _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        // The sublayer ID sits between the URI string and the three field strings as a raw 4-byte
        // integer; reading it anywhere else would shift every later field.
        _subLayerID = reader.ReadInt32();
        _siteIDField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        _facilityIDField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        _nameField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }

        // Passing false keeps the base from writing a second identifier.
        base.Serialize(writer, false);

        BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
        // Written little-endian in four bytes, so a SubLayerID of 3 appears as 03 00 00 00 and the
        // starting -1 as FF FF FF FF.
        writer.Write(_subLayerID);
        BinaryUtil.WriteString(_siteIDField, writer, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.WriteString(_facilityIDField, writer, BinaryUtil.StringSizeType.CharacterCount);
        // All four strings use CharacterCount sizing here and in Deserialize; the two sides must
        // agree or the string lengths would be misread.
        BinaryUtil.WriteString(_nameField, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
}
