using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

using SharedJObjectExtensions = ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using Ext = ArcGIS.Core.Internal.CIM.BinaryUtil;
using ArcGIS.Core.Geometry;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The 'universal' dimension style which can hold all dimension style options - provides properties of the dimension style.
  /// </summary>
  [XmlRootAttribute(CIMObjectDefaults.XmlRootName)]
  [XmlTypeAttribute(CIMObjectDefaults.NsXmlTypeName, AnonymousType = false)]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
  [Guid("89955D4F-8258-487C-926E-8D88860C997B")]
  [UidAttribute("{89955D4F-8258-487C-926E-8D88860C997B}")]
  public class CIMDimensionStyle : CIMObject
  {
    /// <summary>
    /// Identifies this type in binary streams; Serialize writes it ahead of the fields, so changing
    /// it makes existing binary data unreadable as this type.
    /// </summary>
    private static System.Guid _CLSID = new System.Guid("89955D4F-8258-487C-926E-8D88860C997B");

    internal static System.Guid CLSID => _CLSID;

    #region Public Constructors
    /// <summary>
    /// Creates an instance of the <see cref="CIMDimensionStyle"/> class.
    /// </summary>
    public CIMDimensionStyle()
    {
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// The XML element name also serves as the property name raised in change notifications, so
    /// renaming it changes both the XML schema and the notification name.
    /// </summary>
    private const string _xml_element_Align = "Align";
    private const string _json_property_align = "align";
    private bool _align;
    /// <summary>
    /// Specifies whether text is aligned with the dimension line or horizontal.
    /// </summary>
    /// <remarks>
    /// If true, text is aligned with the dimension line. Otherwise text is horizontal. Only available with dimension layout &lt;see cref="DimensionLayout"/&gt;.Parallel and &lt;see cref="DimensionLayout"/&gt;.Horizontal
    /// </remarks>
    public bool Align {
      get {
        return _align;
      }
      set {
        _align = value;
        // Every setter raises a notification even when the new value equals the old one.
        RaisePropertyChanged(_xml_element_Align);
      }
    }

    private const string _xml_element_BaselineHeight = "BaselineHeight";
    private const string _json_property_baselineHeight = "baselineHeight";
    private double _baselineHeight;
    /// <summary>
    /// Specifies the height for measured dimensions from a reference baseline.
    /// </summary>
    /// <remarks>
    /// Only available with dimension layout &lt;see cref="DimensionLayout"/&gt;.Baseline
    /// </remarks>
    public double BaselineHeight {
      get {
        return _baselineHeight;
      }
      set {
        _baselineHeight = value;
        RaisePropertyChanged(_xml_element_BaselineHeight);
      }
    }

    private const string _xml_element_BeginMarkerSymbol = "BeginMarkerSymbol";
    private const string _json_property_beginMarkerSymbol = "beginMarkerSymbol";
    private CIMPointSymbol _beginMarkerSymbol;
    /// <summary>
    /// Specifies the marker symbol to use at the position of each individual feature.
    /// </summary>
    public CIMPointSymbol BeginMarkerSymbol {
      get {
        return _beginMarkerSymbol;
      }
      set {
        _beginMarkerSymbol = value;
        RaisePropertyChanged(_xml_element_BeginMarkerSymbol);
      }
    }

    private const string _xml_element_ConvertUnits = "ConvertUnits";
    private const string _json_property_convertUnits = "convertUnits";
    private bool _convertUnits;
    /// <summary>
    /// Specifies whether the measured dimension values should be converted from feature units to display units.
    /// </summary>
    public bool ConvertUnits {
      get {
        return _convertUnits;
      }
      set {
        _convertUnits = value;
        RaisePropertyChanged(_xml_element_ConvertUnits);
      }
    }

    private const string _xml_element_DimensionLineOption = "DimensionLineOption";
    private const string _json_property_dimensionLineOption = "dimensionLineOption";
    /// <summary>
    /// Begin is the starting value for the three part-option fields; the other enum fields start at
    /// their zero value.
    /// </summary>
    private DimensionPartOptions _dimensionLineOption = DimensionPartOptions.Begin;
    /// <summary>
    /// Specifies whether the dimension line will surround the individual features, be placed once at the beginning of a geometry, or once at the end of a geometry.
    /// </summary>
    public DimensionPartOptions DimensionLineOption {
      get {
        return _dimensionLineOption;
      }
      set {
        _dimensionLineOption = value;
        RaisePropertyChanged(_xml_element_DimensionLineOption);
      }
    }

    private const string _xml_element_DimensionLineSymbol = "DimensionLineSymbol";
    private const string _json_property_dimensionLineSymbol = "dimensionLineSymbol";
    private CIMLineSymbol _dimensionLineSymbol;
    /// <summary>
    /// Specifies the line symbol to draw the dimension line.
    /// </summary>
    public CIMLineSymbol DimensionLineSymbol {
      get {
        return _dimensionLineSymbol;
      }
      set {
        _dimensionLineSymbol = value;
        RaisePropertyChanged(_xml_element_DimensionLineSymbol);
      }
    }

    private const string _xml_element_DisplayPrecision = "DisplayPrecision";
    private const string _json_property_displayPrecision = "displayPrecision";
    private int _displayPrecision;
    /// <summary>
    /// Specifies the number of decimal digits of precision to use when formatting the measured value based on display unit.
    /// </summary>
    public int DisplayPrecision {
      get {
        return _displayPrecision;
      }
      set {
        _displayPrecision = value;
        RaisePropertyChanged(_xml_element_DisplayPrecision);
      }
    }

    private const string _xml_element_DisplayUnits = "DisplayUnits";
    private const string _json_property_displayUnits = "displayUnits";
    private ArcGIS.Core.Geometry.Unit _displayUnits;
    /// <summary>
    /// Specifies the unit to use in measured dimension value.
    /// </summary>
    public ArcGIS.Core.Geometry.Unit DisplayUnits {
      get {
        return _displayUnits;
      }
      set {
        _displayUnits = value;
        RaisePropertyChanged(_xml_element_DisplayUnits);
      }
    }

    private const string _xml_element_DrawLineOnFit = "DrawLineOnFit";
    private const string _json_property_drawLineOnFit = "drawLineOnFit";
    private bool _drawLineOnFit;
    /// <summary>
    /// Specifies whether the extension line is drawn when the text fit option is set to move to the outside. Only available with text fit &lt;see cref="DimensionTextFit"/&gt;.MovedToOutside</summary>
    public bool DrawLineOnFit {
      get {
        return _drawLineOnFit;
      }
      set {
        _drawLineOnFit = value;
        RaisePropertyChanged(_xml_element_DrawLineOnFit);
      }
    }

    private const string _xml_element_EndMarkerSymbol = "EndMarkerSymbol";
    private const string _json_property_endMarkerSymbol = "endMarkerSymbol";
    private CIMPointSymbol _endMarkerSymbol;
    /// <summary>
    /// Specifies the marker symbol to use at the position of each individual feature.
    /// </summary>
    public CIMPointSymbol EndMarkerSymbol {
      get {
        return _endMarkerSymbol;
      }
      set {
        _endMarkerSymbol = value;
        RaisePropertyChanged(_xml_element_EndMarkerSymbol);
      }
    }

    private const string _xml_element_Expression = "Expression";
    private const string _json_property_expression = "expression";
    private string _expression;
    /// <summary>
    /// Specifies the expression (arcade or VBScript) to evaluate for each feature to determine the measured dimension value.
    /// </summary>
    public string Expression {
      get {
        return _expression;
      }
      set {
        _expression = value;
        RaisePropertyChanged(_xml_element_Expression);
      }
    }

    private const string _xml_element_ExpressionParserName = "ExpressionParserName";
    private const string _json_property_expressionParserName = "expressionParserName";
    private string _expressionParserName;
    /// <summary>
    /// Specifies the expression parser arcade or VBScript.
    /// </summary>
    public string ExpressionParserName {
      get {
        return _expressionParserName;
      }
      set {
        _expressionParserName = value;
        RaisePropertyChanged(_xml_element_ExpressionParserName);
      }
    }

    private const string _xml_element_ExpressionTitle = "ExpressionTitle";
    private const string _json_property_expressionTitle = "expressionTitle";
    private string _expressionTitle;
    /// <summary>
    /// Specifies the user readable name for the expression.
    /// </summary>
    public string ExpressionTitle {
      get {
        return _expressionTitle;
      }
      set {
        _expressionTitle = value;
        RaisePropertyChanged(_xml_element_ExpressionTitle);
      }
    }

    private const string _xml_element_ExtendLineOnFit = "ExtendLineOnFit";
    private const string _json_property_extendLineOnFit = "extendLineOnFit";
    private bool _extendLineOnFit;
    /// <summary>
    /// Specifies whether the dimension line is drawn even when it no longer line of sight between the affiliated dimension points.
    /// </summary>
    /// <remarks>
    /// Only available with text fit &lt;see cref="DimensionTextFit"/&gt;.MovedToOutside
    /// </remarks>
    public bool ExtendLineOnFit {
      get {
        return _extendLineOnFit;
      }
      set {
        _extendLineOnFit = value;
        RaisePropertyChanged(_xml_element_ExtendLineOnFit);
      }
    }

    private const string _xml_element_ExtensionLineOffset = "ExtensionLineOffset";
    private const string _json_property_extensionLineOffset = "extensionLineOffset";
    private double _extensionLineOffset;
    /// <summary>
    /// Specifies the offset distance from the source feature to the start of the extension line.
    /// </summary>
    public double ExtensionLineOffset {
      get {
        return _extensionLineOffset;
      }
      set {
        _extensionLineOffset = value;
        RaisePropertyChanged(_xml_element_ExtensionLineOffset);
      }
    }

    private const string _xml_element_ExtensionLineOption = "ExtensionLineOption";
    private const string _json_property_extensionLineOption = "extensionLineOption";
    private DimensionPartOptions _extensionLineOption = DimensionPartOptions.Begin;
    /// <summary>
    /// Specifies whether the extension lines will surround the individual features, be placed once at the beginning of a geometry, or once at the end of a geometry.
    /// </summary>
    public DimensionPartOptions ExtensionLineOption {
      get {
        return _extensionLineOption;
      }
      set {
        _extensionLineOption = value;
        RaisePropertyChanged(_xml_element_ExtensionLineOption);
      }
    }

    private const string _xml_element_ExtensionLineOvershot = "ExtensionLineOvershot";
    private const string _json_property_extensionLineOvershot = "extensionLineOvershot";
    private double _extensionLineOvershot;
    /// <summary>
    /// Specifies the overshoot distance past the dimension line of the extension line.
    /// </summary>
    public double ExtensionLineOvershot {
      get {
        return _extensionLineOvershot;
      }
      set {
        _extensionLineOvershot = value;
        RaisePropertyChanged(_xml_element_ExtensionLineOvershot);
      }
    }

    private const string _xml_element_ExtensionLineSymbol = "ExtensionLineSymbol";
    private const string _json_property_extensionLineSymbol = "extensionLineSymbol";
    private CIMLineSymbol _extensionLineSymbol;
    /// <summary>
    /// Specifies the line symbol to use when drawing extension lines.
    /// </summary>
    public CIMLineSymbol ExtensionLineSymbol {
      get {
        return _extensionLineSymbol;
      }
      set {
        _extensionLineSymbol = value;
        RaisePropertyChanged(_xml_element_ExtensionLineSymbol);
      }
    }

    private const string _xml_element_ID = "ID";
    /// <summary>
    /// JSON key "iD" follows the camel-casing of the property name ID as it stands; stored JSON
    /// depends on this exact spelling.
    /// </summary>
    private const string _json_property_iD = "iD";
    private int _iD;
    /// <summary>
    /// Specifies the dimension style's id.
    /// </summary>
    public int ID {
      get {
        return _iD;
      }
      set {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    private const string _xml_element_MarkerFit = "MarkerFit";
    private const string _json_property_markerFit = "markerFit";
    private DimensionMarkerFit _markerFit;
    /// <summary>
    /// Specifies whether the marker symbols moves or scales in a constrained space.
    /// </summary>
    /// <remarks>
    /// Marker and text fit options are checked with measured dimension graphics are placed into constrained space. The marker could scale down or shift out based on this option setting.
    /// </remarks>
    public DimensionMarkerFit MarkerFit {
      get {
        return _markerFit;
      }
      set {
        _markerFit = value;
        RaisePropertyChanged(_xml_element_MarkerFit);
      }
    }

    private const string _xml_element_MarkerFitTolerance = "MarkerFitTolerance";
    private const string _json_property_markerFitTolerance = "markerFitTolerance";
    private double _markerFitTolerance;
    /// <summary>
    /// Specifies the scale factor for scaling symbols down to fit a constrained space before it is moved outside.
    /// </summary>
    public double MarkerFitTolerance {
      get {
        return _markerFitTolerance;
      }
      set {
        _markerFitTolerance = value;
        RaisePropertyChanged(_xml_element_MarkerFitTolerance);
      }
    }

    private const string _xml_element_MarkerOption = "MarkerOption";
    private const string _json_property_markerOption = "markerOption";
    private DimensionPartOptions _markerOption = DimensionPartOptions.Begin;
    /// <summary>
    /// Specifies whether the marker symbols will surround the individual features, be placed once at the beginning of a geometry, or once at the end of a geometry.
    /// </summary>
    public DimensionPartOptions MarkerOption {
      get {
        return _markerOption;
      }
      set {
        _markerOption = value;
        RaisePropertyChanged(_xml_element_MarkerOption);
      }
    }

    private const string _xml_element_Name = "Name";
    private const string _json_property_name = "name";
    private string _name;
    /// <summary>
    /// Specifies the measured dimension name.
    /// </summary>
    /// <remarks>
    /// This is just a name and serves no other useful purpose for the percieved display or the parts of the display.
    /// </remarks>
    public string Name {
      get {
        return _name;
      }
      set {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    private const string _xml_element_Prefix = "Prefix";
    private const string _json_property_prefix = "prefix";
    private string _prefix;
    /// <summary>
    /// Specifies the measured dimension prefix.
    /// </summary>
    /// <remarks>
    /// Text that is precedes the value on the text string.
    /// </remarks>
    public string Prefix {
      get {
        return _prefix;
      }
      set {
        _prefix = value;
        RaisePropertyChanged(_xml_element_Prefix);
      }
    }

    private const string _xml_element_Suffix = "Suffix";
    private const string _json_property_suffix = "suffix";
    private string _suffix;
    /// <summary>
    /// Specifies the measured dimension suffix.
    /// </summary>
    /// <remarks>
    /// Text that is appended to the value on the text string.
    /// </remarks>
    public string Suffix {
      get {
        return _suffix;
      }
      set {
        _suffix = value;
        RaisePropertyChanged(_xml_element_Suffix);
      }
    }

    private const string _xml_element_TextFit = "TextFit";
    private const string _json_property_textFit = "textFit";
    private DimensionTextFit _textFit;
    /// <summary>
    /// Specifies whether the the text moves or scales in a constrained space.
    /// </summary>
    public DimensionTextFit TextFit {
      get {
        return _textFit;
      }
      set {
        _textFit = value;
        RaisePropertyChanged(_xml_element_TextFit);
      }
    }

    private const string _xml_element_TextOption = "TextOption";
    private const string _json_property_textOption = "textOption";
    private DimensionTextOption _textOption;
    /// <summary>
    /// Specifies whether the text is centered or outer.
    /// </summary>
    public DimensionTextOption TextOption {
      get {
        return _textOption;
      }
      set {
        _textOption = value;
        RaisePropertyChanged(_xml_element_TextOption);
      }
    }

    private const string _xml_element_TextSymbol = "TextSymbol";
    private const string _json_property_textSymbol = "textSymbol";
    private CIMTextSymbol _textSymbol;
    /// <summary>
    /// Specifies the text symbol to apply to the label.
    /// </summary>
    public CIMTextSymbol TextSymbol {
      get {
        return _textSymbol;
      }
      set {
        _textSymbol = value;
        RaisePropertyChanged(_xml_element_TextSymbol);
      }
    }

    #endregion Properties

    #region XML Serialization

    /// <summary>
    /// Reads a <see cref="CIMDimensionStyle"/> object from the current position in an XmlReader. This method is intended for internal use only.
    /// </summary>
    /// <param name="reader">The XmlReader that will be read.</param>
    /// <returns>True if the expected element was found and read; otherwise, false.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, so an element name it handles is
      // never offered to the checks below. Returning false tells the caller the element was not
      // recognised here.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Align) {
        // Fields are set directly rather than through the properties, so reading XML raises no
        // property change notifications.
        _align = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_BaselineHeight) {
        _baselineHeight = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_BeginMarkerSymbol) {
        _beginMarkerSymbol = reader.ReadCIMElement<CIMPointSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_ConvertUnits) {
        _convertUnits = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DimensionLineOption) {
        _dimensionLineOption = reader.ReadBasicElement<DimensionPartOptions>();
        return true;
      }
      if (reader.Name == _xml_element_DimensionLineSymbol) {
        _dimensionLineSymbol = reader.ReadCIMElement<CIMLineSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayPrecision) {
        _displayPrecision = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayUnits) {
        // Display units use the geometry element reader, which must pair with WriteGeometryElement
        // in WriteXmlElements.
        _displayUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Unit>();
        return true;
      }
      if (reader.Name == _xml_element_DrawLineOnFit) {
        _drawLineOnFit = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_EndMarkerSymbol) {
        _endMarkerSymbol = reader.ReadCIMElement<CIMPointSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_Expression) {
        _expression = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExpressionParserName) {
        _expressionParserName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExpressionTitle) {
        _expressionTitle = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExtendLineOnFit) {
        _extendLineOnFit = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ExtensionLineOffset) {
        _extensionLineOffset = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ExtensionLineOption) {
        _extensionLineOption = reader.ReadBasicElement<DimensionPartOptions>();
        return true;
      }
      if (reader.Name == _xml_element_ExtensionLineOvershot) {
        _extensionLineOvershot = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ExtensionLineSymbol) {
        _extensionLineSymbol = reader.ReadCIMElement<CIMLineSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_ID) {
        _iD = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_MarkerFit) {
        _markerFit = reader.ReadBasicElement<DimensionMarkerFit>();
        return true;
      }
      if (reader.Name == _xml_element_MarkerFitTolerance) {
        _markerFitTolerance = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_MarkerOption) {
        _markerOption = reader.ReadBasicElement<DimensionPartOptions>();
        return true;
      }
      if (reader.Name == _xml_element_Name) {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Prefix) {
        _prefix = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Suffix) {
        _suffix = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_TextFit) {
        _textFit = reader.ReadBasicElement<DimensionTextFit>();
        return true;
      }
      if (reader.Name == _xml_element_TextOption) {
        _textOption = reader.ReadBasicElement<DimensionTextOption>();
        return true;
      }
      if (reader.Name == _xml_element_TextSymbol) {
        _textSymbol = reader.ReadCIMElement<CIMTextSymbol>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes this <see cref="CIMDimensionStyle"/> object to the current position in an XmlWriter. This method is intended for internal use only.
    /// </summary>
    /// <param name="writer">The XmlWriter to which the object will be written.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first. The reader matches by element name, so XML order matters
      // less than in the binary form, but the two sides must use the same element-name constants.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Align, _align, false);
      writer.WriteElement(_xml_element_BaselineHeight, _baselineHeight, false);
      writer.WriteElement(_xml_element_BeginMarkerSymbol, _beginMarkerSymbol, false);
      writer.WriteElement(_xml_element_ConvertUnits, _convertUnits, false);
      writer.WriteElement(_xml_element_DimensionLineOption, _dimensionLineOption, false);
      writer.WriteElement(_xml_element_DimensionLineSymbol, _dimensionLineSymbol, false);
      writer.WriteElement(_xml_element_DisplayPrecision, _displayPrecision, false);
      writer.WriteGeometryElement(_xml_element_DisplayUnits, _displayUnits, false);
      writer.WriteElement(_xml_element_DrawLineOnFit, _drawLineOnFit, false);
      writer.WriteElement(_xml_element_EndMarkerSymbol, _endMarkerSymbol, false);
      writer.WriteElement(_xml_element_Expression, _expression, false);
      writer.WriteElement(_xml_element_ExpressionParserName, _expressionParserName, false);
      writer.WriteElement(_xml_element_ExpressionTitle, _expressionTitle, false);
      writer.WriteElement(_xml_element_ExtendLineOnFit, _extendLineOnFit, false);
      writer.WriteElement(_xml_element_ExtensionLineOffset, _extensionLineOffset, false);
      writer.WriteElement(_xml_element_ExtensionLineOption, _extensionLineOption, false);
      writer.WriteElement(_xml_element_ExtensionLineOvershot, _extensionLineOvershot, false);
      writer.WriteElement(_xml_element_ExtensionLineSymbol, _extensionLineSymbol, false);
      writer.WriteElement(_xml_element_ID, _iD, false);
      writer.WriteElement(_xml_element_MarkerFit, _markerFit, false);
      writer.WriteElement(_xml_element_MarkerFitTolerance, _markerFitTolerance, false);
      writer.WriteElement(_xml_element_MarkerOption, _markerOption, false);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_Prefix, _prefix, false);
      writer.WriteElement(_xml_element_Suffix, _suffix, false);
      writer.WriteElement(_xml_element_TextFit, _textFit, false);
      writer.WriteElement(_xml_element_TextOption, _textOption, false);
      writer.WriteElement(_xml_element_TextSymbol, _textSymbol, false);
    }
    #endregion XML Serialization

    #region Json Serialization

    /// <summary>
    /// Scalar values are written through AddValueProperty with their default (false or 0), and the
    /// settings decide whether defaults are left out; on read, TrySetSimpleMember leaves the field
    /// unchanged when the key is absent, so an omitted default still comes back as the constructor
    /// value only if that value equals the default passed here.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_align, _align, false, settings);
      jObject.AddValueProperty(_json_property_baselineHeight, _baselineHeight, 0, settings);
      jObject.AddCIMObjectProperty(_json_property_beginMarkerSymbol, _beginMarkerSymbol, settings);
      jObject.AddValueProperty(_json_property_convertUnits, _convertUnits, false, settings);
      // Enums are written unconditionally as their names, not numbers, so renaming an enum member
      // breaks stored JSON even though the binary form is unaffected; TrySetEnumMember on read
      // must parse the same names.
      jObject[_json_property_dimensionLineOption] = _dimensionLineOption.ToString();
      jObject.AddCIMObjectProperty(_json_property_dimensionLineSymbol, _dimensionLineSymbol, settings);
      jObject.AddValueProperty(_json_property_displayPrecision, _displayPrecision, 0, settings);
      jObject.AddExternalObjectProperty(_json_property_displayUnits, _displayUnits, settings);
      jObject.AddValueProperty(_json_property_drawLineOnFit, _drawLineOnFit, false, settings);
      jObject.AddCIMObjectProperty(_json_property_endMarkerSymbol, _endMarkerSymbol, settings);
      // Strings use the overload without settings; the true argument governs how a null string is
      // handled and is independent of the serialization settings.
      jObject.AddValueProperty(_json_property_expression, _expression, true);
      jObject.AddValueProperty(_json_property_expressionParserName, _expressionParserName, true);
      jObject.AddValueProperty(_json_property_expressionTitle, _expressionTitle, true);
      jObject.AddValueProperty(_json_property_extendLineOnFit, _extendLineOnFit, false, settings);
      jObject.AddValueProperty(_json_property_extensionLineOffset, _extensionLineOffset, 0, settings);
      jObject[_json_property_extensionLineOption] = _extensionLineOption.ToString();
      jObject.AddValueProperty(_json_property_extensionLineOvershot, _extensionLineOvershot, 0, settings);
      jObject.AddCIMObjectProperty(_json_property_extensionLineSymbol, _extensionLineSymbol, settings);
      jObject.AddValueProperty(_json_property_iD, _iD, 0, settings);
      jObject[_json_property_markerFit] = _markerFit.ToString();
      jObject.AddValueProperty(_json_property_markerFitTolerance, _markerFitTolerance, 0, settings);
      jObject[_json_property_markerOption] = _markerOption.ToString();
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_prefix, _prefix, true);
      jObject.AddValueProperty(_json_property_suffix, _suffix, true);
      jObject[_json_property_textFit] = _textFit.ToString();
      jObject[_json_property_textOption] = _textOption.ToString();
      jObject.AddCIMObjectProperty(_json_property_textSymbol, _textSymbol, settings);
    }

    /// <summary>
    /// Each member is set only if its key is present, so a partial JSON object keeps the current
    /// field values, including the Begin default of the DimensionPartOptions fields, for any
    /// missing keys. Fields are assigned directly, so no property change notifications are raised.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Key names must stay identical to the ones used in Serialize; they are shared through the
      // _json_property constants for that reason.
      jObject.TrySetSimpleMember(_json_property_align, ref _align);
      jObject.TrySetSimpleMember(_json_property_baselineHeight, ref _baselineHeight);
      jObject.TrySetCIMObjectMember(_json_property_beginMarkerSymbol, ref _beginMarkerSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_convertUnits, ref _convertUnits);
      jObject.TrySetEnumMember(_json_property_dimensionLineOption, ref _dimensionLineOption);
      jObject.TrySetCIMObjectMember(_json_property_dimensionLineSymbol, ref _dimensionLineSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_displayPrecision, ref _displayPrecision);
      jObject.TrySetExternalObjectMember(_json_property_displayUnits, ref _displayUnits);
      jObject.TrySetSimpleMember(_json_property_drawLineOnFit, ref _drawLineOnFit);
      jObject.TrySetCIMObjectMember(_json_property_endMarkerSymbol, ref _endMarkerSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_expression, ref _expression);
      jObject.TrySetSimpleMember(_json_property_expressionParserName, ref _expressionParserName);
      jObject.TrySetSimpleMember(_json_property_expressionTitle, ref _expressionTitle);
      jObject.TrySetSimpleMember(_json_property_extendLineOnFit, ref _extendLineOnFit);
      jObject.TrySetSimpleMember(_json_property_extensionLineOffset, ref _extensionLineOffset);
      jObject.TrySetEnumMember(_json_property_extensionLineOption, ref _extensionLineOption);
      jObject.TrySetSimpleMember(_json_property_extensionLineOvershot, ref _extensionLineOvershot);
      jObject.TrySetCIMObjectMember(_json_property_extensionLineSymbol, ref _extensionLineSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
      jObject.TrySetEnumMember(_json_property_markerFit, ref _markerFit);
      jObject.TrySetSimpleMember(_json_property_markerFitTolerance, ref _markerFitTolerance);
      jObject.TrySetEnumMember(_json_property_markerOption, ref _markerOption);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_prefix, ref _prefix);
      jObject.TrySetSimpleMember(_json_property_suffix, ref _suffix);
      jObject.TrySetEnumMember(_json_property_textFit, ref _textFit);
      jObject.TrySetEnumMember(_json_property_textOption, ref _textOption);
      jObject.TrySetCIMObjectMember(_json_property_textSymbol, ref _textSymbol, settings);
    }

    #endregion Json Serialization

    #region Utility Methods

    /// <summary>
    /// Create an instance of a <see cref="CIMDimensionStyle"/> object from a JSON definition.
    /// </summary>
    /// <param name="json">JSON representation of a <see cref="CIMDimensionStyle"/> object.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    public static CIMDimensionStyle FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMDimensionStyle>(json, settings);
    }

    /// <summary>
    /// Returns a JSON representation of this <see cref="CIMDimensionStyle"/> object.
    /// </summary>
    /// <param name="settings">The JSON serialization settings.</param>
    /// <returns>The JSON representation of this <see cref="CIMDimensionStyle"/> object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clones this <see cref="CIMDimensionStyle"/> object.
    /// </summary>
    /// <returns>A clone of this <see cref="CIMDimensionStyle"/> object.</returns>
    public CIMDimensionStyle Clone()
    {
      // Cloning goes through the JSON helper, so only the state written by Serialize(JObject)
      // reaches the copy, and anything left out of the JSON is not carried over.
      return ProJsonUtils.Clone(this);
    }

    #endregion Utility Methods

    #region Binary Serialization

    /// <summary>
    /// Reads fields in exactly the order Serialize writes them, after the base fields; the stream
    /// carries no names or lengths per field, so one mismatch corrupts every value after it. The
    /// CLSID is not read here, so the caller must already have consumed it to choose this type.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _align = reader.ReadVariantBool(true);
      _baselineHeight = reader.ReadDouble();
      // The "as" cast yields null when the stored object is of another CIM type, instead of
      // throwing, so a mismatched symbol becomes a missing symbol.
      _beginMarkerSymbol = reader.ReadCIMObject() as CIMPointSymbol;
      _convertUnits = reader.ReadVariantBool(true);
      // Enums are stored as raw Int32 values and cast back without range checking, so an unknown
      // number becomes an undefined enum value rather than an error.
      _dimensionLineOption = (DimensionPartOptions)reader.ReadInt32();
      _dimensionLineSymbol = reader.ReadCIMObject() as CIMLineSymbol;
      _displayPrecision = reader.ReadInt32();
      // Display units go through a dedicated helper that assigns through the ref parameter instead
      // of returning a value.
      BinaryUtil.ReadUnit<ArcGIS.Core.Geometry.Unit>(ref _displayUnits, reader);
      _drawLineOnFit = reader.ReadVariantBool(true);
      _endMarkerSymbol = reader.ReadCIMObject() as CIMPointSymbol;
      // Strings are length-prefixed by character count, not byte count; the writer must use the
      // same StringSizeType or the lengths will be misread.
      _expression = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _expressionParserName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _expressionTitle = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _extendLineOnFit = reader.ReadVariantBool(true);
      _extensionLineOffset = reader.ReadDouble();
      _extensionLineOption = (DimensionPartOptions)reader.ReadInt32();
      _extensionLineOvershot = reader.ReadDouble();
      _extensionLineSymbol = reader.ReadCIMObject() as CIMLineSymbol;
      _iD = reader.ReadInt32();
      _markerFit = (DimensionMarkerFit)reader.ReadInt32();
      _markerFitTolerance = reader.ReadDouble();
      _markerOption = (DimensionPartOptions)reader.ReadInt32();
      _name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _prefix = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _suffix = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _textFit = (DimensionTextFit)reader.ReadInt32();
      _textOption = (DimensionTextOption)reader.ReadInt32();
      _textSymbol = reader.ReadCIMObject() as CIMTextSymbol;
    }

    /// <summary>
    /// Binary layout must match Deserialize field for field and in the same order, since the stream
    /// has no field names; adding, removing or reordering a field here without the same change in
    /// Deserialize shifts every later read. The CLSID is written only when writeCLSID is true, and
    /// the base is always called with false, so the GUID appears once, ahead of all base and
    /// derived fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Booleans use the variant-bool encoding to match ReadVariantBool on the read side; a plain
      // writer.Write(bool) would change the width.
      BinaryUtil.WriteVariantBool(_align, writer);
      writer.Write(_baselineHeight);
      BinaryUtil.WriteCIMObject(_beginMarkerSymbol, writer);
      BinaryUtil.WriteVariantBool(_convertUnits, writer);
      // Enum values go out as Int32 to match the (enum)ReadInt32() casts in Deserialize; changing
      // an enum's numeric values breaks existing binary data even when the names stay the same.
      writer.Write(Convert.ToInt32(_dimensionLineOption));
      BinaryUtil.WriteCIMObject(_dimensionLineSymbol, writer);
      writer.Write(_displayPrecision);
      BinaryUtil.WriteUnit(_displayUnits, writer);
      BinaryUtil.WriteVariantBool(_drawLineOnFit, writer);
      BinaryUtil.WriteCIMObject(_endMarkerSymbol, writer);
      BinaryUtil.WriteString(_expression, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_expressionParserName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_expressionTitle, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_extendLineOnFit, writer);
      writer.Write(_extensionLineOffset);
      writer.Write(Convert.ToInt32(_extensionLineOption));
      writer.Write(_extensionLineOvershot);
      BinaryUtil.WriteCIMObject(_extensionLineSymbol, writer);
      writer.Write(_iD);
      writer.Write(Convert.ToInt32(_markerFit));
      writer.Write(_markerFitTolerance);
      writer.Write(Convert.ToInt32(_markerOption));
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_prefix, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_suffix, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(_textFit));
      writer.Write(Convert.ToInt32(_textOption));
      BinaryUtil.WriteCIMObject(_textSymbol, writer);
    }
    #endregion Binary Serialization

  }
}
