/*
 * Adds one enum field, the mosaic sub-layer type, to the image service layer and carries it
 * through the three persistence forms the base class uses: XML, JSON and a binary stream. Each
 * reader and writer handles the base class first, so base data always comes before this field. The
 * setter raises a change notice keyed by the XML element name.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public class CIMImageMosaicSubLayer : CIMImageServiceLayer
  {
    #region Members

    private const string _xml_element_MosaicSubLayerType = "MosaicSubLayerType";

    private const string _json_property_mosaicSubLayerType = "mosaicSubLayerType";

    private MosaicSubLayerType _mosaicSubLayerType;

    #endregion Members

    #region Properties

    public MosaicSubLayerType MosaicSubLayerType
    {
      get { return _mosaicSubLayerType; }
      set
      {
        _mosaicSubLayerType = value;
        RaisePropertyChanged(_xml_element_MosaicSubLayerType);
      }
    }

    #endregion Properties

    #region Xml Serialization

    /// <summary>
    /// Returns true only when this call consumed the element. Base elements are tried first, and
    /// any name this class does not know returns false without touching the field.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_MosaicSubLayerType)
      {
        _mosaicSubLayerType = reader.ReadBasicElement<MosaicSubLayerType>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_MosaicSubLayerType, _mosaicSubLayerType);
    }

    #endregion Xml Serialization

    #region Json Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // JSON holds the enum's name as text, while the binary form below stores its integer value.
      jObject[_json_property_mosaicSubLayerType] = _mosaicSubLayerType.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetEnumMember(_json_property_mosaicSubLayerType, ref _mosaicSubLayerType);
    }

    public static new CIMImageMosaicSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
      => JsonUtils.FromJson<CIMImageMosaicSubLayer>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
    public new CIMImageMosaicSubLayer Clone() => ProJsonUtils.Clone<CIMImageMosaicSubLayer>(this);

    #endregion Json Serialization

    #region Binary Serialization

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // A plain cast does no range check, so an integer with no matching enum member is still
      // stored in the field.
      _mosaicSubLayerType = (MosaicSubLayerType)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The base call passes false so the base writes no GUID of its own. The stream then holds
      // one GUID, then the base fields, then this 32-bit value.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      writer.Write(Convert.ToInt32(_mosaicSubLayerType));
    }

    /// <summary>
    /// The new modifier hides the base CLSID, so Serialize writes the GUID of this type.
    /// </summary>
    internal static new Guid CLSID { get; } = new Guid("{B8F163F1-347B-42A3-A35F-71AC6AB88B00}");

    #endregion Binary Serialization
  }
}
