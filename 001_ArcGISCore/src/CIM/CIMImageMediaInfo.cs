using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using SCG = System.Collections.Generic;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class representing the defintion of an image or web link specified in a Popup Window.
  /// </summary>
  /// <remarks>
  ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
  ///</remarks>
  public class CIMImageMediaInfo : CIMMediaInfo
  {
    //CIM element names
    private const string _xml_element_SourceURL = "SourceURL";
    /// <summary>
    /// Each XML element name doubles as the property-changed name raised by the matching setter, so
    /// renaming one changes both the XML tag and the change notification.
    /// </summary>
    private const string _xml_element_LinkURL = "LinkURL";
    private const string _xml_element_AltText = "AltText";
    private const string _xml_element_Caption = "Caption";
    private const string _xml_element_Title = "Title";

    //CIM json properties
    private const string _json_property_sourceURL = "sourceURL";
    private const string _json_property_linkURL = "linkURL";
    private const string _json_property_altText = "altText";
    private const string _json_property_caption = "caption";
    private const string _json_property_title = "title";

    //Properties
    private string _sourceURL;
    private string _linkURL;
    private string _altText;
    private string _caption;
    private string _title;  

    /// <summary>
    /// Written ahead of the fields in the binary stream so a reader can tell which CIM type
    /// follows; it must stay fixed or stored binary data stops matching this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("f35dac17-1125-4364-b9a6-35ebddfb050e");

    #region Public Properties

    /// <summary>
    /// Url to the image.
    /// </summary>
    /// <remarks>
    ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
    ///</remarks>
    public string SourceURL
    {
      get { return _sourceURL; }
      set
      {
        _sourceURL = value;
        // The XML element name is what listeners receive as the changed property name.
        RaisePropertyChanged(_xml_element_SourceURL);
      }
    }
    /// <summary>
    /// Url for the title, caption, and picture.
    /// </summary>
    /// <remarks>
    ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
    ///</remarks>
    public string LinkURL
    {
      get { return _linkURL; }
      set
      {
        _linkURL = value;
        RaisePropertyChanged(_xml_element_LinkURL);
      }
    }
    /// <summary>
    /// The text to show if the image is not displayed in the client application.
    /// For example, alt-text is presented when the image can't be displayed.
    /// </summary>
    /// <remarks>
    ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
    ///</remarks>
    public string AltText
    {
      get { return _altText; }
      set
      {
        _altText = value;
        RaisePropertyChanged(_xml_element_AltText);
      }
    }
    /// <summary>
    /// Text to show below the image.
    /// </summary>
    /// <remarks>
    ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
    ///</remarks> 
    public string Caption
    {
      get { return _caption; }
      set
      {
        _caption = value;
        RaisePropertyChanged(_xml_element_Caption);
      }
    }
    /// <summary>
    /// Text to display above the image.
    /// </summary>
    /// <remarks>
    ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
    ///</remarks>
    public string Title
    {
      get { return _title; }
      set
      {
        _title = value;
        RaisePropertyChanged(_xml_element_Title);
      }
    }
    #endregion Public Properties

    #region Serialization
    /// <exclude />
    ///<summary>Reads a single XML element plus contents.</summary>
    ///<param name="reader">The XML reader.</param>
    ///<returns>true if the reader reads and handles the requested element; false if the element is not handled.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // give the base class a chance first
      if (base.ReadXmlElement(reader))
        return true;

      // Each matched element is consumed and reported handled; an unknown element falls through to
      // false so the caller can deal with it.
      if (reader.Name == _xml_element_SourceURL)
      {
        _sourceURL = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_LinkURL)
      {
        _linkURL = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_AltText)
      {
        _altText = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Caption)
      {
        _caption = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Title)
      {
        _title = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // XML writes the fields in this order after the base fields; reading matches by name, so the
      // order matters to readers of the XML rather than to this class.
      writer.WriteElement(_xml_element_SourceURL, _sourceURL, false);
      writer.WriteElement(_xml_element_LinkURL, _linkURL, false);
      writer.WriteElement(_xml_element_AltText, _altText, false);
      writer.WriteElement(_xml_element_Caption, _caption, false);
      writer.WriteElement(_xml_element_Title, _title, false);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The true flag is passed the same way for every string, unlike the base class whose value
      // properties take a default to compare against.
      jObject.AddValueProperty(_json_property_sourceURL, _sourceURL, true);
      jObject.AddValueProperty(_json_property_linkURL, _linkURL, true);
      jObject.AddValueProperty(_json_property_altText, _altText, true);
      jObject.AddValueProperty(_json_property_caption, _caption, true);
      jObject.AddValueProperty(_json_property_title, _title, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A member missing from the JSON leaves the field as it was, so a new instance keeps null
      // for that string.
      jObject.TrySetSimpleMember(_json_property_sourceURL, ref _sourceURL);
      jObject.TrySetSimpleMember(_json_property_linkURL, ref _linkURL);
      jObject.TrySetSimpleMember(_json_property_altText, ref _altText);
      jObject.TrySetSimpleMember(_json_property_caption, ref _caption);
      jObject.TrySetSimpleMember(_json_property_title, ref _title);
    }

    #endregion Serialization

    #region Json

    /// <exclude />
    /// <summary>
    /// Deserialize a Json encoded string containing a CIMImageMediaInfo instance.
    /// </summary>
    /// <param name="json">A string containing the Json encoded CIM object.</param>
    /// <param name="settings">Default deserialization settings to be used to deserialize a Json encoded string so that defaults are not deserialized. If null default settings used.</param>
    /// <returns>The deserialized CIM object or null.</returns>
    /// <remarks>
    /// It will use the default deserialization settings when not explicitly specified. 
    ///</remarks>
    public static CIMImageMediaInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMImageMediaInfo>(settings);
    }

    /// <exclude />
    public override string ToJson(JsonSerializationSettings settings = null)
         => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Creates a deep copy of this object.
    /// </summary>
    /// <returns>A deep clone of this object.</returns>
    /// <remarks>
    ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
    ///</remarks>
    public CIMImageMediaInfo Clone()
    {
      return ProJsonUtils.Clone<CIMImageMediaInfo>(this);
    }
    #endregion Json

    /// <exclude />
    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Binary has no names, so fields are read in exactly the order Serialize writes them: base
      // fields first, then these five strings. Adding, removing or moving one breaks every stream
      // written before.
      _sourceURL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _linkURL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _altText = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _caption = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _title = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the type id; the base call passes false so a single object
      // never gets two ids.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Strings are prefixed with their character count, which must match the size type used by
      // Deserialize.
      BinaryUtil.WriteString(_sourceURL, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_linkURL, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_altText, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_caption, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion Binary
  }
}
