/*
 * Holds the complete set of text-symbol settings as private fields and converts them to and from
 * three serialized forms. The XML form goes through ReadXmlElement and WriteXmlElements, the JSON
 * form through the Serialize and Deserialize pair on a JObject, and a positional binary stream
 * through the BinaryReader and BinaryWriter pair. Public properties store a value and then raise a
 * change notification keyed by the matching XML element name, while every reader assigns fields
 * directly, so loading never raises notifications. Each path hands the stream or object to the
 * base class before handling this class's own members, so base data always comes first. The binary
 * reader and writer must visit the fields in the same order, because nothing in that format names
 * a value.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Extends CIMSymbol, and every serialization override here calls the base version before
  /// touching its own fields, so a change in the base class shifts where this class's data begins
  /// in every format.
  /// </summary>
  public class CIMTextSymbol : CIMSymbol
  {
    /// <summary>
    /// Static, get-only type identifier shared by all instances, which Serialize writes ahead of
    /// the binary payload when writeCLSID is true. Deserialize in this class never reads it, so a
    /// reader of the stream must consume the GUID before calling Deserialize.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x90D99063, 0x9086, 0x40BE, 0xA3, 0x27, 0x9F, 0x7E, 0xD7, 0x03, 0x6A, 0xCE);

    #region XML Names

    /// <summary>
    /// These names are used both as XML tag names and as the property name passed to
    /// RaisePropertyChanged, so renaming one changes the XML format and the notification name
    /// together. Each constant belongs to exactly one field. BillboardMode3D and Overprint come
    /// after the otherwise alphabetical list, and every reader and writer below also handles those
    /// two members last.
    /// </summary>
    private const string _xml_element_Angle = "Angle";
    private const string _xml_element_AngleX = "AngleX";
    private const string _xml_element_AngleY = "AngleY";
    private const string _xml_element_BlockProgression = "BlockProgression";
    private const string _xml_element_Callout = "Callout";
    private const string _xml_element_CompatibilityMode = "CompatibilityMode";
    private const string _xml_element_CountryISO = "CountryISO";
    private const string _xml_element_Depth3D = "Depth3D";
    private const string _xml_element_DrawGlyphsAsGeometry = "DrawGlyphsAsGeometry";
    private const string _xml_element_DrawSoftHyphen = "DrawSoftHyphen";
    private const string _xml_element_ExtrapolateBaselines = "ExtrapolateBaselines";
    private const string _xml_element_FlipAngle = "FlipAngle";
    private const string _xml_element_FontEffects = "FontEffects";
    private const string _xml_element_FontEncoding = "FontEncoding";
    private const string _xml_element_FontFamilyName = "FontFamilyName";
    private const string _xml_element_FontStyleName = "FontStyleName";
    private const string _xml_element_FontType = "FontType";
    private const string _xml_element_FontVariationSettings = "FontVariationSettings";
    private const string _xml_element_GlyphRotation = "GlyphRotation";
    private const string _xml_element_HaloSize = "HaloSize";
    private const string _xml_element_HaloSymbol = "HaloSymbol";
    private const string _xml_element_Height = "Height";
    private const string _xml_element_Hinting = "Hinting";
    private const string _xml_element_HorizontalAlignment = "HorizontalAlignment";
    private const string _xml_element_IndentAfter = "IndentAfter";
    private const string _xml_element_IndentBefore = "IndentBefore";
    private const string _xml_element_IndentFirstLine = "IndentFirstLine";
    private const string _xml_element_Kerning = "Kerning";
    private const string _xml_element_LanguageISO = "LanguageISO";
    private const string _xml_element_LetterSpacing = "LetterSpacing";
    private const string _xml_element_LetterWidth = "LetterWidth";
    private const string _xml_element_Ligatures = "Ligatures";
    private const string _xml_element_LineGap = "LineGap";
    private const string _xml_element_LineGapType = "LineGapType";
    private const string _xml_element_OffsetX = "OffsetX";
    private const string _xml_element_OffsetY = "OffsetY";
    private const string _xml_element_OffsetZ = "OffsetZ";
    private const string _xml_element_ShadowColor = "ShadowColor";
    private const string _xml_element_ShadowOffsetX = "ShadowOffsetX";
    private const string _xml_element_ShadowOffsetY = "ShadowOffsetY";
    private const string _xml_element_SmallCaps = "SmallCaps";
    private const string _xml_element_Strikethrough = "Strikethrough";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Symbol3DProperties = "Symbol3DProperties";
    private const string _xml_element_TextCase = "TextCase";
    private const string _xml_element_TextDirection = "TextDirection";
    private const string _xml_element_Underline = "Underline";
    private const string _xml_element_VerticalAlignment = "VerticalAlignment";
    private const string _xml_element_VerticalGlyphOrientation = "VerticalGlyphOrientation";
    private const string _xml_element_WordSpacing = "WordSpacing";
    private const string _xml_element_BillboardMode3D = "BillboardMode3D";
    private const string _xml_element_Overprint = "Overprint";

    #endregion

    #region JSON Names

    /// <summary>
    /// These are the camelCase property names for the JSON form, one for each XML name above. They
    /// are separate constants from the XML names, so a new or renamed member must be added in both
    /// regions for the two formats to cover the same members.
    /// </summary>
    private const string _json_property_angle = "angle";
    private const string _json_property_angleX = "angleX";
    private const string _json_property_angleY = "angleY";
    private const string _json_property_blockProgression = "blockProgression";
    private const string _json_property_callout = "callout";
    private const string _json_property_compatibilityMode = "compatibilityMode";
    private const string _json_property_countryISO = "countryISO";
    private const string _json_property_depth3D = "depth3D";
    private const string _json_property_drawGlyphsAsGeometry = "drawGlyphsAsGeometry";
    private const string _json_property_drawSoftHyphen = "drawSoftHyphen";
    private const string _json_property_extrapolateBaselines = "extrapolateBaselines";
    private const string _json_property_flipAngle = "flipAngle";
    private const string _json_property_fontEffects = "fontEffects";
    private const string _json_property_fontEncoding = "fontEncoding";
    private const string _json_property_fontFamilyName = "fontFamilyName";
    private const string _json_property_fontStyleName = "fontStyleName";
    private const string _json_property_fontType = "fontType";
    private const string _json_property_fontVariationSettings = "fontVariationSettings";
    private const string _json_property_glyphRotation = "glyphRotation";
    private const string _json_property_haloSize = "haloSize";
    private const string _json_property_haloSymbol = "haloSymbol";
    private const string _json_property_height = "height";
    private const string _json_property_hinting = "hinting";
    private const string _json_property_horizontalAlignment = "horizontalAlignment";
    private const string _json_property_indentAfter = "indentAfter";
    private const string _json_property_indentBefore = "indentBefore";
    private const string _json_property_indentFirstLine = "indentFirstLine";
    private const string _json_property_kerning = "kerning";
    private const string _json_property_languageISO = "languageISO";
    private const string _json_property_letterSpacing = "letterSpacing";
    private const string _json_property_letterWidth = "letterWidth";
    private const string _json_property_ligatures = "ligatures";
    private const string _json_property_lineGap = "lineGap";
    private const string _json_property_lineGapType = "lineGapType";
    private const string _json_property_offsetX = "offsetX";
    private const string _json_property_offsetY = "offsetY";
    private const string _json_property_offsetZ = "offsetZ";
    private const string _json_property_shadowColor = "shadowColor";
    private const string _json_property_shadowOffsetX = "shadowOffsetX";
    private const string _json_property_shadowOffsetY = "shadowOffsetY";
    private const string _json_property_smallCaps = "smallCaps";
    private const string _json_property_strikethrough = "strikethrough";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_symbol3DProperties = "symbol3DProperties";
    private const string _json_property_textCase = "textCase";
    private const string _json_property_textDirection = "textDirection";
    private const string _json_property_underline = "underline";
    private const string _json_property_verticalAlignment = "verticalAlignment";
    private const string _json_property_verticalGlyphOrientation = "verticalGlyphOrientation";
    private const string _json_property_wordSpacing = "wordSpacing";
    private const string _json_property_billboardMode3D = "billboardMode3D";
    private const string _json_property_overprint = "overprint";

    #endregion

    /// <summary>
    /// These are the backing fields for every public property. A field without an initializer
    /// starts at the language default: 0.0, false, null, or the enum value 0. A fresh instance
    /// carries those values into any serializer until a property is set or a reader fills the
    /// field.
    /// </summary>
    private double _angle;
    private double _angleX;
    private double _angleY;
    private CIMFontVariation[] _fontVariationSettings;
    /// <summary>
    /// _haloSize starts at 1.0, and JSON Serialize passes the same 1.0 to AddValueProperty. If
    /// either number changes, the other should change with it.
    /// </summary>
    private double _haloSize = 1.0;
    private CIMPolygonSymbol _haloSymbol;
    /// <summary>
    /// _height starts at 10.0, which is the same value JSON Serialize passes for height. If an XML
    /// input has no Height element, the value stays 10.0, because ReadXmlElement assigns only the
    /// fields whose element it actually meets.
    /// </summary>
    private double _height = 10.0;
    private double _offsetX;
    private double _offsetY;
    private double _offsetZ;
    private CIMColor _shadowColor;
    private double _shadowOffsetX;
    private double _shadowOffsetY;
    private CIMPolygonSymbol _symbol;
    private CIM3DSymbolProperties _symbol3DProperties;
    /// <summary>
    /// Enum members are always written to JSON through ToString(), so an initializer such as Bottom
    /// matters in two cases: for instances that were never assigned or loaded, and for XML input
    /// that lacks a VerticalAlignment element.
    /// </summary>
    private VerticalAlignment _verticalAlignment = VerticalAlignment.Bottom;
    /// <summary>
    /// The integer literal 100 converts to the double 100.0, which is the value JSON Serialize
    /// passes for wordSpacing. The two therefore agree even though they are written differently.
    /// </summary>
    private double _wordSpacing = 100;
    private CIMCallout _callout;
    private bool _compatibilityMode;
    private string _countryISO;
    /// <summary>
    /// _depth3D starts at 1.0, and JSON Serialize passes the same 1.0 for depth3D.
    /// </summary>
    private double _depth3D = 1.0;
    private bool _drawGlyphsAsGeometry;
    private bool _drawSoftHyphen;
    /// <summary>
    /// _extrapolateBaselines starts true, and JSON Serialize passes true as its default argument
    /// for this flag. Most other flags start false and pass false.
    /// </summary>
    private bool _extrapolateBaselines = true;
    /// <summary>
    /// _fontEncoding starts at Unicode and _hinting at Default. Like every enum here, both are
    /// written to JSON unconditionally as names, so these initializers have no effect on what JSON
    /// output contains.
    /// </summary>
    private FontEncoding _fontEncoding = FontEncoding.Unicode;
    private GlyphHinting _hinting = GlyphHinting.Default;
    /// <summary>
    /// _kerning and _ligatures start true, matching the true that JSON Serialize passes for each of
    /// them.
    /// </summary>
    private bool _kerning = true;
    private bool _ligatures = true;
    private LineGapType _lineGapType;
    private bool _smallCaps;
    private TextReadingDirection _textDirection;
    private bool _underline;
    private string _fontFamilyName;
    private string _fontStyleName;
    private FontType _fontType;
    private double _flipAngle;
    private FontEffects _fontEffects;
    private BlockProgression _blockProgression;
    private double _glyphRotation;
    private HorizontalAlignment _horizontalAlignment;
    private double _indentAfter;
    private double _indentBefore;
    private double _indentFirstLine;
    private string _languageISO;
    private VerticalGlyphOrientation _verticalGlyphOrientation;
    private double _letterSpacing;
    /// <summary>
    /// _letterWidth starts at 100.0, while _letterSpacing starts at 0.0. JSON Serialize passes the
    /// same pair of numbers, 100.0 and 0.0, for these two members.
    /// </summary>
    private double _letterWidth = 100.0;
    private double _lineGap;
    private bool _strikethrough;
    private TextCase _textCase;
    /// <summary>
    /// _billboardMode3D starts at FaceNearPlane instead of the enum's zero value. A binary read
    /// overwrites it, and so does an XML input that contains a BillboardMode3D element.
    /// </summary>
    private BillboardMode _billboardMode3D = BillboardMode.FaceNearPlane;
    private bool _overprint;

    #region Accessors

    /// <summary>
    /// Every property below follows one pattern: the setter stores the value and then calls
    /// RaisePropertyChanged with the XML element constant. There is no equality check, so assigning
    /// the current value again still raises a notification. Assign through the property when
    /// listeners need to hear about a change; the serializers write the field directly and raise
    /// nothing.
    /// </summary>
    public double Angle
    {
      get => _angle;
      set
      {
        this._angle = value;
        this.RaisePropertyChanged(_xml_element_Angle);
      }
    }

    public double AngleX
    {
      get => _angleX;
      set
      {
        this._angleX = value;
        this.RaisePropertyChanged(_xml_element_AngleX);
      }
    }

    public double AngleY
    {
      get => _angleY;
      set
      {
        this._angleY = value;
        this.RaisePropertyChanged(_xml_element_AngleY);
      }
    }

    public BlockProgression BlockProgression
    {
      get => _blockProgression;
      set
      {
        this._blockProgression = value;
        this.RaisePropertyChanged(_xml_element_BlockProgression);
      }
    }

    /// <summary>
    /// The setter keeps the reference it is given. Later edits made directly on that CIMCallout
    /// object do not pass through this setter, so this symbol raises no notification for them. The
    /// setter has no null check, so null can be assigned.
    /// </summary>
    public CIMCallout Callout
    {
      get => _callout;
      set
      {
        this._callout = value;
        this.RaisePropertyChanged(_xml_element_Callout);
      }
    }

    public bool CompatibilityMode
    {
      get => _compatibilityMode;
      set
      {
        this._compatibilityMode = value;
        this.RaisePropertyChanged(_xml_element_CompatibilityMode);
      }
    }

    public string CountryISO
    {
      get => _countryISO;
      set
      {
        this._countryISO = value;
        this.RaisePropertyChanged(_xml_element_CountryISO);
      }
    }

    public double Depth3D
    {
      get => _depth3D;
      set
      {
        this._depth3D = value;
        this.RaisePropertyChanged(_xml_element_Depth3D);
      }
    }

    public bool DrawGlyphsAsGeometry
    {
      get => _drawGlyphsAsGeometry;
      set
      {
        this._drawGlyphsAsGeometry = value;
        this.RaisePropertyChanged(_xml_element_DrawGlyphsAsGeometry);
      }
    }

    public bool DrawSoftHyphen
    {
      get => _drawSoftHyphen;
      set
      {
        this._drawSoftHyphen = value;
        this.RaisePropertyChanged(_xml_element_DrawSoftHyphen);
      }
    }

    public bool ExtrapolateBaselines
    {
      get => _extrapolateBaselines;
      set
      {
        this._extrapolateBaselines = value;
        this.RaisePropertyChanged(_xml_element_ExtrapolateBaselines);
      }
    }

    public double FlipAngle
    {
      get => _flipAngle;
      set
      {
        this._flipAngle = value;
        this.RaisePropertyChanged(_xml_element_FlipAngle);
      }
    }

    public FontEffects FontEffects
    {
      get => _fontEffects;
      set
      {
        this._fontEffects = value;
        this.RaisePropertyChanged(_xml_element_FontEffects);
      }
    }

    public FontEncoding FontEncoding
    {
      get => _fontEncoding;
      set
      {
        this._fontEncoding = value;
        this.RaisePropertyChanged(_xml_element_FontEncoding);
      }
    }

    public string FontFamilyName
    {
      get => _fontFamilyName;
      set
      {
        this._fontFamilyName = value;
        this.RaisePropertyChanged(_xml_element_FontFamilyName);
      }
    }

    public string FontStyleName
    {
      get => _fontStyleName;
      set
      {
        this._fontStyleName = value;
        this.RaisePropertyChanged(_xml_element_FontStyleName);
      }
    }

    public FontType FontType
    {
      get => _fontType;
      set
      {
        this._fontType = value;
        this.RaisePropertyChanged(_xml_element_FontType);
      }
    }

    /// <summary>
    /// The array reference is stored as passed. Replacing an element inside the array does not call
    /// this setter, so only assigning a whole new array raises the notification. Null is accepted
    /// and reaches every serializer as it is.
    /// </summary>
    public CIMFontVariation[] FontVariationSettings
    {
      get => _fontVariationSettings;
      set
      {
        this._fontVariationSettings = value;
        this.RaisePropertyChanged(_xml_element_FontVariationSettings);
      }
    }

    public double GlyphRotation
    {
      get => _glyphRotation;
      set
      {
        this._glyphRotation = value;
        this.RaisePropertyChanged(_xml_element_GlyphRotation);
      }
    }

    public double HaloSize
    {
      get => _haloSize;
      set
      {
        this._haloSize = value;
        this.RaisePropertyChanged(_xml_element_HaloSize);
      }
    }

    /// <summary>
    /// HaloSymbol and Symbol have the same CIMPolygonSymbol type, so nothing but the property name
    /// keeps callers from swapping them. The serializers also handle them with identical calls at
    /// different positions.
    /// </summary>
    public CIMPolygonSymbol HaloSymbol
    {
      get => _haloSymbol;
      set
      {
        this._haloSymbol = value;
        this.RaisePropertyChanged(_xml_element_HaloSymbol);
      }
    }

    public double Height
    {
      get => _height;
      set
      {
        this._height = value;
        this.RaisePropertyChanged(_xml_element_Height);
      }
    }

    public GlyphHinting Hinting
    {
      get => _hinting;
      set
      {
        this._hinting = value;
        this.RaisePropertyChanged(_xml_element_Hinting);
      }
    }

    public HorizontalAlignment HorizontalAlignment
    {
      get => _horizontalAlignment;
      set
      {
        this._horizontalAlignment = value;
        this.RaisePropertyChanged(_xml_element_HorizontalAlignment);
      }
    }

    public double IndentAfter
    {
      get => _indentAfter;
      set
      {
        this._indentAfter = value;
        this.RaisePropertyChanged(_xml_element_IndentAfter);
      }
    }

    public double IndentBefore
    {
      get => _indentBefore;
      set
      {
        this._indentBefore = value;
        this.RaisePropertyChanged(_xml_element_IndentBefore);
      }
    }

    public double IndentFirstLine
    {
      get => _indentFirstLine;
      set
      {
        this._indentFirstLine = value;
        this.RaisePropertyChanged(_xml_element_IndentFirstLine);
      }
    }

    public bool Kerning
    {
      get => _kerning;
      set
      {
        this._kerning = value;
        this.RaisePropertyChanged(_xml_element_Kerning);
      }
    }

    public string LanguageISO
    {
      get => _languageISO;
      set
      {
        this._languageISO = value;
        this.RaisePropertyChanged(_xml_element_LanguageISO);
      }
    }

    public double LetterSpacing
    {
      get => _letterSpacing;
      set
      {
        this._letterSpacing = value;
        this.RaisePropertyChanged(_xml_element_LetterSpacing);
      }
    }

    public double LetterWidth
    {
      get => _letterWidth;
      set
      {
        this._letterWidth = value;
        this.RaisePropertyChanged(_xml_element_LetterWidth);
      }
    }

    public bool Ligatures
    {
      get => _ligatures;
      set
      {
        this._ligatures = value;
        this.RaisePropertyChanged(_xml_element_Ligatures);
      }
    }

    public double LineGap
    {
      get => _lineGap;
      set
      {
        this._lineGap = value;
        this.RaisePropertyChanged(_xml_element_LineGap);
      }
    }

    public LineGapType LineGapType
    {
      get => _lineGapType;
      set
      {
        this._lineGapType = value;
        this.RaisePropertyChanged(_xml_element_LineGapType);
      }
    }

    public double OffsetX
    {
      get => _offsetX;
      set
      {
        this._offsetX = value;
        this.RaisePropertyChanged(_xml_element_OffsetX);
      }
    }

    public double OffsetY
    {
      get => _offsetY;
      set
      {
        this._offsetY = value;
        this.RaisePropertyChanged(_xml_element_OffsetY);
      }
    }

    public double OffsetZ
    {
      get => _offsetZ;
      set
      {
        this._offsetZ = value;
        this.RaisePropertyChanged(_xml_element_OffsetZ);
      }
    }

    /// <summary>
    /// The color reference is kept as given. In JSON loading, this field is filled differently from
    /// its neighbours; see the shadowColor line in Deserialize.
    /// </summary>
    public CIMColor ShadowColor
    {
      get => _shadowColor;
      set
      {
        this._shadowColor = value;
        this.RaisePropertyChanged(_xml_element_ShadowColor);
      }
    }

    public double ShadowOffsetX
    {
      get => _shadowOffsetX;
      set
      {
        this._shadowOffsetX = value;
        this.RaisePropertyChanged(_xml_element_ShadowOffsetX);
      }
    }

    public double ShadowOffsetY
    {
      get => _shadowOffsetY;
      set
      {
        this._shadowOffsetY = value;
        this.RaisePropertyChanged(_xml_element_ShadowOffsetY);
      }
    }

    public bool SmallCaps
    {
      get => _smallCaps;
      set
      {
        this._smallCaps = value;
        this.RaisePropertyChanged(_xml_element_SmallCaps);
      }
    }

    public bool Strikethrough
    {
      get => _strikethrough;
      set
      {
        this._strikethrough = value;
        this.RaisePropertyChanged(_xml_element_Strikethrough);
      }
    }

    public CIMPolygonSymbol Symbol
    {
      get => _symbol;
      set
      {
        this._symbol = value;
        this.RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    public CIM3DSymbolProperties Symbol3DProperties
    {
      get => _symbol3DProperties;
      set
      {
        this._symbol3DProperties = value;
        this.RaisePropertyChanged(_xml_element_Symbol3DProperties);
      }
    }

    public TextCase TextCase
    {
      get => _textCase;
      set
      {
        this._textCase = value;
        this.RaisePropertyChanged(_xml_element_TextCase);
      }
    }

    public TextReadingDirection TextDirection
    {
      get => _textDirection;
      set
      {
        this._textDirection = value;
        this.RaisePropertyChanged(_xml_element_TextDirection);
      }
    }

    public bool Underline
    {
      get => _underline;
      set
      {
        this._underline = value;
        this.RaisePropertyChanged(_xml_element_Underline);
      }
    }

    public VerticalAlignment VerticalAlignment
    {
      get => _verticalAlignment;
      set
      {
        this._verticalAlignment = value;
        this.RaisePropertyChanged(_xml_element_VerticalAlignment);
      }
    }

    public VerticalGlyphOrientation VerticalGlyphOrientation
    {
      get => _verticalGlyphOrientation;
      set
      {
        this._verticalGlyphOrientation = value;
        this.RaisePropertyChanged(_xml_element_VerticalGlyphOrientation);
      }
    }

    public double WordSpacing
    {
      get => _wordSpacing;
      set
      {
        this._wordSpacing = value;
        this.RaisePropertyChanged(_xml_element_WordSpacing);
      }
    }

    public BillboardMode BillboardMode3D
    {
      get => _billboardMode3D;
      set
      {
        this._billboardMode3D = value;
        this.RaisePropertyChanged(_xml_element_BillboardMode3D);
      }
    }

    public bool Overprint
    {
      get => _overprint;
      set
      {
        this._overprint = value;
        this.RaisePropertyChanged(_xml_element_Overprint);
      }
    }

    #endregion

    /// <summary>
    /// This method is called with the reader on one child element, and the base class gets first
    /// claim on it. Only if the base returns false are this class's names tried. Each test is an
    /// exact, case-sensitive string comparison on reader.Name, and the first match reads the value
    /// into its field and returns true. Plain values go through ReadBasicElement&lt;T&gt; using the
    /// field's type, nested symbols and colors through ReadCIMElement&lt;T&gt;, and the variation
    /// settings through ReadCIMArrayElement.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base members are matched first, so a base element with the same name as one of the
      // constants here would be taken by the base and never reach these branches.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Angle)
      {
        _angle = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_AngleX)
      {
        _angleX = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_AngleY)
      {
        _angleY = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_BlockProgression)
      {
        _blockProgression = reader.ReadBasicElement<BlockProgression>();
        return true;
      }
      if (reader.Name == _xml_element_Callout)
      {
        // A nested CIM object is read as a whole sub-element of the expected type. The field is
        // replaced by the new object rather than merged with the previous one.
        _callout = reader.ReadCIMElement<CIMCallout>();
        return true;
      }
      if (reader.Name == _xml_element_CompatibilityMode)
      {
        _compatibilityMode = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_CountryISO)
      {
        _countryISO = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Depth3D)
      {
        _depth3D = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_DrawGlyphsAsGeometry)
      {
        _drawGlyphsAsGeometry = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DrawSoftHyphen)
      {
        _drawSoftHyphen = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ExtrapolateBaselines)
      {
        _extrapolateBaselines = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_FlipAngle)
      {
        _flipAngle = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_FontEffects)
      {
        _fontEffects = reader.ReadBasicElement<FontEffects>();
        return true;
      }
      if (reader.Name == _xml_element_FontEncoding)
      {
        _fontEncoding = reader.ReadBasicElement<FontEncoding>();
        return true;
      }
      if (reader.Name == _xml_element_FontFamilyName)
      {
        _fontFamilyName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_FontStyleName)
      {
        _fontStyleName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_FontType)
      {
        _fontType = reader.ReadBasicElement<FontType>();
        return true;
      }
      if (reader.Name == _xml_element_FontVariationSettings)
      {
        // The variation settings are the only array member, and they are read with the array form
        // that pairs with WriteArrayElement in WriteXmlElements.
        _fontVariationSettings = reader.ReadCIMArrayElement<CIMFontVariation>();
        return true;
      }
      if (reader.Name == _xml_element_GlyphRotation)
      {
        _glyphRotation = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_HaloSize)
      {
        _haloSize = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_HaloSymbol)
      {
        _haloSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Hinting)
      {
        _hinting = reader.ReadBasicElement<GlyphHinting>();
        return true;
      }
      if (reader.Name == _xml_element_HorizontalAlignment)
      {
        _horizontalAlignment = reader.ReadBasicElement<HorizontalAlignment>();
        return true;
      }
      if (reader.Name == _xml_element_IndentAfter)
      {
        _indentAfter = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_IndentBefore)
      {
        _indentBefore = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_IndentFirstLine)
      {
        _indentFirstLine = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Kerning)
      {
        _kerning = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_LanguageISO)
      {
        _languageISO = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_LetterSpacing)
      {
        _letterSpacing = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_LetterWidth)
      {
        _letterWidth = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Ligatures)
      {
        _ligatures = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_LineGap)
      {
        _lineGap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_LineGapType)
      {
        _lineGapType = reader.ReadBasicElement<LineGapType>();
        return true;
      }
      if (reader.Name == _xml_element_OffsetX)
      {
        _offsetX = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_OffsetY)
      {
        _offsetY = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_OffsetZ)
      {
        _offsetZ = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ShadowColor)
      {
        _shadowColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_ShadowOffsetX)
      {
        _shadowOffsetX = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ShadowOffsetY)
      {
        _shadowOffsetY = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_SmallCaps)
      {
        _smallCaps = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Strikethrough)
      {
        _strikethrough = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMPolygonSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_Symbol3DProperties)
      {
        _symbol3DProperties = reader.ReadCIMElement<CIM3DSymbolProperties>();
        return true;
      }
      if (reader.Name == _xml_element_TextCase)
      {
        _textCase = reader.ReadBasicElement<TextCase>();
        return true;
      }
      if (reader.Name == _xml_element_TextDirection)
      {
        _textDirection = reader.ReadBasicElement<TextReadingDirection>();
        return true;
      }
      if (reader.Name == _xml_element_Underline)
      {
        _underline = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalAlignment)
      {
        _verticalAlignment = reader.ReadBasicElement<VerticalAlignment>();
        return true;
      }
      if (reader.Name == _xml_element_VerticalGlyphOrientation)
      {
        _verticalGlyphOrientation = reader.ReadBasicElement<VerticalGlyphOrientation>();
        return true;
      }
      if (reader.Name == _xml_element_WordSpacing)
      {
        _wordSpacing = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_BillboardMode3D)
      {
        _billboardMode3D = reader.ReadBasicElement<BillboardMode>();
        return true;
      }
      if (reader.Name == _xml_element_Overprint)
      {
        _overprint = reader.ReadBasicElement<bool>();
        return true;
      }

      // Returning false tells the caller that the element belongs to neither this class nor its
      // base. No field is touched in that case, so fields whose elements never appear keep their
      // initializer values, such as 10.0 for Height.
      return false;
    }

    /// <summary>
    /// This method writes the base elements first and then calls a writer for each field of this
    /// class in a fixed order, without checking for default values. The order matches the branch
    /// order in ReadXmlElement. That reader matches by name, so it would accept the elements in any
    /// order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Angle is the first element after the base elements. The members then follow in the same
      // sequence that the JSON and binary paths use, which keeps all three forms easy to compare
      // side by side.
      writer.WriteElement(_xml_element_Angle, _angle);
      writer.WriteElement(_xml_element_AngleX, _angleX);
      writer.WriteElement(_xml_element_AngleY, _angleY);
      writer.WriteElement(_xml_element_BlockProgression, _blockProgression);
      writer.WriteElement(_xml_element_Callout, _callout);
      writer.WriteElement(_xml_element_CompatibilityMode, _compatibilityMode);
      writer.WriteElement(_xml_element_CountryISO, _countryISO);
      writer.WriteElement(_xml_element_Depth3D, _depth3D);
      writer.WriteElement(_xml_element_DrawGlyphsAsGeometry, _drawGlyphsAsGeometry);
      writer.WriteElement(_xml_element_DrawSoftHyphen, _drawSoftHyphen);
      writer.WriteElement(_xml_element_ExtrapolateBaselines, _extrapolateBaselines);
      writer.WriteElement(_xml_element_FlipAngle, _flipAngle);
      writer.WriteElement(_xml_element_FontEffects, _fontEffects);
      writer.WriteElement(_xml_element_FontEncoding, _fontEncoding);
      writer.WriteElement(_xml_element_FontFamilyName, _fontFamilyName);
      writer.WriteElement(_xml_element_FontStyleName, _fontStyleName);
      writer.WriteElement(_xml_element_FontType, _fontType);
      // FontVariationSettings pairs with ReadCIMArrayElement in the reader. If the way this member
      // is stored changes, the reader and writer must be changed together.
      writer.WriteArrayElement(_xml_element_FontVariationSettings, _fontVariationSettings);
      writer.WriteElement(_xml_element_GlyphRotation, _glyphRotation);
      writer.WriteElement(_xml_element_HaloSize, _haloSize);
      writer.WriteElement(_xml_element_HaloSymbol, _haloSymbol);
      writer.WriteElement(_xml_element_Height, _height);
      writer.WriteElement(_xml_element_Hinting, _hinting);
      writer.WriteElement(_xml_element_HorizontalAlignment, _horizontalAlignment);
      writer.WriteElement(_xml_element_IndentAfter, _indentAfter);
      writer.WriteElement(_xml_element_IndentBefore, _indentBefore);
      writer.WriteElement(_xml_element_IndentFirstLine, _indentFirstLine);
      writer.WriteElement(_xml_element_Kerning, _kerning);
      writer.WriteElement(_xml_element_LanguageISO, _languageISO);
      writer.WriteElement(_xml_element_LetterSpacing, _letterSpacing);
      writer.WriteElement(_xml_element_LetterWidth, _letterWidth);
      writer.WriteElement(_xml_element_Ligatures, _ligatures);
      writer.WriteElement(_xml_element_LineGap, _lineGap);
      writer.WriteElement(_xml_element_LineGapType, _lineGapType);
      writer.WriteElement(_xml_element_OffsetX, _offsetX);
      writer.WriteElement(_xml_element_OffsetY, _offsetY);
      writer.WriteElement(_xml_element_OffsetZ, _offsetZ);
      writer.WriteElement(_xml_element_ShadowColor, _shadowColor);
      writer.WriteElement(_xml_element_ShadowOffsetX, _shadowOffsetX);
      writer.WriteElement(_xml_element_ShadowOffsetY, _shadowOffsetY);
      writer.WriteElement(_xml_element_SmallCaps, _smallCaps);
      writer.WriteElement(_xml_element_Strikethrough, _strikethrough);
      writer.WriteElement(_xml_element_Symbol, _symbol);
      writer.WriteElement(_xml_element_Symbol3DProperties, _symbol3DProperties);
      writer.WriteElement(_xml_element_TextCase, _textCase);
      writer.WriteElement(_xml_element_TextDirection, _textDirection);
      writer.WriteElement(_xml_element_Underline, _underline);
      writer.WriteElement(_xml_element_VerticalAlignment, _verticalAlignment);
      writer.WriteElement(_xml_element_VerticalGlyphOrientation, _verticalGlyphOrientation);
      writer.WriteElement(_xml_element_WordSpacing, _wordSpacing);
      writer.WriteElement(_xml_element_BillboardMode3D, _billboardMode3D);
      // Overprint is the last element this class writes, matching its place at the end of the
      // reader's branches and of both other formats.
      writer.WriteElement(_xml_element_Overprint, _overprint);
    }

    #region JSON Serialization

    /// <summary>
    /// This method fills the given JObject after the base class has added its members. Numeric and
    /// boolean members go through AddValueProperty with a default argument equal to the field's
    /// initializer: 0.0, 1.0, 10.0 or 100.0 for numbers, and false or true for flags. Nested CIM
    /// objects go through AddCIMObjectProperty, and the variation settings go through
    /// AddCIMObjectArrayProperty.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The angles, offsets, indents and spacings without initializers pass 0.0, the language
      // default they start with, as their default argument.
      jObject.AddValueProperty(_json_property_angle, _angle, 0.0, settings);
      jObject.AddValueProperty(_json_property_angleX, _angleX, 0.0, settings);
      jObject.AddValueProperty(_json_property_angleY, _angleY, 0.0, settings);
      // Enum members are assigned straight into the JObject as their ToString() names, without the
      // settings or a default argument, so they appear for every instance. A value with no named
      // member turns into its number as text.
      jObject[_json_property_blockProgression] = _blockProgression.ToString();
      jObject.AddCIMObjectProperty(_json_property_callout, _callout, settings);
      jObject.AddValueProperty(_json_property_compatibilityMode, _compatibilityMode, false, settings);
      // The string members (country, language, font family and font style) pass a literal true
      // instead of settings, so the serialization settings are not handed to this call for them.
      jObject.AddValueProperty(_json_property_countryISO, _countryISO, true);
      jObject.AddValueProperty(_json_property_depth3D, _depth3D, 1.0, settings);
      jObject.AddValueProperty(_json_property_drawGlyphsAsGeometry, _drawGlyphsAsGeometry, false, settings);
      jObject.AddValueProperty(_json_property_drawSoftHyphen, _drawSoftHyphen, false, settings);
      jObject.AddValueProperty(_json_property_extrapolateBaselines, _extrapolateBaselines, true, settings);
      jObject.AddValueProperty(_json_property_flipAngle, _flipAngle, 0.0, settings);
      jObject[_json_property_fontEffects] = _fontEffects.ToString();
      jObject[_json_property_fontEncoding] = _fontEncoding.ToString();
      jObject.AddValueProperty(_json_property_fontFamilyName, _fontFamilyName, true);
      jObject.AddValueProperty(_json_property_fontStyleName, _fontStyleName, true);
      jObject[_json_property_fontType] = _fontType.ToString();
      // The variation settings array receives settings, like the nested objects, so its elements
      // are written under the same settings as this symbol.
      jObject.AddCIMObjectArrayProperty(_json_property_fontVariationSettings, _fontVariationSettings, settings);
      jObject.AddValueProperty(_json_property_glyphRotation, _glyphRotation, 0.0, settings);
      jObject.AddValueProperty(_json_property_haloSize, _haloSize, 1.0, settings);
      jObject.AddCIMObjectProperty(_json_property_haloSymbol, _haloSymbol, settings);
      jObject.AddValueProperty(_json_property_height, _height, 10.0, settings);
      jObject[_json_property_hinting] = _hinting.ToString();
      jObject[_json_property_horizontalAlignment] = _horizontalAlignment.ToString();
      jObject.AddValueProperty(_json_property_indentAfter, _indentAfter, 0.0, settings);
      jObject.AddValueProperty(_json_property_indentBefore, _indentBefore, 0.0, settings);
      jObject.AddValueProperty(_json_property_indentFirstLine, _indentFirstLine, 0.0, settings);
      jObject.AddValueProperty(_json_property_kerning, _kerning, true, settings);
      jObject.AddValueProperty(_json_property_languageISO, _languageISO, true);
      jObject.AddValueProperty(_json_property_letterSpacing, _letterSpacing, 0.0, settings);
      jObject.AddValueProperty(_json_property_letterWidth, _letterWidth, 100.0, settings);
      jObject.AddValueProperty(_json_property_ligatures, _ligatures, true, settings);
      jObject.AddValueProperty(_json_property_lineGap, _lineGap, 0.0, settings);
      jObject[_json_property_lineGapType] = _lineGapType.ToString();
      jObject.AddValueProperty(_json_property_offsetX, _offsetX, 0.0, settings);
      jObject.AddValueProperty(_json_property_offsetY, _offsetY, 0.0, settings);
      jObject.AddValueProperty(_json_property_offsetZ, _offsetZ, 0.0, settings);
      jObject.AddCIMObjectProperty(_json_property_shadowColor, _shadowColor, settings);
      jObject.AddValueProperty(_json_property_shadowOffsetX, _shadowOffsetX, 0.0, settings);
      jObject.AddValueProperty(_json_property_shadowOffsetY, _shadowOffsetY, 0.0, settings);
      jObject.AddValueProperty(_json_property_smallCaps, _smallCaps, false, settings);
      jObject.AddValueProperty(_json_property_strikethrough, _strikethrough, false, settings);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddCIMObjectProperty(_json_property_symbol3DProperties, _symbol3DProperties, settings);
      jObject[_json_property_textCase] = _textCase.ToString();
      jObject[_json_property_textDirection] = _textDirection.ToString();
      jObject.AddValueProperty(_json_property_underline, _underline, false, settings);
      jObject[_json_property_verticalAlignment] = _verticalAlignment.ToString();
      jObject[_json_property_verticalGlyphOrientation] = _verticalGlyphOrientation.ToString();
      jObject.AddValueProperty(_json_property_wordSpacing, _wordSpacing, 100.0, settings);
      jObject[_json_property_billboardMode3D] = _billboardMode3D.ToString();
      jObject.AddValueProperty(_json_property_overprint, _overprint, false, settings);
    }

    /// <summary>
    /// This method reads members by property name after base.Deserialize has run, so the order of
    /// these calls does not fix the JSON layout the way the binary reader's order does. Simple
    /// values use TrySetSimpleMember, enums use TrySetEnumMember to read the ToString() names that
    /// Serialize writes, and nested objects use the CIM object helpers with settings passed along.
    /// Values go by ref straight into the fields, so no property-changed notification is raised.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each TrySetSimpleMember call receives its field by ref, so the field's type (double, bool
      // or string) decides which kind of value is taken from the JSON.
      jObject.TrySetSimpleMember(_json_property_angle, ref _angle);
      jObject.TrySetSimpleMember(_json_property_angleX, ref _angleX);
      jObject.TrySetSimpleMember(_json_property_angleY, ref _angleY);
      jObject.TrySetEnumMember(_json_property_blockProgression, ref _blockProgression);
      // Callout, halo symbol, symbol and 3D properties all receive the same settings object that
      // was passed to this method.
      jObject.TrySetCIMObjectMember(_json_property_callout, ref _callout, settings);
      jObject.TrySetSimpleMember(_json_property_compatibilityMode, ref _compatibilityMode);
      jObject.TrySetSimpleMember(_json_property_countryISO, ref _countryISO);
      jObject.TrySetSimpleMember(_json_property_depth3D, ref _depth3D);
      jObject.TrySetSimpleMember(_json_property_drawGlyphsAsGeometry, ref _drawGlyphsAsGeometry);
      jObject.TrySetSimpleMember(_json_property_drawSoftHyphen, ref _drawSoftHyphen);
      jObject.TrySetSimpleMember(_json_property_extrapolateBaselines, ref _extrapolateBaselines);
      jObject.TrySetSimpleMember(_json_property_flipAngle, ref _flipAngle);
      jObject.TrySetEnumMember(_json_property_fontEffects, ref _fontEffects);
      jObject.TrySetEnumMember(_json_property_fontEncoding, ref _fontEncoding);
      jObject.TrySetSimpleMember(_json_property_fontFamilyName, ref _fontFamilyName);
      jObject.TrySetSimpleMember(_json_property_fontStyleName, ref _fontStyleName);
      jObject.TrySetEnumMember(_json_property_fontType, ref _fontType);
      // The variation settings array is filled by ref, which is the counterpart of
      // AddCIMObjectArrayProperty in Serialize.
      jObject.TrySetCIMObjectArrayMember(_json_property_fontVariationSettings, ref _fontVariationSettings, settings);
      jObject.TrySetSimpleMember(_json_property_glyphRotation, ref _glyphRotation);
      jObject.TrySetSimpleMember(_json_property_haloSize, ref _haloSize);
      jObject.TrySetCIMObjectMember(_json_property_haloSymbol, ref _haloSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_height, ref _height);
      jObject.TrySetEnumMember(_json_property_hinting, ref _hinting);
      jObject.TrySetEnumMember(_json_property_horizontalAlignment, ref _horizontalAlignment);
      jObject.TrySetSimpleMember(_json_property_indentAfter, ref _indentAfter);
      jObject.TrySetSimpleMember(_json_property_indentBefore, ref _indentBefore);
      jObject.TrySetSimpleMember(_json_property_indentFirstLine, ref _indentFirstLine);
      jObject.TrySetSimpleMember(_json_property_kerning, ref _kerning);
      jObject.TrySetSimpleMember(_json_property_languageISO, ref _languageISO);
      jObject.TrySetSimpleMember(_json_property_letterSpacing, ref _letterSpacing);
      jObject.TrySetSimpleMember(_json_property_letterWidth, ref _letterWidth);
      jObject.TrySetSimpleMember(_json_property_ligatures, ref _ligatures);
      jObject.TrySetSimpleMember(_json_property_lineGap, ref _lineGap);
      jObject.TrySetEnumMember(_json_property_lineGapType, ref _lineGapType);
      jObject.TrySetSimpleMember(_json_property_offsetX, ref _offsetX);
      jObject.TrySetSimpleMember(_json_property_offsetY, ref _offsetY);
      jObject.TrySetSimpleMember(_json_property_offsetZ, ref _offsetZ);
      // _shadowColor is the only member assigned from a return value rather than passed by ref.
      // This line therefore always overwrites the field with whatever TryGetCIMColorMember
      // returns.
      _shadowColor = jObject.TryGetCIMColorMember(_json_property_shadowColor, settings);
      jObject.TrySetSimpleMember(_json_property_shadowOffsetX, ref _shadowOffsetX);
      jObject.TrySetSimpleMember(_json_property_shadowOffsetY, ref _shadowOffsetY);
      jObject.TrySetSimpleMember(_json_property_smallCaps, ref _smallCaps);
      jObject.TrySetSimpleMember(_json_property_strikethrough, ref _strikethrough);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_symbol3DProperties, ref _symbol3DProperties, settings);
      jObject.TrySetEnumMember(_json_property_textCase, ref _textCase);
      jObject.TrySetEnumMember(_json_property_textDirection, ref _textDirection);
      jObject.TrySetSimpleMember(_json_property_underline, ref _underline);
      jObject.TrySetEnumMember(_json_property_verticalAlignment, ref _verticalAlignment);
      jObject.TrySetEnumMember(_json_property_verticalGlyphOrientation, ref _verticalGlyphOrientation);
      jObject.TrySetSimpleMember(_json_property_wordSpacing, ref _wordSpacing);
      jObject.TrySetEnumMember(_json_property_billboardMode3D, ref _billboardMode3D);
      jObject.TrySetSimpleMember(_json_property_overprint, ref _overprint);
    }

    /// <summary>
    /// This static entry point parses a JSON string into a new instance through JsonUtils.FromJson.
    /// If settings is omitted, it is passed on as null.
    /// </summary>
    public static CIMTextSymbol FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTextSymbol>(json, settings);
    }

    /// <summary>
    /// This method passes this instance and the optional settings to JsonUtils.ToJson. If settings
    /// is omitted, it is passed on as null.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// This method returns the result of ProJsonUtils.Clone, typed as CIMTextSymbol. The class does
    /// not copy any fields itself.
    /// </summary>
    public CIMTextSymbol Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary Serialization

    /// <summary>
    /// This method reads a positional stream in which nothing names a value. After the base class
    /// reads its part, each field is taken in exactly the order that Serialize writes them. No type
    /// GUID is read here, so the caller must already have consumed the one Serialize may write.
    /// Inserting, removing or reordering a single line shifts every later value and garbles the
    /// rest of the read.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Every field of this class is assigned during a binary read. Initializers such as 10.0 for
      // height or Bottom for vertical alignment therefore never survive one.
      _angle = reader.ReadDouble();
      _angleX = reader.ReadDouble();
      _angleY = reader.ReadDouble();
      // An enum comes back as a cast of the stored Int32, with no range check, so a number with no
      // named member is kept as it is. Renumbering an enum's members changes what existing streams
      // decode to.
      _blockProgression = (BlockProgression)reader.ReadInt32();
      // Nested objects are converted with `as`, so an object of another type becomes null instead
      // of causing an exception.
      _callout = BinaryUtil.ReadCIMObject(reader) as CIMCallout;
      _compatibilityMode = reader.ReadVariantBool(true);
      // Strings are read with the character-count size form, the same form Serialize passes to
      // WriteString.
      _countryISO = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _depth3D = reader.ReadDouble();
      _drawGlyphsAsGeometry = reader.ReadVariantBool(true);
      _drawSoftHyphen = reader.ReadVariantBool(true);
      _extrapolateBaselines = reader.ReadVariantBool(true);
      _flipAngle = reader.ReadDouble();
      _fontEffects = (FontEffects)reader.ReadInt32();
      _fontEncoding = (FontEncoding)reader.ReadInt32();
      _fontFamilyName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _fontStyleName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _fontType = (FontType)reader.ReadInt32();
      // The array is filled through a ref argument. Its position in the stream sits between the
      // font type and the glyph rotation, mirroring WriteCIMObjectArray in Serialize.
      BinaryUtil.ReadCIMObjectArray(ref _fontVariationSettings, reader);
      _glyphRotation = reader.ReadDouble();
      _haloSize = reader.ReadDouble();
      _haloSymbol = BinaryUtil.ReadCIMObject(reader) as CIMPolygonSymbol;
      _height = reader.ReadDouble();
      _hinting = (GlyphHinting)reader.ReadInt32();
      _horizontalAlignment = (HorizontalAlignment)reader.ReadInt32();
      _indentAfter = reader.ReadDouble();
      _indentBefore = reader.ReadDouble();
      _indentFirstLine = reader.ReadDouble();
      _kerning = reader.ReadVariantBool(true);
      _languageISO = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _letterSpacing = reader.ReadDouble();
      _letterWidth = reader.ReadDouble();
      _ligatures = reader.ReadVariantBool(true);
      _lineGap = reader.ReadDouble();
      _lineGapType = (LineGapType)reader.ReadInt32();
      _offsetX = reader.ReadDouble();
      _offsetY = reader.ReadDouble();
      _offsetZ = reader.ReadDouble();
      _shadowColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _shadowOffsetX = reader.ReadDouble();
      _shadowOffsetY = reader.ReadDouble();
      _smallCaps = reader.ReadVariantBool(true);
      _strikethrough = reader.ReadVariantBool(true);
      // _symbol and _haloSymbol are both read as CIMPolygonSymbol. If their positions were swapped
      // on only one side, every read would quietly exchange the two symbols without raising any
      // error.
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMPolygonSymbol;
      _symbol3DProperties = BinaryUtil.ReadCIMObject(reader) as CIM3DSymbolProperties;
      _textCase = (TextCase)reader.ReadInt32();
      _textDirection = (TextReadingDirection)reader.ReadInt32();
      _underline = reader.ReadVariantBool(true);
      _verticalAlignment = (VerticalAlignment)reader.ReadInt32();
      _verticalGlyphOrientation = (VerticalGlyphOrientation)reader.ReadInt32();
      _wordSpacing = reader.ReadDouble();
      _billboardMode3D = (BillboardMode)reader.ReadInt32();
      // Overprint is the last value in this class's part of the stream, matching the final write
      // in Serialize. A new member must be added at the same point on both sides.
      _overprint = reader.ReadVariantBool(true);
    }

    /// <summary>
    /// This method writes the CLSID first when writeCLSID is true, then the base part, then the
    /// fields in the same order Deserialize reads them. The base is always called with false, so
    /// only this class's GUID can head the record. A caller that already knows the type can pass
    /// false to get just the payload.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false for the base's writeCLSID flag keeps a second GUID from appearing between
      // this class's GUID and the base data.
      base.Serialize(writer, false);
      writer.Write(_angle);
      writer.Write(_angleX);
      writer.Write(_angleY);
      // Enums are written with Convert.ToInt32, which selects BinaryWriter.Write(int) and writes
      // four bytes. Deserialize reads these back with ReadInt32 and casts them.
      writer.Write(Convert.ToInt32(_blockProgression));
      BinaryUtil.WriteCIMObject(_callout, writer);
      // Flags use WriteVariantBool rather than BinaryWriter.Write(bool), matching ReadVariantBool
      // in Deserialize. Both sides must stay on the variant form.
      BinaryUtil.WriteVariantBool(_compatibilityMode, writer);
      // Strings use the character-count size form, which Deserialize passes to ReadString for the
      // country, language, font family and font style.
      BinaryUtil.WriteString(_countryISO, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_depth3D);
      BinaryUtil.WriteVariantBool(_drawGlyphsAsGeometry, writer);
      BinaryUtil.WriteVariantBool(_drawSoftHyphen, writer);
      BinaryUtil.WriteVariantBool(_extrapolateBaselines, writer);
      writer.Write(_flipAngle);
      writer.Write(Convert.ToInt32(_fontEffects));
      writer.Write(Convert.ToInt32(_fontEncoding));
      BinaryUtil.WriteString(_fontFamilyName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_fontStyleName, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(_fontType));
      BinaryUtil.WriteCIMObjectArray(_fontVariationSettings, writer);
      writer.Write(_glyphRotation);
      writer.Write(_haloSize);
      BinaryUtil.WriteCIMObject(_haloSymbol, writer);
      writer.Write(_height);
      writer.Write(Convert.ToInt32(_hinting));
      writer.Write(Convert.ToInt32(_horizontalAlignment));
      writer.Write(_indentAfter);
      writer.Write(_indentBefore);
      writer.Write(_indentFirstLine);
      BinaryUtil.WriteVariantBool(_kerning, writer);
      BinaryUtil.WriteString(_languageISO, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_letterSpacing);
      writer.Write(_letterWidth);
      BinaryUtil.WriteVariantBool(_ligatures, writer);
      writer.Write(_lineGap);
      writer.Write(Convert.ToInt32(_lineGapType));
      writer.Write(_offsetX);
      writer.Write(_offsetY);
      writer.Write(_offsetZ);
      // The shadow color is written through WriteCIMObject and read back with `as CIMColor`, so an
      // object of any other type comes back as null.
      BinaryUtil.WriteCIMObject(_shadowColor, writer);
      writer.Write(_shadowOffsetX);
      writer.Write(_shadowOffsetY);
      BinaryUtil.WriteVariantBool(_smallCaps, writer);
      BinaryUtil.WriteVariantBool(_strikethrough, writer);
      BinaryUtil.WriteCIMObject(_symbol, writer);
      BinaryUtil.WriteCIMObject(_symbol3DProperties, writer);
      writer.Write(Convert.ToInt32(_textCase));
      writer.Write(Convert.ToInt32(_textDirection));
      BinaryUtil.WriteVariantBool(_underline, writer);
      writer.Write(Convert.ToInt32(_verticalAlignment));
      writer.Write(Convert.ToInt32(_verticalGlyphOrientation));
      writer.Write(_wordSpacing);
      writer.Write(Convert.ToInt32(_billboardMode3D));
      BinaryUtil.WriteVariantBool(_overprint, writer);
    }

    #endregion
  }
}
