/*
 * Holds four settings (a layer URI string, a sub-layer number and two field-name strings) and
 * moves them between memory and XML, JSON and a positional binary stream. Each setter stores its
 * value and calls RaisePropertyChanged with the matching XML element name, while the readers
 * assign fields directly. Each reader and writer handles the CIMObject base first, then these
 * fields in one fixed order, and the binary pair depends on that order.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMSiteLayerProperties : CIMObject
  {
    public CIMSiteLayerProperties() { }

    /// <summary>
    /// Type GUID that binary Serialize writes before the data when writeCLSID is true. Binary
    /// Deserialize does not read it.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x587E3110, 0x66C7, 0x4412, 0x8F, 0x28, 0xDE, 0x5E, 0x94, 0x84, 0x8E, 0x85);

    private const string _xml_element_LayerURI = "LayerURI";
    private const string _xml_element_SubLayerID = "SubLayerID";
    private const string _xml_element_SiteIDField = "SiteIDField";
    private const string _xml_element_NameField = "NameField";

    private const string _json_property_layerURI = "layerURI";
    private const string _json_property_subLayerID = "subLayerID";
    private const string _json_property_siteIDField = "siteIDField";
    private const string _json_property_nameField = "nameField";

    private string _layerURI;
    /// <summary>
    /// Starts at -1 rather than 0, and JSON Serialize passes -1 as this field's default, so the two
    /// must stay equal. The string fields have no initializer and start as null.
    /// </summary>
    private int _subLayerID = -1;
    private string _siteIDField;
    private string _nameField;

    public string LayerURI
    {
      get
      {
        return _layerURI;
      }
      set
      {
        // Stores the value without any check and calls RaisePropertyChanged on every assignment.
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    public int SubLayerID
    {
      get
      {
        return _subLayerID;
      }
      set
      {
        _subLayerID = value;
        RaisePropertyChanged(_xml_element_SubLayerID);
      }
    }

    public string SiteIDField
    {
      get
      {
        return _siteIDField;
      }
      set
      {
        _siteIDField = value;
        RaisePropertyChanged(_xml_element_SiteIDField);
      }
    }

    public string NameField
    {
      get
      {
        return _nameField;
      }
      set
      {
        _nameField = value;
        RaisePropertyChanged(_xml_element_NameField);
      }
    }

    #region Xml

    /// <summary>
    /// The base tries the element first. Any of the four names below is read and consumed (true),
    /// and any other name returns false for the caller to handle. No setter runs, so no change
    /// notification is raised.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_SubLayerID)
      {
        _subLayerID = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_SiteIDField)
      {
        _siteIDField = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_NameField)
      {
        _nameField = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Written after the base elements, in declaration order; reading matches by name, not
      // position.
      writer.WriteElement(_xml_element_LayerURI, _layerURI);
      writer.WriteElement(_xml_element_SubLayerID, _subLayerID);
      writer.WriteElement(_xml_element_SiteIDField, _siteIDField);
      writer.WriteElement(_xml_element_NameField, _nameField);
    }

    #endregion // Xml

    #region Json
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Strings pass a boolean flag instead of a default, and subLayerID passes -1, its initial
      // value.
      jObject.AddValueProperty(_json_property_layerURI, _layerURI, true);
      jObject.AddValueProperty(_json_property_subLayerID, _subLayerID, -1, settings);
      jObject.AddValueProperty(_json_property_siteIDField, _siteIDField, true);
      jObject.AddValueProperty(_json_property_nameField, _nameField, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Reads back the same names Serialize writes, each into its field by ref.
      jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
      jObject.TrySetSimpleMember(_json_property_subLayerID, ref _subLayerID);
      jObject.TrySetSimpleMember(_json_property_siteIDField, ref _siteIDField);
      jObject.TrySetSimpleMember(_json_property_nameField, ref _nameField);
    }

    public static CIMSiteLayerProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSiteLayerProperties>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMSiteLayerProperties Clone()
    {
      return this.Clone<CIMSiteLayerProperties>();
    }
    #endregion // Json

    #region Binary

    /// <summary>
    /// Positional read: base data, then a character-counted string, a 4-byte Int32, and two more
    /// strings, in the order Serialize writes them. Changing the order here misreads every later
    /// field.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _subLayerID = reader.ReadInt32();
      _siteIDField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _nameField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// The GUID comes first only when writeCLSID is true. The base is then called with false, then
    /// the four fields are written in the order Deserialize expects.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);

      BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_subLayerID);
      BinaryUtil.WriteString(_siteIDField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_nameField, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion // Binary
  }
}
