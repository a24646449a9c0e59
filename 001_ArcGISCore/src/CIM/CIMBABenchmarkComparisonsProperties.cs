/*
 * Holds the settings of a benchmark comparison: which name field, site attributes and variables to
 * compare, which difference columns and summary rows to add, how top/bottom, above/below and
 * extreme values are chosen, and the colours used to draw them. Each public setter stores its
 * value and raises a change notification keyed by the matching XML element name. The same backing
 * fields travel through three formats: XML through ReadXmlElement and WriteXmlElements, JSON
 * through the JObject Serialize and Deserialize pair behind ToJson and FromJson, and a binary
 * stream whose field order must match exactly between writer and reader. Every reader and writer
 * hands off to the base class before it touches this class's fields, and the binary writer can put
 * the type identifier in front of the base data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// BA Benchmark Comparisons tool Properties
  /// </summary>
  public class CIMBABenchmarkComparisonsProperties : CIMObject
  {

    #region Private Constants
    /// <summary>
    /// XML element names. The setters below also pass them to RaisePropertyChanged as the property
    /// name. Each string equals the name of its property, so renaming a property without its
    /// constant, or the reverse, makes notifications name a property that does not exist and breaks
    /// XML files written under the old name.
    /// </summary>
    private const string _xml_element_NameField = "NameField";
    private const string _xml_element_SiteAttributes = "SiteAttributes";
    private const string _xml_element_Variables = "Variables";
    private const string _xml_element_AddDifferenceField = "AddDifferenceField";
    private const string _xml_element_AddPercentDifferenceField = "AddPercentDifferenceField";
    private const string _xml_element_AddAverageRow = "AddAverageRow";
    private const string _xml_element_AddMedianRow = "AddMedianRow";
    private const string _xml_element_AddStandardDeviationRow = "AddStandardDeviationRow";
    private const string _xml_element_IsTableTransposed = "IsTableTransposed";
    private const string _xml_element_BenchmarkMethod = "BenchmarkMethod";
    private const string _xml_element_TopAndBottomType = "TopAndBottomType";
    private const string _xml_element_AboveAndBelowType = "AboveAndBelowType";
    private const string _xml_element_HighlightExtremesType = "HighlightExtremesType";
    private const string _xml_element_TopRecordsNumber = "TopRecordsNumber";
    private const string _xml_element_BottomRecordsNumber = "BottomRecordsNumber";
    private const string _xml_element_BenchmarkFeatureID = "BenchmarkFeatureID";
    private const string _xml_element_NumberOfQuantiles = "NumberOfQuantiles";
    private const string _xml_element_LowerExtremeLimit = "LowerExtremeLimit";
    private const string _xml_element_HigherExtremeLimit = "HigherExtremeLimit";
    private const string _xml_element_MapVariable = "MapVariable";
    private const string _xml_element_BenchmarkStyle = "BenchmarkStyle";
    private const string _xml_element_FillColor = "FillColor";
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_OutlineColor = "OutlineColor";
    private const string _xml_element_OutlineSize = "OutlineSize";
    private const string _xml_element_AboveColor = "AboveColor";
    private const string _xml_element_BelowColor = "BelowColor";
    private const string _xml_element_InBetweenColor = "InBetweenColor";
    private const string _xml_element_Quartile1Color = "Quartile1Color";
    private const string _xml_element_Quartile2Color = "Quartile2Color";
    private const string _xml_element_Quartile3Color = "Quartile3Color";
    private const string _xml_element_Quartile4Color = "Quartile4Color";
    private const string _xml_element_TopColor = "TopColor";
    private const string _xml_element_BottomColor = "BottomColor";
    private const string _xml_element_GeographyLevels = "GeographyLevels";
    private const string _xml_element_NeighboringGeographies = "NeighboringGeographies";
    private const string _xml_element_DataSource = "DataSource";
    private const string _xml_element_ResultsPaneSettings = "ResultsPaneSettings";

    /// <summary>
    /// Type identifier that the binary Serialize writes ahead of all other data when writeCLSID is
    /// true. The binary Deserialize begins straight with base data and never reads it, so whoever
    /// reads the stream must consume the identifier before calling in.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("B556DC88-208E-4789-8C77-82A24F37E8CF");
    /// <summary>
    /// JSON keys are the camel-case forms of the XML names, held in separate constants. Changing a
    /// key here affects only the JSON path, and stored JSON written under the old key is no longer
    /// picked up by Deserialize.
    /// </summary>
    private const string _json_property_nameField = "nameField";
    private const string _json_property_siteAttributes = "siteAttributes";
    private const string _json_property_variables = "variables";
    private const string _json_property_addDifferenceField = "addDifferenceField";
    private const string _json_property_addPercentDifferenceField = "addPercentDifferenceField";
    private const string _json_property_addAverageRow = "addAverageRow";
    private const string _json_property_addMedianRow = "addMedianRow";
    private const string _json_property_addStandardDeviationRow = "addStandardDeviationRow";
    private const string _json_property_isTableTransposed = "isTableTransposed";
    private const string _json_property_benchmarkMethod = "benchmarkMethod";
    private const string _json_property_topAndBottomType = "topAndBottomType";
    private const string _json_property_aboveAndBelowType = "aboveAndBelowType";
    private const string _json_property_highlightExtremesType = "highlightExtremesType";
    private const string _json_property_topRecordsNumber = "topRecordsNumber";
    private const string _json_property_bottomRecordsNumber = "bottomRecordsNumber";
    private const string _json_property_benchmarkFeatureID = "benchmarkFeatureID";
    private const string _json_property_numberOfQuantiles = "numberOfQuantiles";
    private const string _json_property_lowerExtremeLimit = "lowerExtremeLimit";
    private const string _json_property_higherExtremeLimit = "higherExtremeLimit";
    private const string _json_property_mapVariable = "mapVariable";
    private const string _json_property_benchmarkStyle = "benchmarkStyle";
    private const string _json_property_fillColor = "fillColor";
    private const string _json_property_colorRamp = "colorRamp";
    private const string _json_property_outlineColor = "outlineColor";
    private const string _json_property_outlineSize = "outlineSize";
    private const string _json_property_aboveColor = "aboveColor";
    private const string _json_property_belowColor = "belowColor";
    private const string _json_property_inBetweenColor = "inBetweenColor";
    private const string _json_property_quartile1Color = "quartile1Color";
    private const string _json_property_quartile2Color = "quartile2Color";
    private const string _json_property_quartile3Color = "quartile3Color";
    private const string _json_property_quartile4Color = "quartile4Color";
    private const string _json_property_topColor = "topColor";
    private const string _json_property_bottomColor = "bottomColor";
    private const string _json_property_geographyLevels = "geographyLevels";
    private const string _json_property_neighboringGeographies = "neighboringGeographies";
    private const string _json_property_dataSource = "dataSource";
    private const string _json_property_resultsPaneSettings = "resultsPaneSettings";

    #endregion

    #region Private Members

    /// <summary>
    /// Every serializer reads and writes these backing fields directly and bypasses the setters, so
    /// loading from XML, JSON or binary raises no property-change notifications.
    /// </summary>
    private string _nameField;
    /// <summary>
    /// Arrays are kept by reference exactly as assigned. Editing an element of the caller's array
    /// afterwards changes this object too, and raises no notification.
    /// </summary>
    private string[] _siteAttributes;
    private string[] _variables;
    private bool _addDifferenceField;
    private bool _addPercentDifferenceField;
    private bool _addAverageRow;
    private bool _addMedianRow;
    private bool _addStandardDeviationRow;
    private bool _isTableTransposed;
    /// <summary>
    /// The DefaultValue attribute on the field, the attribute on the matching property, the field
    /// initializer and the default passed to the JSON writer all carry the same value. For example,
    /// TopRecordsNumber is 5 in all four places, and changing only one makes them disagree.
    /// </summary>
    [DefaultValue(BABenchmarkMethod.None)]
    private BABenchmarkMethod _benchmarkMethod = BABenchmarkMethod.None;
    [DefaultValue(BABenchmarkTopAndBottomType.Rank)]
    private BABenchmarkTopAndBottomType _topAndBottomType = BABenchmarkTopAndBottomType.Rank;
    [DefaultValue(BABenchmarkAboveAndBelowType.RawValue)]
    private BABenchmarkAboveAndBelowType _aboveAndBelowType = BABenchmarkAboveAndBelowType.RawValue;
    [DefaultValue(BABenchmarkHighlightExtremesType.IQR)]
    private BABenchmarkHighlightExtremesType _highlightExtremesType = BABenchmarkHighlightExtremesType.IQR;
    /// <summary>
    /// Both record counts start at 5. Nothing checks them against the number of rows, so any int,
    /// including zero or a negative number, is stored as given.
    /// </summary>
    [DefaultValue(5)]
    private int _topRecordsNumber = 5;
    [DefaultValue(5)]
    private int _bottomRecordsNumber = 5;
    private string _benchmarkFeatureID;
    /// <summary>
    /// Starts at 4. The four quartile colour fields below are separate slots that do not depend on
    /// this count, so setting it to 5 adds no fifth colour.
    /// </summary>
    [DefaultValue(4)]
    private int _numberOfQuantiles = 4;
    /// <summary>
    /// The limits start at -1.0 and 1.0. Nothing here keeps the lower one below the higher one, so
    /// storing 2.0 and -2.0 is accepted and written out unchanged.
    /// </summary>
    [DefaultValue(-1d)]
    private double _lowerExtremeLimit = -1.0;
    [DefaultValue(1d)]
    private double _higherExtremeLimit = 1.0;
    private string _mapVariable;
    /// <summary>
    /// Has no initializer and no DefaultValue attribute, so a new instance starts at the enum's
    /// zero value. The JSON writer still writes it on every call, as its member name.
    /// </summary>
    private BABenchmarkStyle _benchmarkStyle;
    private CIMRGBColor _fillColor;
    private CIMColorRamp _colorRamp;
    private CIMRGBColor _outlineColor;
    /// <summary>
    /// Outline width starts at 0.0, the same value the JSON Serialize passes as this field's
    /// default.
    /// </summary>
    [DefaultValue(0d)]
    private double _outlineSize = 0.0;
    private CIMRGBColor _aboveColor;
    private CIMRGBColor _belowColor;
    private CIMRGBColor _inBetweenColor;
    /// <summary>
    /// Four fixed colour slots, each of type CIMRGBColor like the fill, outline and
    /// above/below/in-between colours. All of them are nested CIM objects and can be null.
    /// </summary>
    private CIMRGBColor _quartile1Color;
    private CIMRGBColor _quartile2Color;
    private CIMRGBColor _quartile3Color;
    private CIMRGBColor _quartile4Color;
    /// <summary>
    /// These two are typed as the broader CIMColor, not CIMRGBColor. The JSON Deserialize reads
    /// them through TryGetCIMColorMember, while the RGB-typed fields use the typed object helper.
    /// </summary>
    private CIMColor _topColor;
    private CIMColor _bottomColor;
    private string[] _geographyLevels;
    /// <summary>
    /// The items are themselves CIM objects. Each serializer therefore uses its CIM-object array
    /// helper here, not the simple-array helper it uses for the string arrays.
    /// </summary>
    private CIMBANeighboringGeographyInfo[] _neighboringGeographies;
    private string _dataSource;
    /// <summary>
    /// A nested settings object that each format writes and reads as one child object, delegating
    /// its own fields to that class.
    /// </summary>
    private CIMBABenchmarkComparisonsResultsPaneSettings _resultsPaneSettings;

    #endregion

    #region Public Properties

    /// <summary>
    /// NameField.
    /// </summary>
    public string NameField
    {
      // Every setter in this class works the same way. It assigns without comparing, then raises a
      // change event on every assignment, even when the new value equals the old one, and passes
      // the XML element constant as the property name.
      get => _nameField;
      set
      {
        _nameField = value;
        RaisePropertyChanged(_xml_element_NameField);
      }
    }
    /// <summary>
    /// SiteAttributes.
    /// </summary>
    public string[] SiteAttributes
    {
      // Null is accepted. Each writer receives whatever reference the field holds, so a null array
      // reaches the XML, JSON and binary helpers unchanged.
      get => _siteAttributes;
      set
      {
        _siteAttributes = value;
        RaisePropertyChanged(_xml_element_SiteAttributes);
      }
    }
    /// <summary>
    /// Variables.
    /// </summary>
    public string[] Variables
    {
      // Returns the stored array itself, not a copy. Changing an element through the result alters
      // this object without any event.
      get => _variables;
      set
      {
        _variables = value;
        RaisePropertyChanged(_xml_element_Variables);
      }
    }
    /// <summary>
    /// AddDifferenceField.
    /// </summary>
    public bool AddDifferenceField
    {
      // Like the other five flags, it starts false and is written in JSON against a default of
      // false. In binary it goes through the variant-bool writer and reader pair.
      get => _addDifferenceField;
      set
      {
        _addDifferenceField = value;
        RaisePropertyChanged(_xml_element_AddDifferenceField);
      }
    }
    /// <summary>
    /// AddPercentDifferenceField.
    /// </summary>
    public bool AddPercentDifferenceField
    {
      get => _addPercentDifferenceField;
      set
      {
        _addPercentDifferenceField = value;
        RaisePropertyChanged(_xml_element_AddPercentDifferenceField);
      }
    }
    /// <summary>
    /// AddAverageRow.
    /// </summary>
    public bool AddAverageRow
    {
      get => _addAverageRow;
      set
      {
        _addAverageRow = value;
        RaisePropertyChanged(_xml_element_AddAverageRow);
      }
    }
    /// <summary>
    /// AddMedianRow.
    /// </summary>
    public bool AddMedianRow
    {
      get => _addMedianRow;
      set
      {
        _addMedianRow = value;
        RaisePropertyChanged(_xml_element_AddMedianRow);
      }
    }
    /// <summary>
    /// AddStandardDeviationRow.
    /// </summary>
    public bool AddStandardDeviationRow
    {
      get => _addStandardDeviationRow;
      set
      {
        _addStandardDeviationRow = value;
        RaisePropertyChanged(_xml_element_AddStandardDeviationRow);
      }
    }
    /// <summary>
    /// IsTableTransposed.
    /// </summary>
    public bool IsTableTransposed
    {
      get => _isTableTransposed;
      set
      {
        _isTableTransposed = value;
        RaisePropertyChanged(_xml_element_IsTableTransposed);
      }
    }
    /// <summary>
    /// BenchmarkMethod.
    /// </summary>
    [DefaultValue(BABenchmarkMethod.None)]
    public BABenchmarkMethod BenchmarkMethod
    {
      // The enum setters do not check the value. A cast integer outside the declared members is
      // stored, written by the binary writer as that number, and written in JSON as the ToString
      // result, which for an undeclared value is the number's digits.
      get => _benchmarkMethod;
      set
      {
        _benchmarkMethod = value;
        RaisePropertyChanged(_xml_element_BenchmarkMethod);
      }
    }
    /// <summary>
    /// TopAndBottomType.
    /// </summary>
    [DefaultValue(BABenchmarkTopAndBottomType.Rank)]
    public BABenchmarkTopAndBottomType TopAndBottomType
    {
      get => _topAndBottomType;
      set
      {
        _topAndBottomType = value;
        RaisePropertyChanged(_xml_element_TopAndBottomType);
      }
    }
    /// <summary>
    /// AboveAndBelowType.
    /// </summary>
    [DefaultValue(BABenchmarkAboveAndBelowType.RawValue)]
    public BABenchmarkAboveAndBelowType AboveAndBelowType
    {
      get => _aboveAndBelowType;
      set
      {
        _aboveAndBelowType = value;
        RaisePropertyChanged(_xml_element_AboveAndBelowType);
      }
    }
    /// <summary>
    /// HighlightExtremesType.
    /// </summary>
    [DefaultValue(BABenchmarkHighlightExtremesType.IQR)]
    public BABenchmarkHighlightExtremesType HighlightExtremesType
    {
      get => _highlightExtremesType;
      set
      {
        _highlightExtremesType = value;
        RaisePropertyChanged(_xml_element_HighlightExtremesType);
      }
    }
    /// <summary>
    /// TopRecordsNumber.
    /// </summary>
    [DefaultValue(5)]
    public int TopRecordsNumber
    {
      // Assigning the same number again still raises the event, because the setter does no
      // comparison.
      get => _topRecordsNumber;
      set
      {
        _topRecordsNumber = value;
        RaisePropertyChanged(_xml_element_TopRecordsNumber);
      }
    }
    /// <summary>
    /// BottomRecordsNumber.
    /// </summary>
    [DefaultValue(5)]
    public int BottomRecordsNumber
    {
      get => _bottomRecordsNumber;
      set
      {
        _bottomRecordsNumber = value;
        RaisePropertyChanged(_xml_element_BottomRecordsNumber);
      }
    }
    /// <summary>
    /// BenchmarkFeatureID.
    /// </summary>
    public string BenchmarkFeatureID
    {
      get => _benchmarkFeatureID;
      set
      {
        _benchmarkFeatureID = value;
        RaisePropertyChanged(_xml_element_BenchmarkFeatureID);
      }
    }
    /// <summary>
    /// NumberOfQuantiles.
    /// </summary>
    [DefaultValue(4)]
    public int NumberOfQuantiles
    {
      // No lower bound is enforced. A value of 0 or less is stored and serialized like any other.
      get => _numberOfQuantiles;
      set
      {
        _numberOfQuantiles = value;
        RaisePropertyChanged(_xml_element_NumberOfQuantiles);
      }
    }
    /// <summary>
    /// LowerExtremeLimit.
    /// </summary>
    [DefaultValue(-1d)]
    public double LowerExtremeLimit
    {
      get => _lowerExtremeLimit;
      set
      {
        _lowerExtremeLimit = value;
        RaisePropertyChanged(_xml_element_LowerExtremeLimit);
      }
    }
    /// <summary>
    /// HigherExtremeLimit.
    /// </summary>
    [DefaultValue(1d)]
    public double HigherExtremeLimit
    {
      // Kept apart from LowerExtremeLimit. The two setters raise separate events, so a listener
      // that needs both sees an intermediate state after the first assignment.
      get => _higherExtremeLimit;
      set
      {
        _higherExtremeLimit = value;
        RaisePropertyChanged(_xml_element_HigherExtremeLimit);
      }
    }
    /// <summary>
    /// MapVariable.
    /// </summary>
    public string MapVariable
    {
      get => _mapVariable;
      set
      {
        _mapVariable = value;
        RaisePropertyChanged(_xml_element_MapVariable);
      }
    }
    /// <summary>
    /// BenchmarkStyle.
    /// </summary>
    public BABenchmarkStyle BenchmarkStyle
    {
      // Stored and serialized as a plain enum. JSON uses the member name, and binary uses the
      // Int32 from Convert.ToInt32.
      get => _benchmarkStyle;
      set
      {
        _benchmarkStyle = value;
        RaisePropertyChanged(_xml_element_BenchmarkStyle);
      }
    }
    /// <summary>
    /// FillColor.
    /// </summary>
    public CIMRGBColor FillColor
    {
      // Colour setters keep the object reference. Mutating that colour object later changes what
      // this instance serializes, without an event.
      get => _fillColor;
      set
      {
        _fillColor = value;
        RaisePropertyChanged(_xml_element_FillColor);
      }
    }
    /// <summary>
    /// ColorRamp.
    /// </summary>
    public CIMColorRamp ColorRamp
    {
      // A ramp is stored alongside the single fill colour. This class does not choose between
      // them, and both are written whenever they are set.
      get => _colorRamp;
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }
    /// <summary>
    /// OutlineColor.
    /// </summary>
    public CIMRGBColor OutlineColor
    {
      get => _outlineColor;
      set
      {
        _outlineColor = value;
        RaisePropertyChanged(_xml_element_OutlineColor);
      }
    }
    /// <summary>
    /// OutlineSize.
    /// </summary>
    [DefaultValue(0d)]
    public double OutlineSize
    {
      get => _outlineSize;
      set
      {
        _outlineSize = value;
        RaisePropertyChanged(_xml_element_OutlineSize);
      }
    }
    /// <summary>
    /// AboveColor.
    /// </summary>
    public CIMRGBColor AboveColor
    {
      get => _aboveColor;
      set
      {
        _aboveColor = value;
        RaisePropertyChanged(_xml_element_AboveColor);
      }
    }
    /// <summary>
    /// BelowColor.
    /// </summary>
    public CIMRGBColor BelowColor
    {
      get => _belowColor;
      set
      {
        _belowColor = value;
        RaisePropertyChanged(_xml_element_BelowColor);
      }
    }
    /// <summary>
    /// InBetweenColor.
    /// </summary>
    public CIMRGBColor InBetweenColor
    {
      get => _inBetweenColor;
      set
      {
        _inBetweenColor = value;
        RaisePropertyChanged(_xml_element_InBetweenColor);
      }
    }
    /// <summary>
    /// Quartile1Color.
    /// </summary>
    public CIMRGBColor Quartile1Color
    {
      get => _quartile1Color;
      set
      {
        _quartile1Color = value;
        RaisePropertyChanged(_xml_element_Quartile1Color);
      }
    }
    /// <summary>
    /// Quartile2Color.
    /// </summary>
    public CIMRGBColor Quartile2Color
    {
      get => _quartile2Color;
      set
      {
        _quartile2Color = value;
        RaisePropertyChanged(_xml_element_Quartile2Color);
      }
    }
    /// <summary>
    /// Quartile3Color.
    /// </summary>
    public CIMRGBColor Quartile3Color
    {
      get => _quartile3Color;
      set
      {
        _quartile3Color = value;
        RaisePropertyChanged(_xml_element_Quartile3Color);
      }
    }
    /// <summary>
    /// Quartile4Color.
    /// </summary>
    public CIMRGBColor Quartile4Color
    {
      get => _quartile4Color;
      set
      {
        _quartile4Color = value;
        RaisePropertyChanged(_xml_element_Quartile4Color);
      }
    }
    /// <summary>
    /// TopColor.
    /// </summary>
    public CIMColor TopColor
    {
      // Accepts any CIMColor, not only RGB colours. In binary, the reader's as CIMColor cast keeps
      // any object that is a CIMColor and turns anything else into null.
      get => _topColor;
      set
      {
        _topColor = value;
        RaisePropertyChanged(_xml_element_TopColor);
      }
    }
    /// <summary>
    /// BottomColor.
    /// </summary>
    public CIMColor BottomColor
    {
      get => _bottomColor;
      set
      {
        _bottomColor = value;
        RaisePropertyChanged(_xml_element_BottomColor);
      }
    }
    /// <summary>
    /// GeographyLevels.
    /// </summary>
    public string[] GeographyLevels
    {
      get => _geographyLevels;
      set
      {
        _geographyLevels = value;
        RaisePropertyChanged(_xml_element_GeographyLevels);
      }
    }
    /// <summary>
    /// NeighboringGeographies.
    /// </summary>
    public CIMBANeighboringGeographyInfo[] NeighboringGeographies
    {
      // Null and empty arrays are both accepted. Each entry is a CIM object that the array helpers
      // serialize on its own.
      get => _neighboringGeographies;
      set
      {
        _neighboringGeographies = value;
        RaisePropertyChanged(_xml_element_NeighboringGeographies);
      }
    }
    /// <summary>
    /// DataSource.
    /// </summary>
    public string DataSource
    {
      get => _dataSource;
      set
      {
        _dataSource = value;
        RaisePropertyChanged(_xml_element_DataSource);
      }
    }
    /// <summary>
    /// ResultsPaneSettings.
    /// </summary>
    public CIMBABenchmarkComparisonsResultsPaneSettings ResultsPaneSettings
    {
      // Replacing this object raises one event for ResultsPaneSettings. Changes made inside the
      // nested object raise nothing here.
      get => _resultsPaneSettings;
      set
      {
        _resultsPaneSettings = value;
        RaisePropertyChanged(_xml_element_ResultsPaneSettings);
      }
    }
    #endregion

    #region Private and internal methods

    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Gives the base class first pick of the current element, so an element it consumed is not
      // read twice. Each branch below reads exactly one element and returns true. A name that
      // matches none of them returns false and leaves the element for the caller. The ==
      // comparison is ordinal and case-sensitive, so "namefield" matches nothing.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_NameField)
      {
        _nameField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_SiteAttributes)
      {
        // String lists go through the simple array reader. NeighboringGeographies further down
        // uses the CIM array reader, because its items are CIM objects.
        _siteAttributes = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Variables)
      {
        _variables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_AddDifferenceField)
      {
        _addDifferenceField = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_AddPercentDifferenceField)
      {
        _addPercentDifferenceField = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_AddAverageRow)
      {
        _addAverageRow = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_AddMedianRow)
      {
        _addMedianRow = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_AddStandardDeviationRow)
      {
        _addStandardDeviationRow = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_IsTableTransposed)
      {
        _isTableTransposed = reader.ReadBasicElement<bool>();
        return true;
      }
      // Enums are read through the same generic basic-element reader as the ints and doubles, with
      // the enum type as the type argument.
      if (reader.Name == _xml_element_BenchmarkMethod)
      {
        _benchmarkMethod = reader.ReadBasicElement<BABenchmarkMethod>();
        return true;
      }
      if (reader.Name == _xml_element_TopAndBottomType)
      {
        _topAndBottomType = reader.ReadBasicElement<BABenchmarkTopAndBottomType>();
        return true;
      }
      if (reader.Name == _xml_element_AboveAndBelowType)
      {
        _aboveAndBelowType = reader.ReadBasicElement<BABenchmarkAboveAndBelowType>();
        return true;
      }
      if (reader.Name == _xml_element_HighlightExtremesType)
      {
        _highlightExtremesType = reader.ReadBasicElement<BABenchmarkHighlightExtremesType>();
        return true;
      }
      if (reader.Name == _xml_element_TopRecordsNumber)
      {
        _topRecordsNumber = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_BottomRecordsNumber)
      {
        _bottomRecordsNumber = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_BenchmarkFeatureID)
      {
        _benchmarkFeatureID = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_NumberOfQuantiles)
      {
        _numberOfQuantiles = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_LowerExtremeLimit)
      {
        _lowerExtremeLimit = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_HigherExtremeLimit)
      {
        _higherExtremeLimit = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_MapVariable)
      {
        _mapVariable = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_BenchmarkStyle)
      {
        _benchmarkStyle = reader.ReadBasicElement<BABenchmarkStyle>();
        return true;
      }
      if (reader.Name == _xml_element_FillColor)
      {
        // Nested colours are read as whole CIM elements. The type argument names the class
        // expected for that element, CIMRGBColor here and CIMColor for the top and bottom colours.
        _fillColor = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }
      if (reader.Name == _xml_element_OutlineColor)
      {
        _outlineColor = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      if (reader.Name == _xml_element_OutlineSize)
      {
        _outlineSize = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_AboveColor)
      {
        _aboveColor = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      if (reader.Name == _xml_element_BelowColor)
      {
        _belowColor = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      if (reader.Name == _xml_element_InBetweenColor)
      {
        _inBetweenColor = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      if (reader.Name == _xml_element_Quartile1Color)
      {
        _quartile1Color = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      if (reader.Name == _xml_element_Quartile2Color)
      {
        _quartile2Color = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      if (reader.Name == _xml_element_Quartile3Color)
      {
        _quartile3Color = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      if (reader.Name == _xml_element_Quartile4Color)
      {
        _quartile4Color = reader.ReadCIMElement<CIMRGBColor>();
        return true;
      }
      // Read as the broader CIMColor, matching the field type, while the quartile and above/below
      // colours use CIMRGBColor.
      if (reader.Name == _xml_element_TopColor)
      {
        _topColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_BottomColor)
      {
        _bottomColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_GeographyLevels)
      {
        _geographyLevels = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_NeighboringGeographies)
      {
        // The CIM array reader builds one CIMBANeighboringGeographyInfo per child. The string
        // arrays use the simple array reader instead.
        _neighboringGeographies = reader.ReadCIMArrayElement<CIMBANeighboringGeographyInfo>();
        return true;
      }
      if (reader.Name == _xml_element_DataSource)
      {
        _dataSource = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ResultsPaneSettings)
      {
        _resultsPaneSettings = reader.ReadCIMElement<CIMBABenchmarkComparisonsResultsPaneSettings>();
        return true;
      }

      // Reached only when neither the base class nor any branch above recognised the element name.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Writes the base elements first, then this class's fields in declaration order. The reader
      // matches elements by name, so the order of its branches need not follow this order.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_NameField, _nameField);
      writer.WriteArrayElement(_xml_element_SiteAttributes, _siteAttributes);
      writer.WriteArrayElement(_xml_element_Variables, _variables);
      writer.WriteElement(_xml_element_AddDifferenceField, _addDifferenceField);
      writer.WriteElement(_xml_element_AddPercentDifferenceField, _addPercentDifferenceField);
      writer.WriteElement(_xml_element_AddAverageRow, _addAverageRow);
      writer.WriteElement(_xml_element_AddMedianRow, _addMedianRow);
      writer.WriteElement(_xml_element_AddStandardDeviationRow, _addStandardDeviationRow);
      writer.WriteElement(_xml_element_IsTableTransposed, _isTableTransposed);
      writer.WriteElement(_xml_element_BenchmarkMethod, _benchmarkMethod);
      writer.WriteElement(_xml_element_TopAndBottomType, _topAndBottomType);
      writer.WriteElement(_xml_element_AboveAndBelowType, _aboveAndBelowType);
      writer.WriteElement(_xml_element_HighlightExtremesType, _highlightExtremesType);
      writer.WriteElement(_xml_element_TopRecordsNumber, _topRecordsNumber);
      writer.WriteElement(_xml_element_BottomRecordsNumber, _bottomRecordsNumber);
      writer.WriteElement(_xml_element_BenchmarkFeatureID, _benchmarkFeatureID);
      writer.WriteElement(_xml_element_NumberOfQuantiles, _numberOfQuantiles);
      writer.WriteElement(_xml_element_LowerExtremeLimit, _lowerExtremeLimit);
      writer.WriteElement(_xml_element_HigherExtremeLimit, _higherExtremeLimit);
      writer.WriteElement(_xml_element_MapVariable, _mapVariable);
      writer.WriteElement(_xml_element_BenchmarkStyle, _benchmarkStyle);
      writer.WriteElement(_xml_element_FillColor, _fillColor);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
      writer.WriteElement(_xml_element_OutlineColor, _outlineColor);
      writer.WriteElement(_xml_element_OutlineSize, _outlineSize);
      writer.WriteElement(_xml_element_AboveColor, _aboveColor);
      writer.WriteElement(_xml_element_BelowColor, _belowColor);
      writer.WriteElement(_xml_element_InBetweenColor, _inBetweenColor);
      writer.WriteElement(_xml_element_Quartile1Color, _quartile1Color);
      writer.WriteElement(_xml_element_Quartile2Color, _quartile2Color);
      writer.WriteElement(_xml_element_Quartile3Color, _quartile3Color);
      writer.WriteElement(_xml_element_Quartile4Color, _quartile4Color);
      writer.WriteElement(_xml_element_TopColor, _topColor);
      writer.WriteElement(_xml_element_BottomColor, _bottomColor);
      writer.WriteArrayElement(_xml_element_GeographyLevels, _geographyLevels);
      writer.WriteArrayElement(_xml_element_NeighboringGeographies, _neighboringGeographies);
      writer.WriteElement(_xml_element_DataSource, _dataSource);
      writer.WriteElement(_xml_element_ResultsPaneSettings, _resultsPaneSettings);
    }

    /// <summary>
    /// Fills the JObject after the base class. The four enums here and BenchmarkStyle are assigned
    /// straight through the indexer as their ToString names, so BenchmarkMethod at its initial
    /// value becomes the string "None". Because the key is set directly, it is present after every
    /// call, whatever the settings say.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_nameField, _nameField, true);
      jObject.AddSimpleArrayProperty(_json_property_siteAttributes, _siteAttributes);
      jObject.AddSimpleArrayProperty(_json_property_variables, _variables);
      jObject.AddValueProperty(_json_property_addDifferenceField, _addDifferenceField, false, settings);
      jObject.AddValueProperty(_json_property_addPercentDifferenceField, _addPercentDifferenceField, false, settings);
      jObject.AddValueProperty(_json_property_addAverageRow, _addAverageRow, false, settings);
      jObject.AddValueProperty(_json_property_addMedianRow, _addMedianRow, false, settings);
      jObject.AddValueProperty(_json_property_addStandardDeviationRow, _addStandardDeviationRow, false, settings);
      jObject.AddValueProperty(_json_property_isTableTransposed, _isTableTransposed, false, settings);
      jObject[_json_property_benchmarkMethod] = _benchmarkMethod.ToString(); 
      jObject[_json_property_topAndBottomType] = _topAndBottomType.ToString(); 
      jObject[_json_property_aboveAndBelowType] = _aboveAndBelowType.ToString(); 
      jObject[_json_property_highlightExtremesType] = _highlightExtremesType.ToString(); 
      // The third argument repeats the field's starting value: 5, 5, 4, -1.0, 1.0, and 0.0 for
      // outline size further down. If a default changes, keep these equal to the field
      // initializers and the DefaultValue attributes.
      jObject.AddValueProperty(_json_property_topRecordsNumber, _topRecordsNumber, 5, settings);
      jObject.AddValueProperty(_json_property_bottomRecordsNumber, _bottomRecordsNumber, 5, settings);
      jObject.AddValueProperty(_json_property_benchmarkFeatureID, _benchmarkFeatureID, true);
      jObject.AddValueProperty(_json_property_numberOfQuantiles, _numberOfQuantiles, 4, settings);
      jObject.AddValueProperty(_json_property_lowerExtremeLimit, _lowerExtremeLimit, -1.0, settings);
      jObject.AddValueProperty(_json_property_higherExtremeLimit, _higherExtremeLimit, 1.0, settings);
      jObject.AddValueProperty(_json_property_mapVariable, _mapVariable, true);
      // BenchmarkStyle has no initializer, so a new instance writes the name of the enum's zero
      // member here.
      jObject[_json_property_benchmarkStyle] = _benchmarkStyle.ToString(); 
      jObject.AddCIMObjectProperty(_json_property_fillColor, _fillColor, settings);
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      jObject.AddCIMObjectProperty(_json_property_outlineColor, _outlineColor, settings);
      jObject.AddValueProperty(_json_property_outlineSize, _outlineSize, 0.0, settings);
      jObject.AddCIMObjectProperty(_json_property_aboveColor, _aboveColor, settings);
      jObject.AddCIMObjectProperty(_json_property_belowColor, _belowColor, settings);
      jObject.AddCIMObjectProperty(_json_property_inBetweenColor, _inBetweenColor, settings);
      jObject.AddCIMObjectProperty(_json_property_quartile1Color, _quartile1Color, settings);
      jObject.AddCIMObjectProperty(_json_property_quartile2Color, _quartile2Color, settings);
      jObject.AddCIMObjectProperty(_json_property_quartile3Color, _quartile3Color, settings);
      jObject.AddCIMObjectProperty(_json_property_quartile4Color, _quartile4Color, settings);
      jObject.AddCIMObjectProperty(_json_property_topColor, _topColor, settings);
      jObject.AddCIMObjectProperty(_json_property_bottomColor, _bottomColor, settings);
      jObject.AddSimpleArrayProperty(_json_property_geographyLevels, _geographyLevels);
      // Neighbouring geographies go through the CIM-object array helper, so each entry is
      // serialized as its own nested JSON object.
      jObject.AddCIMObjectArrayProperty(_json_property_neighboringGeographies, _neighboringGeographies, settings);
      jObject.AddValueProperty(_json_property_dataSource, _dataSource, true);
      jObject.AddCIMObjectProperty(_json_property_resultsPaneSettings, _resultsPaneSettings, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Reads after the base class. The TrySet helpers take the field by ref and write it in
      // place. Any field they leave alone keeps the value it held before the call, which on a
      // fresh instance is its initializer, such as 5 for topRecordsNumber.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_nameField, ref _nameField);
      jObject.TrySetSimpleArrayMember(_json_property_siteAttributes, ref _siteAttributes);
      jObject.TrySetSimpleArrayMember(_json_property_variables, ref _variables);
      jObject.TrySetSimpleMember(_json_property_addDifferenceField, ref _addDifferenceField);
      jObject.TrySetSimpleMember(_json_property_addPercentDifferenceField, ref _addPercentDifferenceField);
      jObject.TrySetSimpleMember(_json_property_addAverageRow, ref _addAverageRow);
      jObject.TrySetSimpleMember(_json_property_addMedianRow, ref _addMedianRow);
      jObject.TrySetSimpleMember(_json_property_addStandardDeviationRow, ref _addStandardDeviationRow);
      jObject.TrySetSimpleMember(_json_property_isTableTransposed, ref _isTableTransposed);
      // The enum helper parses the member-name strings that Serialize writes through ToString.
      jObject.TrySetEnumMember(_json_property_benchmarkMethod, ref _benchmarkMethod);
      jObject.TrySetEnumMember(_json_property_topAndBottomType, ref _topAndBottomType);
      jObject.TrySetEnumMember(_json_property_aboveAndBelowType, ref _aboveAndBelowType);
      jObject.TrySetEnumMember(_json_property_highlightExtremesType, ref _highlightExtremesType);
      jObject.TrySetSimpleMember(_json_property_topRecordsNumber, ref _topRecordsNumber);
      jObject.TrySetSimpleMember(_json_property_bottomRecordsNumber, ref _bottomRecordsNumber);
      jObject.TrySetSimpleMember(_json_property_benchmarkFeatureID, ref _benchmarkFeatureID);
      jObject.TrySetSimpleMember(_json_property_numberOfQuantiles, ref _numberOfQuantiles);
      jObject.TrySetSimpleMember(_json_property_lowerExtremeLimit, ref _lowerExtremeLimit);
      jObject.TrySetSimpleMember(_json_property_higherExtremeLimit, ref _higherExtremeLimit);
      jObject.TrySetSimpleMember(_json_property_mapVariable, ref _mapVariable);
      jObject.TrySetEnumMember(_json_property_benchmarkStyle, ref _benchmarkStyle);
      jObject.TrySetCIMObjectMember(_json_property_fillColor, ref _fillColor, settings);
      jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
      jObject.TrySetCIMObjectMember(_json_property_outlineColor, ref _outlineColor, settings);
      jObject.TrySetSimpleMember(_json_property_outlineSize, ref _outlineSize);
      jObject.TrySetCIMObjectMember(_json_property_aboveColor, ref _aboveColor, settings);
      jObject.TrySetCIMObjectMember(_json_property_belowColor, ref _belowColor, settings);
      jObject.TrySetCIMObjectMember(_json_property_inBetweenColor, ref _inBetweenColor, settings);
      jObject.TrySetCIMObjectMember(_json_property_quartile1Color, ref _quartile1Color, settings);
      jObject.TrySetCIMObjectMember(_json_property_quartile2Color, ref _quartile2Color, settings);
      jObject.TrySetCIMObjectMember(_json_property_quartile3Color, ref _quartile3Color, settings);
      jObject.TrySetCIMObjectMember(_json_property_quartile4Color, ref _quartile4Color, settings);
      // Unlike the ref-based calls around it, these two assign the helper's return value outright.
      // Each call replaces the field with whatever TryGetCIMColorMember returns for that key.
      _topColor = jObject.TryGetCIMColorMember(_json_property_topColor, settings);
      _bottomColor = jObject.TryGetCIMColorMember(_json_property_bottomColor, settings);
      jObject.TrySetSimpleArrayMember(_json_property_geographyLevels, ref _geographyLevels);
      jObject.TrySetCIMObjectArrayMember(_json_property_neighboringGeographies, ref _neighboringGeographies, settings);
      jObject.TrySetSimpleMember(_json_property_dataSource, ref _dataSource);
      jObject.TrySetCIMObjectMember(_json_property_resultsPaneSettings, ref _resultsPaneSettings, settings);
    }

    /// <exclude />
    public static CIMBABenchmarkComparisonsProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Static entry point that hands the JSON text and optional settings to JsonUtils. Settings
      // may be left null.
      return JsonUtils.FromJson<CIMBABenchmarkComparisonsProperties>(json, settings);
    }

    /// <exclude />
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Hands this instance and the optional settings to JsonUtils, which produces the JSON text.
      return JsonUtils.ToJson(this, settings);
    }

    /// <exclude />
    public CIMBABenchmarkComparisonsProperties Clone()
    {
      // Produces the copy through ProJsonUtils.Clone; no fields are copied by hand here.
      return ProJsonUtils.Clone(this);
    }

    internal override void Deserialize(BinaryReader reader)
    {
      // Reads fields in exactly the order the binary Serialize writes them, with no names or tags
      // in the stream. A field added, removed or moved on one side only shifts every later read
      // and misreads the rest of the stream. Reading starts with base data, so any type identifier
      // must already have been consumed.
      base.Deserialize(reader);
      _nameField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _siteAttributes = BinaryUtil.ReadStringArray(reader);
      _variables = BinaryUtil.ReadStringArray(reader);
      // Each flag pairs with a WriteVariantBool call in the same position in Serialize.
      _addDifferenceField = BinaryUtil.ReadVariantBool(reader, true);
      _addPercentDifferenceField = BinaryUtil.ReadVariantBool(reader, true);
      _addAverageRow = BinaryUtil.ReadVariantBool(reader, true);
      _addMedianRow = BinaryUtil.ReadVariantBool(reader, true);
      _addStandardDeviationRow = BinaryUtil.ReadVariantBool(reader, true);
      _isTableTransposed = BinaryUtil.ReadVariantBool(reader, true);
      // Enums come back as raw Int32 casts with no range check, mirroring the Convert.ToInt32
      // writes. An unknown number is stored as an undeclared enum value.
      _benchmarkMethod = (BABenchmarkMethod)reader.ReadInt32();
      _topAndBottomType = (BABenchmarkTopAndBottomType)reader.ReadInt32();
      _aboveAndBelowType = (BABenchmarkAboveAndBelowType)reader.ReadInt32();
      _highlightExtremesType = (BABenchmarkHighlightExtremesType)reader.ReadInt32();
      _topRecordsNumber = reader.ReadInt32();
      _bottomRecordsNumber = reader.ReadInt32();
      _benchmarkFeatureID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _numberOfQuantiles = reader.ReadInt32();
      _lowerExtremeLimit = reader.ReadDouble();
      _higherExtremeLimit = reader.ReadDouble();
      _mapVariable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _benchmarkStyle = (BABenchmarkStyle)reader.ReadInt32();
      // The as casts yield null instead of throwing when the object read is of another type. A
      // mismatched object therefore leaves the colour unset, and reading carries on with the next
      // field.
      _fillColor = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _outlineColor = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _outlineSize = reader.ReadDouble();
      _aboveColor = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _belowColor = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _inBetweenColor = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _quartile1Color = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _quartile2Color = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _quartile3Color = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _quartile4Color = BinaryUtil.ReadCIMObject(reader) as CIMRGBColor;
      _topColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _bottomColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _geographyLevels = BinaryUtil.ReadStringArray(reader);
      // Fills the array through a ref parameter instead of a return value, unlike the string
      // arrays above it.
      BinaryUtil.ReadCIMObjectArray(ref _neighboringGeographies, reader);
      _dataSource = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _resultsPaneSettings = BinaryUtil.ReadCIMObject(reader) as CIMBABenchmarkComparisonsResultsPaneSettings;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Writes the type identifier only when writeCLSID is true. It then passes false to the
      // base's writeCLSID parameter, so this object asks for the identifier at most once. A stream
      // written with true reads as identifier, base fields, then this class's fields.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_nameField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteSimpleArray(_siteAttributes, writer);
      BinaryUtil.WriteSimpleArray(_variables, writer);
      BinaryUtil.WriteVariantBool(_addDifferenceField, writer);
      BinaryUtil.WriteVariantBool(_addPercentDifferenceField, writer);
      BinaryUtil.WriteVariantBool(_addAverageRow, writer);
      BinaryUtil.WriteVariantBool(_addMedianRow, writer);
      BinaryUtil.WriteVariantBool(_addStandardDeviationRow, writer);
      BinaryUtil.WriteVariantBool(_isTableTransposed, writer);
      // Enums are written as Int32, in the same order and positions the reader casts them back.
      writer.Write(System.Convert.ToInt32(_benchmarkMethod));
      writer.Write(System.Convert.ToInt32(_topAndBottomType));
      writer.Write(System.Convert.ToInt32(_aboveAndBelowType));
      writer.Write(System.Convert.ToInt32(_highlightExtremesType));
      writer.Write(_topRecordsNumber);
      writer.Write(_bottomRecordsNumber);
      BinaryUtil.WriteString(_benchmarkFeatureID, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_numberOfQuantiles);
      // Both limits are written as raw doubles, in the order lower then higher, which Deserialize
      // reads back in that same order.
      writer.Write(_lowerExtremeLimit);
      writer.Write(_higherExtremeLimit);
      BinaryUtil.WriteString(_mapVariable, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(System.Convert.ToInt32(_benchmarkStyle));
      BinaryUtil.WriteCIMObject(_fillColor, writer);
      BinaryUtil.WriteCIMObject(_colorRamp, writer);
      BinaryUtil.WriteCIMObject(_outlineColor, writer);
      writer.Write(_outlineSize);
      BinaryUtil.WriteCIMObject(_aboveColor, writer);
      BinaryUtil.WriteCIMObject(_belowColor, writer);
      BinaryUtil.WriteCIMObject(_inBetweenColor, writer);
      BinaryUtil.WriteCIMObject(_quartile1Color, writer);
      BinaryUtil.WriteCIMObject(_quartile2Color, writer);
      BinaryUtil.WriteCIMObject(_quartile3Color, writer);
      BinaryUtil.WriteCIMObject(_quartile4Color, writer);
      BinaryUtil.WriteCIMObject(_topColor, writer);
      BinaryUtil.WriteCIMObject(_bottomColor, writer);
      BinaryUtil.WriteSimpleArray(_geographyLevels, writer);
      // Written with the CIM-object array writer, which pairs with ReadCIMObjectArray in
      // Deserialize.
      BinaryUtil.WriteCIMObjectArray(_neighboringGeographies, writer);
      BinaryUtil.WriteString(_dataSource, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_resultsPaneSettings, writer);
    }

    #endregion
  }
}
