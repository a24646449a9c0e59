using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Attachment list shown in a pop-up. The same six settings are kept in XML, JSON and binary, and
  /// each format must list them in one fixed order.
  /// </summary>
  public class CIMAttachmentsMediaInfo : CIMMediaInfo
  {
    #region XML
    // XML element names...
    private const string _xml_element_Caption = @"Caption";
    private const string _xml_element_Title = @"Title";
    private const string _xml_element_ContentType = @"ContentType";
    private const string _xml_element_DisplayType = @"DisplayType";
    private const string _xml_element_SortField = @"SortField";
    private const string _xml_element_SortOrder = @"SortOrder";

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class handles its own elements first, so an element name it shares with this
      // class is never read here.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Caption) { _caption = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_Title) { _title = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_ContentType) { _contentType = reader.ReadBasicElement<String>(); return true; }
      // Names in this class are compared exactly, so a differently cased element is left to the
      // caller as unread.
      if (reader.Name == _xml_element_DisplayType) { _displayType = reader.ReadBasicElement<AttachmentDisplayType>(); return true; }
      if (reader.Name == _xml_element_SortField) { _sortField = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_SortOrder) { _sortOrder = reader.ReadBasicElement<SortOrderType>(); return true; }
      // Returning false tells the caller that this element is not one of this class's own.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, so the order of XML elements matches the order of the
      // binary format.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Caption, _caption);
      writer.WriteElement(_xml_element_Title, _title);
      writer.WriteElement(_xml_element_ContentType, _contentType);
      writer.WriteElement(_xml_element_DisplayType, _displayType);
      writer.WriteElement(_xml_element_SortField, _sortField);
      writer.WriteElement(_xml_element_SortOrder, _sortOrder);
    }
    #endregion

    #region JSON
    // JSON property names...
    private const string _json_property_caption = @"caption";
    private const string _json_property_title = @"title";
    private const string _json_property_contentType = @"contentType";
    private const string _json_property_displayType = @"displayType";
    private const string _json_property_sortField = @"sortField";
    private const string _json_property_sortOrder = @"sortOrder";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_caption, _caption);
      jObject.AddValueProperty(_json_property_title, _title);
      jObject.AddValueProperty(_json_property_contentType, _contentType);
      // Enums are stored as their names rather than their numbers, so renaming an enum member
      // changes the stored JSON.
      jObject[_json_property_displayType] = _displayType.ToString();
      jObject.AddValueProperty(_json_property_sortField, _sortField);
      jObject[_json_property_sortOrder] = _sortOrder.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A property missing from the JSON leaves the field as it was, so SortOrder stays Descending
      // when "sortOrder" is absent.
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_caption, ref _caption);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_title, ref _title);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_contentType, ref _contentType);
      // The display type is read back from the name written by Serialize.
      JsonUtils.TrySetEnumMember<AttachmentDisplayType>(jObject, _json_property_displayType, ref _displayType);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_sortField, ref _sortField);
      JsonUtils.TrySetEnumMember<SortOrderType>(jObject, _json_property_sortOrder, ref _sortOrder);
    }

    /// <summary>
    /// Create an instance of <see cref="CIMAttachmentsMediaInfo"/> from a Json string.
    /// </summary>
    /// <param name="json">The JSON object as a <see cref="String"/>.</param>
    /// <param name="settings">Deserialization settings to use.</param>
    /// <returns>A new <see cref="CIMAttachmentsMediaInfo"/> ready to use in ArcGIS Pro.</returns>
    /// <example> 
    /// Create an instance of <see cref="CIMAttachmentsMediaInfo"/> from a Json string.
    /// <code>
    /// CIMAttachmentsMediaInfo cIMAttachmentsMediaInfo = CIMAttachmentsMediaInfo.FromJson(json);
    /// </code>
    /// </example>
    public static CIMAttachmentsMediaInfo FromJson(String json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMAttachmentsMediaInfo>(json, settings);
    }

    /// <summary>
    /// Get a Json object representing the current <see cref="CIMAttachmentsMediaInfo"/>.
    /// </summary>
    /// <returns>A <see cref="String"/> representing the <see cref="CIMAttachmentsMediaInfo"/>.</returns>
    /// <param name="settings">Serialization settings to use.</param>
    /// <example> 
    /// Create a suitable <see cref="String"/> representation of a <see cref="CIMAttachmentsMediaInfo"/>.
    /// <code>
    /// string json = CIMAttachmentsMediaInfo.ToJson();
    /// </code>
    /// </example>
    public override String ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this <see cref="CIMAttachmentsMediaInfo"/> as a deep copy.
    /// </summary>
    /// <returns>A copy of this <see cref="CIMAttachmentsMediaInfo"/>.</returns>
    /// <example> 
    /// Create a copy of a <see cref="CIMAttachmentsMediaInfo"/>.
    /// <code>
    /// CIMAttachmentsMediaInfo cIMAttachmentsMediaInfo2 = cIMAttachmentsMediaInfo.Clone();
    /// </code>
    /// </example>
    public CIMAttachmentsMediaInfo Clone()
    {
      // The copy goes through the JSON form, so only members that Serialize writes are carried
      // into the clone.
      return ProJsonUtils.Clone<CIMAttachmentsMediaInfo>(this);
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Fields are read in exactly the order Serialize writes them. Reordering either side shifts
    /// every later value.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _caption = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _title = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _contentType = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      // The enum is stored as a raw Int32 and is cast back without checking, so an undefined
      // number is kept as it is.
      _displayType = (AttachmentDisplayType)reader.ReadInt32();
      _sortField = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _sortOrder = (SortOrderType)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written only when this is the outermost type. Base classes are called with
      // false, so the id appears once and belongs to the concrete type.
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_caption, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_contentType, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 gives the enum's underlying number, four bytes, which matches ReadInt32 in
      // Deserialize.
      writer.Write(Convert.ToInt32(_displayType));
      BinaryUtil.WriteString(_sortField, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(_sortOrder));
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Identifies this type in the binary format. Changing it stops existing binary data from being
    /// read as this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{a81e785a-1711-4577-934e-2b10b3188cae}");
    public CIMAttachmentsMediaInfo() { }
    #endregion

    #region Members

    /// <summary>
    /// Caption of the attachment content.
    /// </summary>
    public String Caption
    {
      get { return _caption; }
      set { _caption = value; RaisePropertyChanged(nameof(Caption)); }
    }
    private string _caption;

    /// <summary>
    /// Title of the attachment content.
    /// </summary>
    public String Title
    {
      get { return _title; }
      set { _title = value; RaisePropertyChanged(nameof(Title)); }
    }
    private string _title;

    /// <summary>
    /// Attachment content type.
    /// </summary>
    public String ContentType
    {
      get { return _contentType; }
      set { _contentType = value; RaisePropertyChanged(nameof(ContentType)); }
    }
    private string _contentType;

    /// <summary>
    /// Defines how the attachment media is displayed.
    /// </summary>
    public AttachmentDisplayType DisplayType
    {
      get { return _displayType; }
      set { _displayType = value; RaisePropertyChanged(nameof(DisplayType)); }
    }
    private AttachmentDisplayType _displayType;

    /// <summary>
    /// The field to sort attachments by.
    /// </summary>
    public String SortField
    {
      get { return _sortField; }
      set { _sortField = value; RaisePropertyChanged(nameof(SortField)); }
    }
    private string _sortField;

    /// <summary>
    /// Sort order for the attachments shown in the popup. Defaults to Descending.
    /// </summary>
    public SortOrderType SortOrder
    {
      get { return _sortOrder; }
      set { _sortOrder = value; RaisePropertyChanged(nameof(SortOrder)); }
    }
    /// <summary>
    /// Descending is also what stays after JSON or XML input that leaves out the sort order.
    /// </summary>
    private SortOrderType _sortOrder = SortOrderType.Descending;

    #endregion
  }
}
