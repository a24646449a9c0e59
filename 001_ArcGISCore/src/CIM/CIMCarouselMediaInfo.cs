using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Carousel of media items, each of which can itself be any CIMMediaInfo, including another
  /// carousel.
  /// </summary>
  public class CIMCarouselMediaInfo : CIMMediaInfo
  {
    #region XML
    // XML element names...
    private const string _xml_element_AltText = @"AltText";
    private const string _xml_element_Caption = @"Caption";
    private const string _xml_element_Title = @"Title";
    private const string _xml_element_MediaInfos = @"MediaInfos";

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are tried first, and anything not matched here is left to the caller.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_AltText) { _altText = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_Caption) { _caption = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_Title) { _title = reader.ReadBasicElement<String>(); return true; }
      // The array may hold mixed concrete media types. Each entry is read as a CIM element and
      // kept as the type it was read as.
      if (reader.Name == _xml_element_MediaInfos) { _mediaInfos = reader.ReadCIMArrayElement<CIMMediaInfo>(); return true; }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_AltText, _altText);
      writer.WriteElement(_xml_element_Caption, _caption);
      writer.WriteElement(_xml_element_Title, _title);
      // Written after the strings, in the same position as in the binary layout.
      writer.WriteArrayElement<CIMMediaInfo>(_xml_element_MediaInfos, _mediaInfos);
    }
    #endregion

    #region JSON
    // JSON property names...
    private const string _json_property_altText = @"altText";
    private const string _json_property_caption = @"caption";
    private const string _json_property_title = @"title";
    private const string _json_property_mediaInfos = @"mediaInfos";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_altText, _altText);
      jObject.AddValueProperty(_json_property_caption, _caption);
      jObject.AddValueProperty(_json_property_title, _title);
      // Nested items are serialized with the same settings as this object.
      jObject.AddCIMObjectArrayProperty(_json_property_mediaInfos, _mediaInfos, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_altText, ref _altText);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_caption, ref _caption);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_title, ref _title);
      // The settings are passed on so nested items are read the same way as their parent.
      JsonUtils.TrySetCIMObjectArrayMember<CIMMediaInfo>(jObject, _json_property_mediaInfos, ref _mediaInfos, settings);
    }

    /// <summary>
    /// Create an instance of <see cref="CIMCarouselMediaInfo"/> from a Json string.
    /// </summary>
    /// <param name="json">The JSON object as a <see cref="String"/>.</param>
    /// <param name="settings">Deserialization settings to use.</param>
    /// <returns>A new <see cref="CIMCarouselMediaInfo"/> ready to use in ArcGIS Pro.</returns>
    /// <example> 
    /// Create an instance of <see cref="CIMCarouselMediaInfo"/> from a Json string.
    /// <code>
    /// CIMCarouselMediaInfo cIMCarouselMediaInfo = CIMCarouselMediaInfo.FromJson(json);
    /// </code>
    /// </example>
    public static CIMCarouselMediaInfo FromJson(String json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMCarouselMediaInfo>(json, settings);
    }

    /// <summary>
    /// Get a Json object representing the current <see cref="CIMCarouselMediaInfo"/>.
    /// </summary>
    /// <returns>A <see cref="String"/> representing the <see cref="CIMCarouselMediaInfo"/>.</returns>
    /// <param name="settings">Serialization settings to use.</param>
    /// <example> 
    /// Create a suitable <see cref="String"/> representation of a <see cref="CIMCarouselMediaInfo"/>.
    /// <code>
    /// string json = CIMCarouselMediaInfo.ToJson();
    /// </code>
    /// </example>
    public override String ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this <see cref="CIMCarouselMediaInfo"/> as a deep copy.
    /// </summary>
    /// <returns>A copy of this <see cref="CIMCarouselMediaInfo"/>.</returns>
    /// <example> 
    /// Create a copy of a <see cref="CIMCarouselMediaInfo"/>.
    /// <code>
    /// CIMCarouselMediaInfo cIMCarouselMediaInfo2 = cIMCarouselMediaInfo.Clone();
    /// </code>
    /// </example>
    public CIMCarouselMediaInfo Clone()
    {
      // The clone is made through JSON, so the nested media items are copied too rather than
      // shared.
      return ProJsonUtils.Clone<CIMCarouselMediaInfo>(this);
    }
    #endregion

    #region Serialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _altText = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _caption = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _title = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      // The array comes last, after the three strings, which matches Serialize. Each element
      // carries its own type data.
      BinaryUtil.ReadCIMObjectArray<CIMMediaInfo>(ref _mediaInfos, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes a class id. Nested items write their own ids through
      // WriteCIMObjectArray.
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_altText, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_caption, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
      // The nested items are written after the carousel's own fields.
      BinaryUtil.WriteCIMObjectArray<CIMMediaInfo>(_mediaInfos, writer);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Identifies a carousel in the binary format. It must stay stable for stored data to load.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{6b74ba79-3708-49ab-b56c-efee9bdf4b73}");
    public CIMCarouselMediaInfo() { }
    #endregion

    #region Members

    /// <summary>
    /// Alternative text for the image.
    /// </summary>
    public String AltText
    {
      get { return _altText; }
      set { _altText = value; RaisePropertyChanged(nameof(AltText)); }
    }
    private string _altText;

    /// <summary>
    /// Caption of the media content.
    /// </summary>
    public String Caption
    {
      get { return _caption; }
      set { _caption = value; RaisePropertyChanged(nameof(Caption)); }
    }
    private string _caption;

    /// <summary>
    /// Title of the media content.
    /// </summary>
    public String Title
    {
      get { return _title; }
      set { _title = value; RaisePropertyChanged(nameof(Title)); }
    }
    private string _title;

    /// <summary>
    /// The array of media objects contained in this media content..
    /// </summary>
    public CIMMediaInfo[] MediaInfos
    {
      get { return _mediaInfos; }
      // Setting the property replaces the array reference. Changing elements in place raises no
      // change notification.
      set { _mediaInfos = value; RaisePropertyChanged(nameof(MediaInfos)); }
    }
    private CIMMediaInfo[] _mediaInfos;

    #endregion
  }
}
