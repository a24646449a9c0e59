using System.Xml;

using Newtonsoft.Json.Linq;

#nullable enable

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a layer of mosaic footprint.
  /// </summary>
  public class CIMFeatureMosaicSubLayer : CIMFeatureLayer
  {
    #region Private Constants
    private const string _xml_element_MosaicSubLayerType = "MosaicSubLayerType";
    private const string _json_property_mosaicSubLayerType = "mosaicSubLayerType";
    #endregion

    #region Private Fields
    private MosaicSubLayerType _mosaicSubLayerType;
    #endregion

    #region Public Properties
    /// <summary>
    /// The mosaic sub layer type.
    /// </summary>
    public MosaicSubLayerType MosaicSubLayerType
    {
      get { return _mosaicSubLayerType; }
      set
      {
        _mosaicSubLayerType = value;
        RaisePropertyChanged(_xml_element_MosaicSubLayerType);
      }
    }
    #endregion

    #region CIMObject Overrides
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // The XML element holds the enum by its member name.
      if (reader.Name == _xml_element_MosaicSubLayerType)
      {
        _mosaicSubLayerType = reader.ReadBasicElement<MosaicSubLayerType>();
        return true;
      }

      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<MosaicSubLayerType>(_xml_element_MosaicSubLayerType, _mosaicSubLayerType, false);
    }

    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // JSON stores the enum by name, not number, so renaming a member breaks saved JSON. An
      // undefined numeric value is written as its digits.
      jObject[_json_property_mosaicSubLayerType] = _mosaicSubLayerType.ToString();
    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing or unparsable member leaves the current value, which is the enum's zero value on
      // a new instance.
      jObject.TrySetEnumMember<MosaicSubLayerType>(_json_property_mosaicSubLayerType, ref _mosaicSubLayerType);
    }
    #endregion

    #region JSON (DE)SERIALIZATION
    /// <summary>
    /// Deserializes a JSON string into an instance of the class.
    /// </summary>
    /// <param name="json">A JSON string representing an instance of the class.</param>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>The instance of the class represented by the JSON string.</returns>
    public new static CIMFeatureMosaicSubLayer FromJson(string json, JsonDeserializationSettings? settings = null)
    {
      return JsonUtils.FromJson<CIMFeatureMosaicSubLayer>(json, settings);
    }

    /// <summary>
    /// Serializes the instance of the class into a JSON string.
    /// </summary>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>A JSON string representing the instance of the class.</returns>
    public override string ToJson(JsonSerializationSettings? settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Clone

    /// <summary>
    /// Returns a copy of itself.
    /// </summary>
    public new CIMFeatureMosaicSubLayer Clone()
    {
      return ProJsonUtils.Clone<CIMFeatureMosaicSubLayer>(this);
    }

    #endregion

    #region Implement IPersistableInternal

    internal static new readonly System.Guid CLSID = new System.Guid("59C34D88-8BB9-495F-A4ED-0E1A5B69748B");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Binary stores the enum as its underlying number. The cast accepts values not defined in
      // MosaicSubLayerType without error.
      _mosaicSubLayerType = (MosaicSubLayerType)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      // The number is written instead of the name. Renumbering enum members changes the meaning of
      // stored binary data, while renaming them does not.
      writer.Write((int)System.Convert.ToInt32(_mosaicSubLayerType));
    }
    #endregion Implement IPersistableInternal

  }
}
