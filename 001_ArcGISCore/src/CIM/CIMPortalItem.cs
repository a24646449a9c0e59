using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMPortalItem references an item stored in ArcGIS Portal.
  /// </summary>
  public class CIMPortalItem : CIMObject
  {
    /// <summary>
    /// Instantiates a new instance of ArcGIS.Core.CIM.CIMPortalItem.
    /// </summary>
    public CIMPortalItem() { }

    #region Private Members
    /// <summary>
    /// Both values default to null and are kept as given; nothing here checks that the URL or the
    /// identifier is well formed.
    /// </summary>
    private string _portalURL;
    private string _itemID;
    #endregion

    #region XML Element Constants
    private const string _xml_element_PortalURL = "PortalURL";
    private const string _xml_element_ItemID = "ItemID";
    #endregion  

    #region Properties
    /// <summary>
    /// The URL for the portal where this item is stored.
    /// </summary>
    public string PortalURL { get { return _portalURL; } set { _portalURL = value; RaisePropertyChanged(_xml_element_PortalURL); } }

    /// <summary>
    /// The identifier for this item.
    /// </summary>
    public string ItemID { get { return _itemID; } set { _itemID = value; RaisePropertyChanged(_xml_element_ItemID); } }
    #endregion

    #region XML Serializations
    /// <summary>
    /// Reads a CIMPortalItem object from the specified XmlReader reader.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    /// <returns>True if reader.Name is supported, otherwise false.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are handled first, so only PortalURL and ItemID reach the switch.
      if (base.ReadXmlElement(reader))
        return true;
      switch (reader.Name)
      {
        case _xml_element_PortalURL:
          _portalURL = reader.ReadBasicElement<string>();
          return true;
        case _xml_element_ItemID:
          _itemID = reader.ReadBasicElement<string>();
          return true;
        // Other names return false and leave both fields unchanged.
        default:
          return false;
      }
    }

    /// <summary>
    /// Writes this CIMPortalItem object to the specified XmlWriter.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_PortalURL, _portalURL);
      writer.WriteElement(_xml_element_ItemID, _itemID);
    }
    #endregion

    #region Json Serializations
    private const string _json_property_portalURL = "portalURL";
    private const string _json_property_itemID = "itemID";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Both strings go through the same flagged overload, so null and empty are handled the same
      // way for each.
      jObject.AddValueProperty(_json_property_portalURL, this._portalURL, true);
      jObject.AddValueProperty(_json_property_itemID, this._itemID, true);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A property missing from the JSON leaves the field as it was, so reading into a new
      // instance leaves it null.
      jObject.TrySetSimpleMember<string>(_json_property_portalURL, ref this._portalURL);
      jObject.TrySetSimpleMember<string>(_json_property_itemID, ref this._itemID);
    }

    /// <summary>
    /// Reads a ArcGIS.Core.CIM.CIMPortalItem object from a Json string.
    /// </summary>
    /// <param name="json">The Pro CIM object serialized as a Json string.</param>
    /// <param name="settings"></param>
    /// <returns>An instance of ArcGIS.Core.CIM.CIMPortalItem.</returns>
    public static CIMPortalItem FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMPortalItem>(settings);
    }

    /// <summary>
    /// Write the Pro CIM object as a Json string.
    /// </summary>
    /// <param name="settings"></param>
    /// <returns>The string representation of the Pro CIM object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Return a deep clone of this ArcGIS.Core.CIM.CIMPortalItem object.
    /// </summary>
    /// <returns>A clone of this ArcGIS.Core.CIM.CIMPortalItem object.</returns>
    public CIMPortalItem Clone()
    {
      // The clone is built by round-tripping through JSON, so it carries only what the JSON
      // methods write and read.
      return ProJsonUtils.Clone<CIMPortalItem>(this);
    }
    #endregion

    #region Binary serializations
    /// <summary>
    /// This fixed identifier marks the class in binary data; changing it breaks reading of data
    /// already written.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("4AC9113A-3642-43FA-99C4-17A3C0D11ECB");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The portal URL is read before the item ID, matching the write order; with no names in the
      // data, swapping them would mix up the two values.
      _portalURL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _itemID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // With writeCLSID false the caller has already identified the type, so the binary data
      // starts directly with the base fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_portalURL, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_itemID, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
