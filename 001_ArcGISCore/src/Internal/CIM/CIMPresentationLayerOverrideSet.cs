/*
 * Records one layer reference string and a visibility flag that starts as true, and converts them
 * to and from XML, JSON and a binary stream. It derives directly from CIMObject. Each conversion
 * calls the base first and then handles LayerURI before Visibility. Setters store the value and
 * raise a change notice named after the XML element.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

#nullable enable

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPresentationLayerOverrideSet : CIMObject
  {
    #region CIM PresentationLayerOverrideSet
    #region XmlTags

    private const string _xml_element_LayerURI = "LayerURI";
    private const string _xml_element_Visibility = "Visibility";

    #endregion

    #region JSON property keys

    private const string _json_property_layerURI = "layerURI";
    private const string _json_property_visibility = "visibility";

    #endregion

    #region Backing Fields

    /// <summary>
    /// The string stays null until it is set or read in.
    /// </summary>
    private string? _layerURI = null;
    /// <summary>
    /// The flag starts true, so an instance built without reading any data reports itself visible.
    /// </summary>
    private bool _visibility = true;

    #endregion

    #region Public properties
    public string? LayerURI
    {
      get => _layerURI;
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    public bool Visibility
    {
      get => _visibility;
      set
      {
        _visibility = value;
        RaisePropertyChanged(_xml_element_Visibility);
      }
    }

    #endregion

    #region Serialization and Deserialization
    /// <summary>
    /// An element name that neither the base nor these two fields claim returns false, leaving it
    /// to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Visibility)
      {
        // The bool is parsed from the element's text by the helper, in place of the default true.
        _visibility = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<string>(_xml_element_LayerURI, _layerURI);
      writer.WriteElement<bool>(_xml_element_Visibility, _visibility);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_layerURI, _layerURI, true);
      // The flag goes through the same value helper as the string, with the same third argument.
      jObject.AddValueProperty(_json_property_visibility, _visibility, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
      jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
    }

    public static CIMPresentationLayerOverrideSet? FromJson(string json, JsonDeserializationSettings? settings = null)
      => JsonUtils.FromJson<CIMPresentationLayerOverrideSet>(json, settings);

    public override string ToJson(JsonSerializationSettings? settings = null)
      => JsonUtils.ToJson(this, settings);

    public CIMPresentationLayerOverrideSet? Clone()
      => JsonUtils.Clone(this);

    #endregion
    #endregion

    #region Binary Serialization
    /// <summary>
    /// Serialize writes this identifier ahead of the fields only when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0xBCBC761B, 0x25F6, 0x4F29, 0x95, 0xBC, 0xBF, 0x6E, 0xFD, 0x63, 0x1D, 0xCF);

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The string comes first and the flag second, the same order Serialize writes them. The
      // string uses the same CharacterCount sizing on both sides.
      _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // ReadVariantBool pairs with WriteVariantBool in Serialize, so the flag's byte form must
      // match on both sides.
      _visibility = BinaryUtil.ReadVariantBool(reader, true);
    }
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false for writeCLSID means the base is not asked to add an identifier, only its
      // own fields.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_visibility, writer);
    }
    #endregion
  }
}
