/*
 * Holds chart text styling and round-trips it through XML: fill and outline colors, font family,
 * italic flag, size, weight, case and three line decorations. Each property's setter raises a
 * change notification under the same name as its XML element, and the read and write overrides
 * cover the same ten elements. Reading assigns the fields directly, so a freshly read object
 * raises no notifications. Any element missing from the XML leaves its field at the starting
 * value.
 */
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartTextProperties : CIMObject
  {
    #region Constants
    private const string _xml_element_FontFillColor = "FontFillColor";
    private const string _xml_element_FontOutlineColor = "FontOutlineColor";
    private const string _xml_element_FontFamilyName = "FontFamilyName";
    private const string _xml_element_FontItalic = "FontItalic";
    private const string _xml_element_FontSize = "FontSize";
    private const string _xml_element_FontWeight = "FontWeight";
    private const string _xml_element_TextCase = "TextCase";
    private const string _xml_element_TextUnderline = "TextUnderline";
    private const string _xml_element_TextStrikethrough = "TextStrikethrough";
    private const string _xml_element_TextOverline = "TextOverline";
    #endregion
    #region Fields
    /// <summary>
    /// Colors are nested CIM objects and start null. They are read with ReadCIMElement rather than
    /// as plain values.
    /// </summary>
    private CIMColor _fontFillColor;
    private CIMColor _fontOutlineColor;
    private string _fontFamilyName;
    private bool _fontItalic;
    /// <summary>
    /// 12 is kept when the XML omits FontSize. A FontSize element that is present replaces it with
    /// whatever value it holds, including 0.
    /// </summary>
    private double _fontSize = 12;
    /// <summary>
    /// Normal is set explicitly as the starting weight, whereas TextCase starts at its enum type's
    /// default value.
    /// </summary>
    private ChartFontWeight _fontWeight = ChartFontWeight.Normal;
    private ChartTextCase _textCase;
    /// <summary>
    /// The three decoration flags are independent booleans, so any combination can be stored, such
    /// as underline and strikethrough together.
    /// </summary>
    private bool _textUnderline;
    private bool _textStrikethrough;
    private bool _textOverline;
    #endregion
    #region Properties
    public CIMColor FontFillColor
    {
      get { return _fontFillColor; }
      set
      {
        _fontFillColor = value;
        RaisePropertyChanged(_xml_element_FontFillColor);
      }
    }
    public CIMColor FontOutlineColor
    {
      get { return _fontOutlineColor; }
      set
      {
        _fontOutlineColor = value;
        RaisePropertyChanged(_xml_element_FontOutlineColor);
      }
    }
    public string FontFamilyName
    {
      get { return _fontFamilyName; }
      set
      {
        _fontFamilyName = value;
        RaisePropertyChanged(_xml_element_FontFamilyName);
      }
    }
    public bool FontItalic
    {
      get { return _fontItalic; }
      set
      {
        _fontItalic = value;
        RaisePropertyChanged(_xml_element_FontItalic);
      }
    }
    public double FontSize
    {
      get { return _fontSize; }
      set
      {
        _fontSize = value;
        RaisePropertyChanged(_xml_element_FontSize);
      }
    }
    public ChartFontWeight FontWeight
    {
      get { return _fontWeight; }
      set
      {
        _fontWeight = value;
        RaisePropertyChanged(_xml_element_FontWeight);
      }
    }
    public ChartTextCase TextCase
    {
      get { return _textCase; }
      set
      {
        _textCase = value;
        RaisePropertyChanged(_xml_element_TextCase);
      }
    }
    public bool TextUnderline
    {
      get { return _textUnderline; }
      set
      {
        _textUnderline = value;
        RaisePropertyChanged(_xml_element_TextUnderline);
      }
    }
    public bool TextStrikethrough
    {
      get { return _textStrikethrough; }
      set
      {
        _textStrikethrough = value;
        RaisePropertyChanged(_xml_element_TextStrikethrough);
      }
    }
    public bool TextOverline
    {
      get { return _textOverline; }
      set
      {
        _textOverline = value;
        RaisePropertyChanged(_xml_element_TextOverline);
      }
    }
    #endregion
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first chance at each element. Only names it declines reach the ten
      // checks below, and false is returned when none of them match.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_FontFillColor)
      {
        // A color element replaces the whole color object instead of merging into an existing one.
        _fontFillColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_FontOutlineColor)
      {
        _fontOutlineColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_FontFamilyName)
      {
        _fontFamilyName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_FontItalic)
      {
        _fontItalic = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_FontSize)
      {
        // Read as a double, so a fractional size such as 10.5 is kept rather than truncated.
        _fontSize = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_FontWeight)
      {
        // The weight and case enums are parsed through the same generic basic-element reader as
        // the booleans and numbers.
        _fontWeight = XmlReaderExtensions.ReadBasicElement<ChartFontWeight>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TextCase)
      {
        _textCase = XmlReaderExtensions.ReadBasicElement<ChartTextCase>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TextUnderline)
      {
        _textUnderline = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TextStrikethrough)
      {
        _textStrikethrough = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TextOverline)
      {
        _textOverline = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Output order is base elements, then the colors, then the font settings, then text case and
      // the decorations. Null colors and a null family name are passed to the writer unchanged.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FontFillColor, _fontFillColor, false);
      writer.WriteElement(_xml_element_FontOutlineColor, _fontOutlineColor, false);
      writer.WriteElement(_xml_element_FontFamilyName, _fontFamilyName, false);
      writer.WriteElement(_xml_element_FontItalic, _fontItalic, false);
      writer.WriteElement(_xml_element_FontSize, _fontSize, false);
      writer.WriteElement(_xml_element_FontWeight, _fontWeight, false);
      writer.WriteElement(_xml_element_TextCase, _textCase, false);
      writer.WriteElement(_xml_element_TextUnderline, _textUnderline, false);
      writer.WriteElement(_xml_element_TextStrikethrough, _textStrikethrough, false);
      writer.WriteElement(_xml_element_TextOverline, _textOverline, false);
    }
    #region Public members
    /// <summary>
    /// Builds a new text-properties object from an XML string. Fields absent from the string keep
    /// their starting values, such as size 12 and Normal weight.
    /// </summary>
    public static CIMChartTextProperties FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMChartTextProperties>(xml);
    }
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMChartTextProperties>(this);
    }
    #endregion
  }
}
