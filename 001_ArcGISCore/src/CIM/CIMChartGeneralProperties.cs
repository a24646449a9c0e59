/*
 * Holds a chart's general display settings and moves them between memory and three stored forms:
 * CIM XML, JSON and a binary stream. The settings are the title, subtitle and footer strings with
 * their show flags and text properties, the theme name, the palette color ramp, and the background
 * and grid-line symbol properties. Each property setter stores the value and raises a change
 * notification named by that property's XML element constant. The XML, JSON and binary readers
 * assign the backing fields directly, so loading raises no notifications. Every read and write
 * path calls the base class first, and the binary reader must consume fields in exactly the order
 * the binary writer emits them.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// class CIMChartGeneralProperties.
  /// </summary>
  public class CIMChartGeneralProperties : CIMObject
  {

    /// <summary>
    /// These element names serve three roles: they are matched against reader.Name when reading
    /// XML, used as element names when writing XML, and passed to RaisePropertyChanged by the
    /// setters. Each one equals its property's name, so renaming a constant changes both the stored
    /// XML and the name listeners receive.
    /// </summary>
    private const string _xml_element_Title = "Title";
    private const string _xml_element_ShowTitle = "ShowTitle";
    private const string _xml_element_UseAutomaticTitle = "UseAutomaticTitle";
    private const string _xml_element_SubTitle = "SubTitle";
    private const string _xml_element_ShowSubTitle = "ShowSubTitle";
    private const string _xml_element_Footer = "Footer";
    private const string _xml_element_ShowFooter = "ShowFooter";
    private const string _xml_element_Theme = "Theme";
    private const string _xml_element_PaletteColorRamp = "PaletteColorRamp";
    private const string _xml_element_TitleText = "TitleText";
    private const string _xml_element_SubTitleText = "SubTitleText";
    private const string _xml_element_FooterText = "FooterText";
    private const string _xml_element_BackgroundSymbolProperties = "BackgroundSymbolProperties";
    private const string _xml_element_GridLineSymbolProperties = "GridLineSymbolProperties";
    private const string _xml_element_VerticalGridLineSymbolProperties = "VerticalGridLineSymbolProperties";

    /// <summary>
    /// These keys are used by both Serialize and Deserialize for JSON. They are the camel-case
    /// forms of the XML element names, so a rename here must keep the two methods in agreement or
    /// saved JSON will no longer load into the same field.
    /// </summary>
    private const string _json_property_title = "title";
    private const string _json_property_showTitle = "showTitle";
    private const string _json_property_useAutomaticTitle = "useAutomaticTitle";
    private const string _json_property_subTitle = "subTitle";
    private const string _json_property_showSubTitle = "showSubTitle";
    private const string _json_property_footer = "footer";
    private const string _json_property_showFooter = "showFooter";
    private const string _json_property_theme = "theme";
    private const string _json_property_paletteColorRamp = "paletteColorRamp";
    private const string _json_property_titleText = "titleText";
    private const string _json_property_subTitleText = "subTitleText";
    private const string _json_property_footerText = "footerText";
    private const string _json_property_backgroundSymbolProperties = "backgroundSymbolProperties";
    private const string _json_property_gridLineSymbolProperties = "gridLineSymbolProperties";
    private const string _json_property_verticalGridLineSymbolProperties = "verticalGridLineSymbolProperties";
    /// <summary>
    /// The title of the chart.
    /// </summary>
    public string Title
      {
        get { return _title; }
        // The field is assigned before RaisePropertyChanged runs, so a listener reading Title in
        // its handler sees the new value. The notification fires even when the new value equals
        // the old one, because there is no comparison first.
        set { _title = value; RaisePropertyChanged(_xml_element_Title); }
      }
     private string _title;
    /// <summary>
    /// Specifies if the chart should show the title.
    /// </summary>
    public bool ShowTitle
      {
        get { return _showTitle; }
        set { _showTitle = value; RaisePropertyChanged(_xml_element_ShowTitle); }
      }
     /// <summary>
     /// The field defaults to true, so a new object, or an XML document without a ShowTitle
     /// element, shows the title. The binary reader also passes true when reading this flag.
     /// </summary>
     private bool _showTitle = true;
    /// <summary>
    /// Specifies if the chart should attempts to generate a title based on displayed series and statistics.
    /// </summary>
    public bool UseAutomaticTitle
      {
        get { return _useAutomaticTitle; }
        set { _useAutomaticTitle = value; RaisePropertyChanged(_xml_element_UseAutomaticTitle); }
      }
     /// <summary>
     /// The field starts as true, like the three Show flags, so automatic title generation is on
     /// unless a stored form sets it off.
     /// </summary>
     private bool _useAutomaticTitle = true;
    /// <summary>
    /// The sub title of the chart.
    /// </summary>
    public string SubTitle
      {
        get { return _subTitle; }
        set { _subTitle = value; RaisePropertyChanged(_xml_element_SubTitle); }
      }
     private string _subTitle;
    /// <summary>
    /// Specifies if the chart should show the sub title.
    /// </summary>
    public bool ShowSubTitle
      {
        get { return _showSubTitle; }
        set { _showSubTitle = value; RaisePropertyChanged(_xml_element_ShowSubTitle); }
      }
     private bool _showSubTitle = true;
    /// <summary>
    /// The footer of the chart.
    /// </summary>
    public string Footer
      {
        get { return _footer; }
        set { _footer = value; RaisePropertyChanged(_xml_element_Footer); }
      }
     private string _footer;
    /// <summary>
    /// Specifies if the chart should show the footer.
    /// </summary>
    public bool ShowFooter
      {
        get { return _showFooter; }
        set { _showFooter = value; RaisePropertyChanged(_xml_element_ShowFooter); }
      }
     private bool _showFooter = true;
    /// <summary>
    /// The name of the theme used to render this chart document.
    /// </summary>
    public string Theme
      {
        get { return _theme; }
        set { _theme = value; RaisePropertyChanged(_xml_element_Theme); }
      }
     private string _theme;
    /// <summary>
    /// The color ramp used when creating a charts color palette.
    /// </summary>
    public CIMColorRamp PaletteColorRamp
      {
        get { return _paletteColorRamp; }
        set { _paletteColorRamp = value; RaisePropertyChanged(_xml_element_PaletteColorRamp); }
      }
     /// <summary>
     /// The field is null until a value is set or loaded. Serialize and WriteXmlElements pass it
     /// through as is, so the write helpers see a null reference for an unset ramp.
     /// </summary>
     private CIMColorRamp _paletteColorRamp;
    /// <summary>
    /// The text properties for the title.
    /// </summary>
    public CIMChartTextProperties TitleText
      {
        get { return _titleText; }
        set { _titleText = value; RaisePropertyChanged(_xml_element_TitleText); }
      }
     private CIMChartTextProperties _titleText;
    /// <summary>
    /// The text properties for the sub title.
    /// </summary>
    public CIMChartTextProperties SubTitleText
      {
        get { return _subTitleText; }
        set { _subTitleText = value; RaisePropertyChanged(_xml_element_SubTitleText); }
      }
     private CIMChartTextProperties _subTitleText;
    /// <summary>
    /// The text properties for the footer.
    /// </summary>
    public CIMChartTextProperties FooterText
      {
        get { return _footerText; }
        set { _footerText = value; RaisePropertyChanged(_xml_element_FooterText); }
      }
     private CIMChartTextProperties _footerText;
    /// <summary>
    /// The background symbol properties for the chart.
    /// </summary>
    public CIMChartFillSymbolProperties BackgroundSymbolProperties
      {
        get { return _backgroundSymbolProperties; }
        set { _backgroundSymbolProperties = value; RaisePropertyChanged(_xml_element_BackgroundSymbolProperties); }
      }
     private CIMChartFillSymbolProperties _backgroundSymbolProperties;
    /// <summary>
    /// The symbol used to draw the gridlines in both the horizontal and vertical orientations.
    /// </summary>
    public CIMChartLineSymbolProperties GridLineSymbolProperties
      {
        get { return _gridLineSymbolProperties; }
        set { _gridLineSymbolProperties = value; RaisePropertyChanged(_xml_element_GridLineSymbolProperties); }
      }
     private CIMChartLineSymbolProperties _gridLineSymbolProperties;
    /// <summary>
    /// The symbol used to draw the vertical gridlines.  This overrides the normal grid line symbol properties.
    /// </summary>
    public CIMChartLineSymbolProperties VerticalGridLineSymbolProperties
      {
        get { return _verticalGridLineSymbolProperties; }
        set { _verticalGridLineSymbolProperties = value; RaisePropertyChanged(_xml_element_VerticalGridLineSymbolProperties); }
      }
     /// <summary>
     /// This is stored independently of _gridLineSymbolProperties in every format. Any combining of
     /// the two happens outside this class, and nothing here copies one into the other.
     /// </summary>
     private CIMChartLineSymbolProperties _verticalGridLineSymbolProperties;
    /// <summary>
    /// CLSID for CIMChartGeneralProperties.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0x933a4499, 0x70c0, 0x4266, 0x9b, 0x1b, 0xee, 0xca, 0x6d, 0xd2, 0x7c, 0x18);
    /// <summary>
    /// Read CIM XML for the element just read with the reader.
    /// </summary>
    /// <param name="reader">The current reader.</param>
    /// <returns>True if the element was read, otherwise, false.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at the current element. Only when it declines
      // (returns false) are this class's names checked, so a name the base handles is never looked
      // at here.
      if (base.ReadXmlElement(reader))
        return true;
      // The names are compared by exact, case-sensitive string equality. For example, an element
      // named ShowTitle with content false sets _showTitle to false and returns true. An element
      // named showtitle matches nothing and falls through to the final false, which tells the
      // caller this class did not consume it.
      if (reader.Name == _xml_element_Title)
      {
        // The backing field is written instead of the Title property, so reading XML does not
        // raise a property-changed notification.
        _title = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_ShowTitle)
      {
        _showTitle = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_UseAutomaticTitle)
      {
        _useAutomaticTitle = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_SubTitle)
      {
        _subTitle = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_ShowSubTitle)
      {
        _showSubTitle = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_Footer)
      {
        _footer = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_ShowFooter)
      {
        _showFooter = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_Theme)
      {
        _theme = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_PaletteColorRamp)
      {
        // The nested CIM types (color ramp, text, fill and line symbol properties) are read with
        // ReadCIMElement, typed to the field. The plain string and bool values use
        // ReadBasicElement.
        _paletteColorRamp = XmlReaderExtensions.ReadCIMElement<CIMColorRamp>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_TitleText)
      {
        _titleText = XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_SubTitleText)
      {
        _subTitleText = XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_FooterText)
      {
        _footerText = XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_BackgroundSymbolProperties)
      {
        _backgroundSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartFillSymbolProperties>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_GridLineSymbolProperties)
      {
        _gridLineSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartLineSymbolProperties>(reader);
        return true;
      }
      else if (reader.Name == _xml_element_VerticalGridLineSymbolProperties)
      {
        _verticalGridLineSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartLineSymbolProperties>(reader);
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// Write CIM XML for the properties.
    /// </summary>
    /// <param name="writer">The current writer.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // The base elements are written first, then this class's fields in the order of the
      // constants. Every field is written on each call, whatever its value, since there is no
      // condition around any of the calls.
      base.WriteXmlElements(writer);
      // Each call passes the element name, the backing field and false as the final argument. The
      // same name is what ReadXmlElement matches, which lets the element round-trip.
      XmlWriterExtensions.WriteElement(writer, _xml_element_Title, _title, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_ShowTitle, _showTitle, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_UseAutomaticTitle, _useAutomaticTitle, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_SubTitle, _subTitle, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_ShowSubTitle, _showSubTitle, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Footer, _footer, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_ShowFooter, _showFooter, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Theme, _theme, false);
      // From here on the values are nested CIM objects rather than simple values. They go through
      // the same WriteElement helper, with the field passed directly, which may be null.
      XmlWriterExtensions.WriteElement(writer, _xml_element_PaletteColorRamp, _paletteColorRamp, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_TitleText, _titleText, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_SubTitleText, _subTitleText, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_FooterText, _footerText, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_BackgroundSymbolProperties, _backgroundSymbolProperties, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_GridLineSymbolProperties, _gridLineSymbolProperties, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_VerticalGridLineSymbolProperties, _verticalGridLineSymbolProperties, false);
    }

    /// <summary>
    /// Serialize to JSON.
    /// </summary>
    /// <param name="jObject">The CIM object as a JSON object.</param>
    /// <param name="settings">The serializer settings.</param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      // Base properties are added to the same JObject before this class's keys, so both share one
      // flat JSON object.
      base.Serialize(jObject, settings);
      // The string values (title, subTitle, footer, theme) are added with true and no settings
      // argument. The bool flags also pass the serializer settings, and the nested CIM objects use
      // AddCIMObjectProperty with the settings.
      jObject.AddValueProperty(_json_property_title, _title, true);
      jObject.AddValueProperty(_json_property_showTitle, _showTitle, true, settings);
      jObject.AddValueProperty(_json_property_useAutomaticTitle, _useAutomaticTitle, true, settings);
      jObject.AddValueProperty(_json_property_subTitle, _subTitle, true);
      jObject.AddValueProperty(_json_property_showSubTitle, _showSubTitle, true, settings);
      jObject.AddValueProperty(_json_property_footer, _footer, true);
      jObject.AddValueProperty(_json_property_showFooter, _showFooter, true, settings);
      jObject.AddValueProperty(_json_property_theme, _theme, true);
      // The seven nested objects are handed to AddCIMObjectProperty along with the settings, so
      // each is written under its key by that helper.
      jObject.AddCIMObjectProperty(_json_property_paletteColorRamp, _paletteColorRamp, settings);
      jObject.AddCIMObjectProperty(_json_property_titleText, _titleText, settings);
      jObject.AddCIMObjectProperty(_json_property_subTitleText, _subTitleText, settings);
      jObject.AddCIMObjectProperty(_json_property_footerText, _footerText, settings);
      jObject.AddCIMObjectProperty(_json_property_backgroundSymbolProperties, _backgroundSymbolProperties, settings);
      jObject.AddCIMObjectProperty(_json_property_gridLineSymbolProperties, _gridLineSymbolProperties, settings);
      jObject.AddCIMObjectProperty(_json_property_verticalGridLineSymbolProperties, _verticalGridLineSymbolProperties, settings);
    }
    /// <summary>
    /// Deserialize from JSON.
    /// </summary>
    /// <param name="jObject">The JSON object that provides the data for the CIM object.</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // The base reads its part of the same JObject first, then this class fills its fields by ref
      // from the keys written by Serialize.
      base.Deserialize(jObject, settings);
      // The fields are passed by ref, so the helper writes straight into the backing field and no
      // setter or change notification runs.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_title, ref _title);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_showTitle, ref _showTitle);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_useAutomaticTitle, ref _useAutomaticTitle);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_subTitle, ref _subTitle);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_showSubTitle, ref _showSubTitle);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_footer, ref _footer);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_showFooter, ref _showFooter);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember(jObject, _json_property_theme, ref _theme);
      // The nested objects take the deserialization settings, while the simple string and bool
      // members are read without them.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember(jObject, _json_property_paletteColorRamp, ref _paletteColorRamp, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember(jObject, _json_property_titleText, ref _titleText, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember(jObject, _json_property_subTitleText, ref _subTitleText, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember(jObject, _json_property_footerText, ref _footerText, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember(jObject, _json_property_backgroundSymbolProperties, ref _backgroundSymbolProperties, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember(jObject, _json_property_gridLineSymbolProperties, ref _gridLineSymbolProperties, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember(jObject, _json_property_verticalGridLineSymbolProperties, ref _verticalGridLineSymbolProperties, settings);
    }
    /// <summary>
    /// Create a CIMChartGeneralProperties from JSON.
    /// </summary>
    /// <param name="json">JSON formatted string</param>
    /// <param name="settings">Optional deserialization settings</param>
    public new static CIMChartGeneralProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // The new modifier hides the base class's static FromJson, so a call through this class
      // returns a CIMChartGeneralProperties without a cast. The JSON parsing itself is done by
      // JsonUtils.FromJson with the given settings, which may be null.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMChartGeneralProperties>(json, settings) ;
    }
    /// <summary>
    /// Serialize this CIMObject to JSON.
    /// </summary>
    /// <param name="settings">Optional serialization settings</param>
    /// <returns>JSON formatted string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // The current instance is passed to the shared JSON writer together with the optional
      // settings.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
        
    /// <summary>
    /// Clone this object.
    /// </summary>
    /// <returns>Clone of this CIM object.</returns>
    public new CIMChartGeneralProperties Clone()
    {
      // The new modifier hides the base Clone, so callers holding this type get a typed copy. The
      // copying is done by ProJsonUtils.Clone, typed to this class.
      return ProJsonUtils.Clone<CIMChartGeneralProperties>(this);
    }

    /// <summary>
    /// Read this object in binary form.
    /// </summary>
    /// <param name="reader">Reader for the binary data.</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // The base fields come first in the stream, matching Serialize, which also writes the base
      // fields before its own. After that, the fifteen fields here must be read in the same order
      // Serialize wrote them.
      base.Deserialize(reader);
      // Strings are read with a character-count size type, the same StringSizeType that Serialize
      // uses when writing them. Using a different size type on only one side would shift every
      // later read.
      _title = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The second argument is true for every flag, which matches the true initializers of the
      // bool fields.
      _showTitle = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _useAutomaticTitle = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _subTitle = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _showSubTitle = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _footer = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _showFooter = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _theme = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The as cast gives null when ReadCIMObject returns null or an object of another type, so a
      // mismatched entry leaves the field null rather than throwing.
      _paletteColorRamp = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _titleText = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
      _subTitleText = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
      _footerText = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
      _backgroundSymbolProperties = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
      _gridLineSymbolProperties = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
      _verticalGridLineSymbolProperties = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
    }
    /// <summary>
    /// Write this object in binary form.
    /// </summary>
    /// <param name="writer">Writer for the binary data.</param>
    /// <param name="writeCLSID">True if the object CLSID should be written.</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID leads the stream only when the caller asks for it. It identifies the concrete
      // class ahead of the field data.
      if (writeCLSID)
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      
      // The base is called with false for writeCLSID, since this method has already decided
      // whether a GUID is written. The base data then follows, ahead of this class's fields, the
      // same order Deserialize reads.
      base.Serialize(writer, false);
      // The order of writes below must stay identical to the reads in Deserialize(BinaryReader):
      // title, three flag and string pairs, theme, then the seven nested objects. Inserting or
      // moving one field would misalign every later field when reading.
      Internal.CIM.BinaryUtil.WriteString(_title, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteVariantBool(_showTitle, writer);
      Internal.CIM.BinaryUtil.WriteVariantBool(_useAutomaticTitle, writer);
      Internal.CIM.BinaryUtil.WriteString(_subTitle, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteVariantBool(_showSubTitle, writer);
      Internal.CIM.BinaryUtil.WriteString(_footer, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteVariantBool(_showFooter, writer);
      Internal.CIM.BinaryUtil.WriteString(_theme, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The nested objects are written with WriteCIMObject in the same sequence that Deserialize
      // reads them back with ReadCIMObject.
      Internal.CIM.BinaryUtil.WriteCIMObject(_paletteColorRamp, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_titleText, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_subTitleText, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_footerText, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_backgroundSymbolProperties, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_gridLineSymbolProperties, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_verticalGridLineSymbolProperties, writer);
    }
  }

}
