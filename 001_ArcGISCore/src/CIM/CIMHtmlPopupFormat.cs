/*
 * Stores the settings for an HTML popup: a redirect field with an optional prefix and suffix, an
 * XSL stylesheet, two display flags and a presentation style. It persists them as XML, JSON and
 * binary. Each format has a read and a write method that call CIMObject first and then handle the
 * seven fields. The binary pair depends on both methods using exactly the same order, while the
 * XML reader matches elements by name, so a new field has to be added to every reader and writer.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMHtmlPopupFormat : CIMObject
  {
    #region Xml property names
    private const string _xml_element_HtmlRedirectField = "HtmlRedirectField";
    private const string _xml_element_HtmlRedirectFieldPrefix = "HtmlRedirectFieldPrefix";
    private const string _xml_element_HtmlRedirectFieldSuffix = "HtmlRedirectFieldSuffix";
    private const string _xml_element_HtmlXSLStyleSheet = "HtmlXSLStyleSheet";
    private const string _xml_element_HtmlHideFieldNameColumn = "HtmlHideFieldNameColumn";
    private const string _xml_element_HtmlUseCodedDomainValues = "HtmlUseCodedDomainValues";
    private const string _xml_element_HtmlPresentationStyle = "HtmlPresentationStyle";
    #endregion
    #region Private Members
    /// <summary>
    /// No field has an initializer, so a new instance holds null strings, false for both flags, and
    /// the HtmlPopupStyle whose underlying value is zero.
    /// </summary>
    private string _htmlRedirectField;
    private string _htmlRedirectFieldPrefix;
    private string _htmlRedirectFieldSuffix;
    private string _htmlXSLStyleSheet;
    private bool _htmlHideFieldNameColumn;
    private bool _htmlUseCodedDomainValues;
    private HtmlPopupStyle _htmlPresentationStyle;
    #endregion

    #region Properties
    /// <summary>
    /// Field from which to obtain URL text to redirect the user to. Only applicable if HtmlUseRedirectFields == true
    /// </summary>
    /// <value>
    /// Field from which to obtain URL text to redirect the user to.</value>
    public string HtmlRedirectField
    {
      get
      {
        return _htmlRedirectField;
      }
      set
      {
        _htmlRedirectField = value;
        // Each setter assigns without validation and then raises the change with the XML element
        // constant, whose text matches the public property name.
        RaisePropertyChanged(_xml_element_HtmlRedirectField);
      }
    }

    /// <summary>
    /// Prefix to prepend to the value of HtmlRedirectField. Only applicable if HtmlUseRedirectFields == true
    /// </summary>
    /// <value>
    /// Prefix to prepend to the value of HtmlRedirectField.</value>
    public string HtmlRedirectFieldPrefix
    {
      get
      {
        return _htmlRedirectFieldPrefix;
      }
      set
      {
        _htmlRedirectFieldPrefix = value;
        RaisePropertyChanged(_xml_element_HtmlRedirectFieldPrefix);
      }
    }

    /// <summary>
    /// Suffix to append to the value of HtmlRedirectField. Only applicable if HtmlUseRedirectFields == true
    /// </summary>
    /// <value>
    /// Suffix to append to the value of HtmlRedirectField.</value>
    public string HtmlRedirectFieldSuffix
    {
      get
      {
        return _htmlRedirectFieldSuffix;
      }
      set
      {
        _htmlRedirectFieldSuffix = value;
        RaisePropertyChanged(_xml_element_HtmlRedirectFieldSuffix);
      }
    }

    /// <summary>
    /// Optional XSL stylesheet to apply to the default HTML popup XML. Only applicable if HtmlPresentationStyle == Xsl
    /// </summary>
    /// <value>
    /// XSL stylesheet to apply to the default HTML popup XML.</value>
    public string HtmlXSLStyleSheet
    {
      get
      {
        return _htmlXSLStyleSheet;
      }
      set
      {
        _htmlXSLStyleSheet = value;
        RaisePropertyChanged(_xml_element_HtmlXSLStyleSheet);
      }
    }

    /// <summary>
    /// Indicates whether the default presentation's field name column should be hidden. Only applicable if HtmlPresentationStyle == TableDefault
    /// </summary>
    /// <value>
    /// true if to hide the default presentation's field name column; otherwise, false.</value>
    public bool HtmlHideFieldNameColumn
    {
      get
      {
        return _htmlHideFieldNameColumn;
      }
      set
      {
        _htmlHideFieldNameColumn = value;
        RaisePropertyChanged(_xml_element_HtmlHideFieldNameColumn);
      }
    }

    /// <summary>
    /// Indicates whether coded domain values should be displayed.
    /// </summary>
    /// <value>true if to display coded domain values; otherwise, false.</value>
    public bool HtmlUseCodedDomainValues
    {
      get
      {
        return _htmlUseCodedDomainValues;
      }
      set
      {
        _htmlUseCodedDomainValues = value;
        RaisePropertyChanged(_xml_element_HtmlUseCodedDomainValues);
      }
    }

    /// <summary>
    /// Indicates the type of HTML presentation to use, using one of the HtmlPopupStyle values.
    /// </summary>
    /// <value>The HTML presentation to use.</value>
    public HtmlPopupStyle HtmlPresentationStyle
    {
      get
      {
        return _htmlPresentationStyle;
      }
      set
      {
        _htmlPresentationStyle = value;
        RaisePropertyChanged(_xml_element_HtmlPresentationStyle);
      }
    }
    #endregion

    #region Read/Write
    #region ReadXmlElement
    /// <summary>
    /// Dispatches on the current element's name: the base class gets the first chance, then each of
    /// the seven names is tried in turn; an unmatched name returns false, and this method reads
    /// nothing for it.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_HtmlRedirectField)
      {
        _htmlRedirectField = reader.ReadBasicElement<string>();
        return true;
      }
      else
      if (reader.Name == _xml_element_HtmlRedirectFieldPrefix)
      {
        _htmlRedirectFieldPrefix = reader.ReadBasicElement<string>();
        return true;
      }
      else
      if (reader.Name == _xml_element_HtmlRedirectFieldSuffix)
      {
        _htmlRedirectFieldSuffix = reader.ReadBasicElement<string>();
        return true;
      }
      else
      if (reader.Name == _xml_element_HtmlXSLStyleSheet)
      {
        _htmlXSLStyleSheet = reader.ReadBasicElement<string>();
        return true;
      }
      else
      if (reader.Name == _xml_element_HtmlHideFieldNameColumn)
      {
        _htmlHideFieldNameColumn = reader.ReadBasicElement<bool>();
        return true;
      }
      else
      if (reader.Name == _xml_element_HtmlUseCodedDomainValues)
      {
        _htmlUseCodedDomainValues = reader.ReadBasicElement<bool>();
        return true;
      }
      else
      if (reader.Name == _xml_element_HtmlPresentationStyle)
      {
        _htmlPresentationStyle = reader.ReadBasicElement<HtmlPopupStyle>();
        return true;
      }

      return false;
    }
    #endregion

    #region WriteXmlElements
    /// <summary>
    /// Writes the base elements first and then every field in declaration order; because reading
    /// dispatches by element name, the reader does not rely on this order, but the element
    /// constants used here must match those in ReadXmlElement.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_HtmlRedirectField, _htmlRedirectField, false);
      writer.WriteElement(_xml_element_HtmlRedirectFieldPrefix, _htmlRedirectFieldPrefix, false);
      writer.WriteElement(_xml_element_HtmlRedirectFieldSuffix, _htmlRedirectFieldSuffix, false);
      writer.WriteElement(_xml_element_HtmlXSLStyleSheet, _htmlXSLStyleSheet, false);
      writer.WriteElement(_xml_element_HtmlHideFieldNameColumn, _htmlHideFieldNameColumn, false);
      writer.WriteElement(_xml_element_HtmlUseCodedDomainValues, _htmlUseCodedDomainValues, false);
      writer.WriteElement(_xml_element_HtmlPresentationStyle, _htmlPresentationStyle, false);
    }
    #endregion
    #endregion

    #region JSON
    #region Json property names
    /// <summary>
    /// The JSON keys are the XML names with a lowercase first letter; they are separate constants,
    /// so renaming one changes only the JSON form.
    /// </summary>
    private const string _json_property_htmlRedirectField = "htmlRedirectField";
    private const string _json_property_htmlRedirectFieldPrefix = "htmlRedirectFieldPrefix";
    private const string _json_property_htmlRedirectFieldSuffix = "htmlRedirectFieldSuffix";
    private const string _json_property_htmlXSLStyleSheet = "htmlXSLStyleSheet";
    private const string _json_property_htmlHideFieldNameColumn = "htmlHideFieldNameColumn";
    private const string _json_property_htmlUseCodedDomainValues = "htmlUseCodedDomainValues";
    private const string _json_property_htmlPresentationStyle = "htmlPresentationStyle";
    #endregion

    #region Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_htmlRedirectField, _htmlRedirectField, true);
      jObject.AddValueProperty(_json_property_htmlRedirectFieldPrefix, _htmlRedirectFieldPrefix, true);
      jObject.AddValueProperty(_json_property_htmlRedirectFieldSuffix, _htmlRedirectFieldSuffix, true);
      jObject.AddValueProperty(_json_property_htmlXSLStyleSheet, _htmlXSLStyleSheet, true);
      jObject.AddValueProperty(_json_property_htmlHideFieldNameColumn, _htmlHideFieldNameColumn, false, settings);
      jObject.AddValueProperty(_json_property_htmlUseCodedDomainValues, _htmlUseCodedDomainValues, false, settings);
      // The style is stored by assigning its enum name as a string directly, bypassing
      // AddValueProperty, so it is always written and ignores the settings; for a value outside
      // the declared members, ToString yields the number as text.
      jObject[_json_property_htmlPresentationStyle] = _htmlPresentationStyle.ToString();
    }
    #endregion

    #region Deserialization
    /// <summary>
    /// Reads the base members, then each field by its JSON key through helpers that take the field
    /// by ref; the style goes through TrySetEnumMember because Serialize wrote it as a name string,
    /// not a number.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_htmlRedirectField, ref _htmlRedirectField);
      jObject.TrySetSimpleMember(_json_property_htmlRedirectFieldPrefix, ref _htmlRedirectFieldPrefix);
      jObject.TrySetSimpleMember(_json_property_htmlRedirectFieldSuffix, ref _htmlRedirectFieldSuffix);
      jObject.TrySetSimpleMember(_json_property_htmlXSLStyleSheet, ref _htmlXSLStyleSheet);
      jObject.TrySetSimpleMember(_json_property_htmlHideFieldNameColumn, ref _htmlHideFieldNameColumn);
      jObject.TrySetSimpleMember(_json_property_htmlUseCodedDomainValues, ref _htmlUseCodedDomainValues);
      jObject.TrySetEnumMember(_json_property_htmlPresentationStyle, ref _htmlPresentationStyle);
    }
    #endregion

    #region ToJson/FromJson
    /// <summary>
    /// Static factory that hides the base FromJson so callers get this type directly; settings may
    /// be omitted and then defaults to null.
    /// </summary>
    public static new CIMHtmlPopupFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMHtmlPopupFormat>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Hides the base Clone with new, so the copy comes back typed as CIMHtmlPopupFormat without a
    /// cast; a call through a base-typed reference reaches the base Clone instead.
    /// </summary>
    public new CIMHtmlPopupFormat Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
    #endregion

    #region Binary
    #region Internal
    /// <summary>
    /// Type identifier emitted before the fields when writeCLSID is true; Deserialize does not read
    /// it back and starts directly with the base fields.
    /// </summary>
    internal new static Guid CLSID { get; } = new Guid("5e5cdf48-6cb5-4447-95b6-73d2823f6b98");
    #endregion

    #region Deserialization
    /// <summary>
    /// Expects the stream to be positioned just past the type GUID, since it reads none. It reads
    /// the base fields, then four strings, two booleans and the style, in exactly the order
    /// Serialize writes them. A change to the order in one method must be mirrored in the other, or
    /// every later field is misread.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Strings use the character-count length form on both sides; switching the size type in only
      // one method misaligns the stream.
      _htmlRedirectField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _htmlRedirectFieldPrefix = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _htmlRedirectFieldSuffix = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _htmlXSLStyleSheet = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The flags go through the variant boolean helpers, matching WriteVariantBool in Serialize.
      _htmlHideFieldNameColumn = BinaryUtil.ReadVariantBool(reader);
      _htmlUseCodedDomainValues = BinaryUtil.ReadVariantBool(reader);
      // The style is read as a raw 32-bit integer and cast, and the cast does no range check. For
      // example, 7 read here yields (HtmlPopupStyle)7 even if no member has that value, and
      // Serialize writes it back as 7.
      _htmlPresentationStyle = (HtmlPopupStyle)reader.ReadInt32();
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Writes this class's GUID only when asked; the base call passes false, so at most one
    /// identifier precedes the data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, writeCLSID: false);

      BinaryUtil.WriteString(_htmlRedirectField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_htmlRedirectFieldPrefix, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_htmlRedirectFieldSuffix, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_htmlXSLStyleSheet, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_htmlHideFieldNameColumn, writer);
      BinaryUtil.WriteVariantBool(_htmlUseCodedDomainValues, writer);
      // Convert.ToInt32 gives the enum's underlying value, which is written as four bytes, the
      // counterpart of ReadInt32 in Deserialize.
      writer.Write(Convert.ToInt32(_htmlPresentationStyle));
    }
    #endregion
    #endregion
  }
}
