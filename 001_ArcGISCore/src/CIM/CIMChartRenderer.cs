/*
 * Holds a chart renderer's settings in private fields and exposes each through a property whose
 * setter raises a change notification named after the field's XML element. The same fields are
 * carried through three formats: CIM XML with ReadXmlElement and WriteXmlElements, JSON through a
 * JObject with Serialize and Deserialize (also used by FromJson, ToJson and Clone), and a binary
 * stream tagged with CLSID. Every read and write path calls the base renderer first and then
 * handles only this class's own members. XML and JSON match members by name, so their order is
 * free. The binary path has no names, so its read and write orders must stay identical; that order
 * places the three normalization members last.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Chart renderer.
  /// </summary>
  public class CIMChartRenderer : CIMRenderer
  {
    #region Fields
    /// <summary>
    /// Element names used by the XML reader and writer. Each setter also passes the same string to
    /// RaisePropertyChanged, so renaming one changes both the serialized element and the name
    /// carried by the notification.
    /// </summary>
    private const string _xml_element_NormalizationField = "NormalizationField";
    private const string _xml_element_NormalizationTotal = "NormalizationTotal";
    private const string _xml_element_NormalizationType = "NormalizationType";
    private const string _xml_element_BarrierWeight = "BarrierWeight";
    private const string _xml_element_BaseSymbol = "BaseSymbol";
    private const string _xml_element_ChartSymbol = "ChartSymbol";
    private const string _xml_element_FieldNames = "FieldNames";
    private const string _xml_element_FieldTotals = "FieldTotals";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_MaxValue = "MaxValue";
    private const string _xml_element_PreventChartOverlap = "PreventChartOverlap";
    private const string _xml_element_ProportionalPieSizeOptions = "ProportionalPieSizeOptions";
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_FieldLabels = "FieldLabels";
    private const string _xml_element_ShowSizeLegend = "ShowSizeLegend";
    private const string _xml_element_SizeLegendHeading = "SizeLegendHeading";
    private const string _xml_element_SizeLegendOutlineColor = "SizeLegendOutlineColor";
    private const string _xml_element_SizeLegendLeaderlineColor = "SizeLegendLeaderlineColor";
    private const string _xml_element_DrawChartSymbolsAboveAllLayers = "DrawChartSymbolsAboveAllLayers";
    private const string _xml_element_ExclusionClause = "ExclusionClause";
    private const string _xml_element_ExclusionDescription = "ExclusionDescription";
    private const string _xml_element_ExclusionLabel = "ExclusionLabel";
    private const string _xml_element_ExclusionSymbol = "ExclusionSymbol";
    private const string _xml_element_UseExclusionSymbol = "UseExclusionSymbol";
    private const string _xml_element_ExclusionSymbolPatch = "ExclusionSymbolPatch";
    private const string _xml_element_ExclusionSymbolCustomPatch = "ExclusionSymbolCustomPatch";
    #endregion

    #region JSON property names
    /// <summary>
    /// Camel-case JSON property names, kept apart from the XML names. Renaming one here changes
    /// only the JSON form; files written with the old name would no longer fill the field on
    /// Deserialize.
    /// </summary>
    private const string _json_property_normalizationField = "normalizationField";
    private const string _json_property_normalizationTotal = "normalizationTotal";
    private const string _json_property_normalizationType = "normalizationType";
    private const string _json_property_barrierWeight = "barrierWeight";
    private const string _json_property_baseSymbol = "baseSymbol";
    private const string _json_property_chartSymbol = "chartSymbol";
    private const string _json_property_fieldNames = "fieldNames";
    private const string _json_property_fieldTotals = "fieldTotals";
    private const string _json_property_label = "label";
    private const string _json_property_maxValue = "maxValue";
    private const string _json_property_preventChartOverlap = "preventChartOverlap";
    private const string _json_property_proportionalPieSizeOptions = "proportionalPieSizeOptions";
    private const string _json_property_colorRamp = "colorRamp";
    private const string _json_property_fieldLabels = "fieldLabels";
    private const string _json_property_showSizeLegend = "showSizeLegend";
    private const string _json_property_sizeLegendHeading = "sizeLegendHeading";
    private const string _json_property_sizeLegendOutlineColor = "sizeLegendOutlineColor";
    private const string _json_property_sizeLegendLeaderlineColor = "sizeLegendLeaderlineColor";
    private const string _json_property_drawChartSymbolsAboveAllLayers = "drawChartSymbolsAboveAllLayers";
    private const string _json_property_exclusionClause = "exclusionClause";
    private const string _json_property_exclusionDescription = "exclusionDescription";
    private const string _json_property_exclusionLabel = "exclusionLabel";
    private const string _json_property_exclusionSymbol = "exclusionSymbol";
    private const string _json_property_useExclusionSymbol = "useExclusionSymbol";
    private const string _json_property_exclusionSymbolPatch = "exclusionSymbolPatch";
    private const string _json_property_exclusionSymbolCustomPatch = "exclusionSymbolCustomPatch";
    #endregion
    /// <summary>
    /// Backing fields. Every serializer reads and writes these directly rather than through the
    /// properties, so loading from XML, JSON or binary raises no property change notifications.
    /// </summary>
    private string _normalizationField;
    private double _normalizationTotal;
    /// <summary>
    /// The initializers set the state a new renderer starts in: normalization Nothing, barrier
    /// weight High, and four booleans true. With XML, any element absent from the input never
    /// reaches its branch in ReadXmlElement, so the field keeps this starting value.
    /// </summary>
    private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
    private BarrierWeight _barrierWeight = BarrierWeight.High;
    private CIMSymbolReference _baseSymbol;
    private CIMSymbolReference _chartSymbol;
    private string[] _fieldNames;
    private double[] _fieldTotals;
    private string _label;
    private double _maxValue;
    private bool _preventChartOverlap = true;
    private CIMProportionalPieSizeOptions _proportionalPieSizeOptions;
    private CIMColorRamp _colorRamp;
    private string[] _fieldLabels;
    private bool _showSizeLegend = true;
    private string _sizeLegendHeading;
    private CIMColor _sizeLegendOutlineColor;
    private CIMColor _sizeLegendLeaderlineColor;
    private bool _drawChartSymbolsAboveAllLayers = true;
    private string _exclusionClause;
    private string _exclusionDescription;
    private string _exclusionLabel;
    private CIMSymbolReference _exclusionSymbol;
    private bool _useExclusionSymbol = true;
    /// <summary>
    /// No initializer, so a new renderer holds the enum's zero value here. JSON and binary still
    /// write that value out, because neither path skips this member.
    /// </summary>
    private PatchShape _exclusionSymbolPatch;
    private CIMLegendPatch _exclusionSymbolCustomPatch;

    /// <summary>
    /// Gets or sets the normalization field.
    /// </summary>
    public string NormalizationField
    {
      get { return _normalizationField; }
      // Every property setter follows this pattern. It assigns the value and raises the
      // notification on each set, even when the new value equals the old one, and it does no
      // validation or null check.
      set { _normalizationField = value; RaisePropertyChanged(_xml_element_NormalizationField); }
    }

    /// <summary>
    /// Gets or sets the normalization total.
    /// </summary>
    public double NormalizationTotal
    {
      get { return _normalizationTotal; }
      set { _normalizationTotal = value; RaisePropertyChanged(_xml_element_NormalizationTotal); }
    }

    /// <summary>
    /// Gets or sets the normalization type.
    /// </summary>
    public DataNormalizationMethod NormalizationType
    {
      get { return _normalizationType; }
      set { _normalizationType = value; RaisePropertyChanged(_xml_element_NormalizationType); }
    }

    /// <summary>
    /// Gets or sets the barrier weight.
    /// </summary>
    public BarrierWeight BarrierWeight
    {
      get { return _barrierWeight; }
      set { _barrierWeight = value; RaisePropertyChanged(_xml_element_BarrierWeight); }
    }

    /// <summary>
    /// Gets or sets the base symbol.
    /// </summary>
    public CIMSymbolReference BaseSymbol
    {
      get { return _baseSymbol; }
      set { _baseSymbol = value; RaisePropertyChanged(_xml_element_BaseSymbol); }
    }

    /// <summary>
    /// Gets or sets the chart symbol.
    /// </summary>
    public CIMSymbolReference ChartSymbol
    {
      get { return _chartSymbol; }
      set { _chartSymbol = value; RaisePropertyChanged(_xml_element_ChartSymbol); }
    }

    /// <summary>
    /// Gets or sets the field names.
    /// </summary>
    public string[] FieldNames
    {
      // The getter hands back the stored array itself. Changing its elements in place alters the
      // renderer's state without raising any notification; only assigning a new array through the
      // setter raises one.
      get { return _fieldNames; }
      set { _fieldNames = value; RaisePropertyChanged(_xml_element_FieldNames); }
    }

    /// <summary>
    /// Gets or sets the field totals.
    /// </summary>
    public double[] FieldTotals
    {
      // Nothing in this class ties the length of FieldTotals to FieldNames or FieldLabels. Each of
      // the three arrays is stored, read and written on its own.
      get { return _fieldTotals; }
      set { _fieldTotals = value; RaisePropertyChanged(_xml_element_FieldTotals); }
    }

    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    public string Label
    {
      get { return _label; }
      set { _label = value; RaisePropertyChanged(_xml_element_Label); }
    }

    /// <summary>
    /// Gets or sets the maxValue of the chart renderer.
    /// </summary>
    public double MaxValue
    {
      get { return _maxValue; }
      set { _maxValue = value; RaisePropertyChanged(_xml_element_MaxValue); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether charts are prevented from overlaping in the map.
    /// </summary>
    public bool PreventChartOverlap
    {
      get { return _preventChartOverlap; }
      set { _preventChartOverlap = value; RaisePropertyChanged(_xml_element_PreventChartOverlap); }
    }

    /// <summary>
    /// Gets or sets the proportional pie size options.
    /// </summary>
    public CIMProportionalPieSizeOptions ProportionalPieSizeOptions
    {
      get { return _proportionalPieSizeOptions; }
      set { _proportionalPieSizeOptions = value; RaisePropertyChanged(_xml_element_ProportionalPieSizeOptions); }
    }

    /// <summary>
    /// Gets or sets the color ramp.
    /// </summary>
    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set { _colorRamp = value; RaisePropertyChanged(_xml_element_ColorRamp); }
    }

    /// <summary>
    /// Gets or sets the field labels.
    /// </summary>
    public string[] FieldLabels
    {
      get { return _fieldLabels; }
      set { _fieldLabels = value; RaisePropertyChanged(_xml_element_FieldLabels); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to show the size legend.
    /// </summary>
    public bool ShowSizeLegend
    {
      get { return _showSizeLegend; }
      set { _showSizeLegend = value; RaisePropertyChanged(_xml_element_ShowSizeLegend); }
    }

    /// <summary>
    /// The size legend heading.
    /// </summary>
    public string SizeLegendHeading
    {
      get { return _sizeLegendHeading; }
      set { _sizeLegendHeading = value; RaisePropertyChanged(_xml_element_SizeLegendHeading); }
    }

    /// <summary>
    /// Gets or sets the size legend outline color.
    /// </summary>
    public CIMColor SizeLegendOutlineColor
    {
      get { return _sizeLegendOutlineColor; }
      set { _sizeLegendOutlineColor = value; RaisePropertyChanged(_xml_element_SizeLegendOutlineColor); }
    }

    /// <summary>
    /// Gets or sets the size legend leaderline color.
    /// </summary>
    public CIMColor SizeLegendLeaderlineColor
    {
      get { return _sizeLegendLeaderlineColor; }
      set { _sizeLegendLeaderlineColor = value; RaisePropertyChanged(_xml_element_SizeLegendLeaderlineColor); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to draw chart symbols above all layers.
    /// </summary>
    public bool DrawChartSymbolsAboveAllLayers
    {
      get { return _drawChartSymbolsAboveAllLayers; }
      set { _drawChartSymbolsAboveAllLayers = value; RaisePropertyChanged(_xml_element_DrawChartSymbolsAboveAllLayers); }
    }

    /// <summary>
    /// Gets or sets the exclusion clause.
    /// </summary>
    public string ExclusionClause
    {
      get { return _exclusionClause; }
      set { _exclusionClause = value; RaisePropertyChanged(_xml_element_ExclusionClause); }
    }

    /// <summary>
    /// Gets or sets the exclusion description.
    /// </summary>
    public string ExclusionDescription
    {
      get { return _exclusionDescription; }
      set { _exclusionDescription = value; RaisePropertyChanged(_xml_element_ExclusionDescription); }
    }

    /// <summary>
    /// Gets or sets the exclusion label.
    /// </summary>
    public string ExclusionLabel
    {
      get { return _exclusionLabel; }
      set { _exclusionLabel = value; RaisePropertyChanged(_xml_element_ExclusionLabel); }
    }

    /// <summary>
    /// Gets or sets the exclusion symbol.
    /// </summary>
    public CIMSymbolReference ExclusionSymbol
    {
      get { return _exclusionSymbol; }
      set { _exclusionSymbol = value; RaisePropertyChanged(_xml_element_ExclusionSymbol); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use the exclusion symbol.
    /// </summary>
    public bool UseExclusionSymbol
    {
      get { return _useExclusionSymbol; }
      set { _useExclusionSymbol = value; RaisePropertyChanged(_xml_element_UseExclusionSymbol); }
    }

    /// <summary>
    /// Gets or sets the exclusion symbol patch.
    /// </summary>
    public PatchShape ExclusionSymbolPatch
    {
      get { return _exclusionSymbolPatch; }
      set { _exclusionSymbolPatch = value; RaisePropertyChanged(_xml_element_ExclusionSymbolPatch); }
    }

    /// <summary>
    /// Gets or sets the exclusion symbol custom patch.
    /// </summary>
    public CIMLegendPatch ExclusionSymbolCustomPatch
    {
      get { return _exclusionSymbolCustomPatch; }
      set { _exclusionSymbolCustomPatch = value; RaisePropertyChanged(_xml_element_ExclusionSymbolCustomPatch); }
    }

    /// <summary>
    /// Parse an XmlReader for the specific element value/properties.
    /// </summary>
    /// <param name="reader">XmlReader positioned on element start. Do not advance the reader position.</param>
    /// <returns> True if 'reader' was processed successfully. Otherwise, false.
    /// If false, the caller is responsible for setting the reader position to after the cim snippet.
    /// If true, the element has been processed and 'reader' will be positioned after the closing the element.
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element. Only names it rejects are tested
      // against this class's names, so if both used the same element name the base would take it.
      if (base.ReadXmlElement(reader))
        return true;

      // Each branch compares the reader's current name exactly, with a case-sensitive string
      // equality. It then reads the whole element into the field and returns true, which, under
      // the contract above, leaves the reader past the closing tag.
      if (reader.Name == _xml_element_NormalizationField)
      {
        _normalizationField = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_NormalizationTotal)
      {
        _normalizationTotal = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_NormalizationType)
      {
        // Enum elements go through the same generic basic-element read as strings and numbers,
        // with the enum type given as the type argument.
        _normalizationType = reader.ReadBasicElement<ArcGIS.Core.CIM.DataNormalizationMethod>();
        return true;
      }

      if (reader.Name == _xml_element_BarrierWeight)
      {
        _barrierWeight = reader.ReadBasicElement<ArcGIS.Core.CIM.BarrierWeight>();
        return true;
      }

      if (reader.Name == _xml_element_BaseSymbol)
      {
        // Nested CIM objects such as symbol references use ReadCIMElement with the concrete type
        // to build.
        _baseSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_ChartSymbol)
      {
        _chartSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_FieldNames)
      {
        // The three array members use ReadCIMSimpleArrayElement. The string arrays and the double
        // array share the helper and differ only in the element type argument.
        _fieldNames = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_FieldTotals)
      {
        _fieldTotals = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MaxValue)
      {
        // Numeric values are read as double, matching the double fields. NormalizationTotal,
        // MaxValue and the FieldTotals entries all share this type.
        _maxValue = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_PreventChartOverlap)
      {
        _preventChartOverlap = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ProportionalPieSizeOptions)
      {
        _proportionalPieSizeOptions = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMProportionalPieSizeOptions>();
        return true;
      }

      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMColorRamp>();
        return true;
      }

      if (reader.Name == _xml_element_FieldLabels)
      {
        _fieldLabels = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ShowSizeLegend)
      {
        _showSizeLegend = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SizeLegendHeading)
      {
        _sizeLegendHeading = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_SizeLegendOutlineColor)
      {
        _sizeLegendOutlineColor = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_SizeLegendLeaderlineColor)
      {
        _sizeLegendLeaderlineColor = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_DrawChartSymbolsAboveAllLayers)
      {
        _drawChartSymbolsAboveAllLayers = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionClause)
      {
        _exclusionClause = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionDescription)
      {
        _exclusionDescription = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionLabel)
      {
        _exclusionLabel = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionSymbol)
      {
        _exclusionSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_UseExclusionSymbol)
      {
        _useExclusionSymbol = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionSymbolPatch)
      {
        // The patch shape is an enum, so it takes the basic-element path. The custom patch that
        // follows is a full CIM object and uses ReadCIMElement.
        _exclusionSymbolPatch = reader.ReadBasicElement<ArcGIS.Core.CIM.PatchShape>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionSymbolCustomPatch)
      {
        _exclusionSymbolCustomPatch = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMLegendPatch>();
        return true;
      }

      // A name that neither the base nor any branch here recognizes returns false without touching
      // the reader. By the contract above, the caller must then skip the element. No element is
      // required, so a document with none of these names loads as the current field values.
      return false;
    }

    /// <summary>
    /// Write all the properties and data to the writer as xml elements for cim xml serialization
    /// </summary>
    /// <param name="writer">XmlWriter positioned to write the property elements</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's own, in the fixed order below. Reading
      // matches by name, so this order is not needed for the XML to load back here. Every call
      // passes false as its last argument, the same for arrays and scalars.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_NormalizationField, _normalizationField, false);
      writer.WriteElement(_xml_element_NormalizationTotal, _normalizationTotal, false);
      writer.WriteElement(_xml_element_NormalizationType, _normalizationType, false);
      writer.WriteElement(_xml_element_BarrierWeight, _barrierWeight, false);
      writer.WriteElement(_xml_element_BaseSymbol, _baseSymbol, false);
      writer.WriteElement(_xml_element_ChartSymbol, _chartSymbol, false);
      // Arrays use WriteArrayElement, the counterpart of ReadCIMSimpleArrayElement in
      // ReadXmlElement.
      writer.WriteArrayElement(_xml_element_FieldNames, _fieldNames, false);
      writer.WriteArrayElement(_xml_element_FieldTotals, _fieldTotals, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_MaxValue, _maxValue, false);
      writer.WriteElement(_xml_element_PreventChartOverlap, _preventChartOverlap, false);
      writer.WriteElement(_xml_element_ProportionalPieSizeOptions, _proportionalPieSizeOptions, false);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp, false);
      writer.WriteArrayElement(_xml_element_FieldLabels, _fieldLabels, false);
      writer.WriteElement(_xml_element_ShowSizeLegend, _showSizeLegend, false);
      writer.WriteElement(_xml_element_SizeLegendHeading, _sizeLegendHeading, false);
      writer.WriteElement(_xml_element_SizeLegendOutlineColor, _sizeLegendOutlineColor, false);
      writer.WriteElement(_xml_element_SizeLegendLeaderlineColor, _sizeLegendLeaderlineColor, false);
      writer.WriteElement(_xml_element_DrawChartSymbolsAboveAllLayers, _drawChartSymbolsAboveAllLayers, false);
      writer.WriteElement(_xml_element_ExclusionClause, _exclusionClause, false);
      writer.WriteElement(_xml_element_ExclusionDescription, _exclusionDescription, false);
      writer.WriteElement(_xml_element_ExclusionLabel, _exclusionLabel, false);
      writer.WriteElement(_xml_element_ExclusionSymbol, _exclusionSymbol, false);
      writer.WriteElement(_xml_element_UseExclusionSymbol, _useExclusionSymbol, false);
      writer.WriteElement(_xml_element_ExclusionSymbolPatch, _exclusionSymbolPatch, false);
      writer.WriteElement(_xml_element_ExclusionSymbolCustomPatch, _exclusionSymbolCustomPatch, false);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // The base renderer's JSON members are added to the same JObject before this class adds its
      // own.
      base.Serialize(jObject, settings);

      // normalizationField, sizeLegendHeading and the three exclusion strings pass
      // skipNullOrEmptyValue: false, while label passes true as a positional third argument. Any
      // change to one of these flags changes which keys can appear in the output.
      jObject.AddValueProperty(_json_property_normalizationField, _normalizationField, skipNullOrEmptyValue: false);
      // Numbers and booleans pass a third value with the settings: 0 for the doubles and true for
      // the booleans. These equal the fields' starting values.
      jObject.AddValueProperty(_json_property_normalizationTotal, _normalizationTotal, 0, settings: settings);
      // Both enums are written straight into the indexer as their ToString names, outside the
      // helpers, so the key is always present. Deserialize reads it back with TrySetEnumMember.
      // For example, the default normalization type is stored as the string "Nothing".
      jObject[_json_property_normalizationType] = _normalizationType.ToString();
      jObject[_json_property_barrierWeight] = _barrierWeight.ToString();
      jObject.AddCIMObjectProperty(_json_property_baseSymbol, _baseSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_chartSymbol, _chartSymbol, settings);
      // Arrays go through AddSimpleArrayProperty with no settings argument, unlike the CIM object
      // members around them.
      jObject.AddSimpleArrayProperty(_json_property_fieldNames, _fieldNames);
      jObject.AddSimpleArrayProperty(_json_property_fieldTotals, _fieldTotals);
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddValueProperty(_json_property_maxValue, _maxValue, 0, settings: settings);
      jObject.AddValueProperty(_json_property_preventChartOverlap, _preventChartOverlap, true, settings: settings);
      jObject.AddCIMObjectProperty(_json_property_proportionalPieSizeOptions, _proportionalPieSizeOptions, settings);
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      jObject.AddSimpleArrayProperty(_json_property_fieldLabels, _fieldLabels);
      jObject.AddValueProperty(_json_property_showSizeLegend, _showSizeLegend, true, settings: settings);
      jObject.AddValueProperty(_json_property_sizeLegendHeading, _sizeLegendHeading, skipNullOrEmptyValue: false);
      jObject.AddCIMObjectProperty(_json_property_sizeLegendOutlineColor, _sizeLegendOutlineColor, settings);
      jObject.AddCIMObjectProperty(_json_property_sizeLegendLeaderlineColor, _sizeLegendLeaderlineColor, settings);
      jObject.AddValueProperty(_json_property_drawChartSymbolsAboveAllLayers, _drawChartSymbolsAboveAllLayers, true, settings: settings);
      jObject.AddValueProperty(_json_property_exclusionClause, _exclusionClause, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_exclusionDescription, _exclusionDescription, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_exclusionLabel, _exclusionLabel, skipNullOrEmptyValue: false);
      jObject.AddCIMObjectProperty(_json_property_exclusionSymbol, _exclusionSymbol, settings);
      jObject.AddValueProperty(_json_property_useExclusionSymbol, _useExclusionSymbol, true, settings: settings);
      // The patch shape is written by name the same way as the two enums above, so even the enum's
      // zero value on a new renderer produces this key.
      jObject[_json_property_exclusionSymbolPatch] = _exclusionSymbolPatch.ToString();
      jObject.AddCIMObjectProperty(_json_property_exclusionSymbolCustomPatch, _exclusionSymbolCustomPatch, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Base members are restored before this class's own. Each member below is then looked up by
      // its JSON name, so the order of keys in the input does not matter.
      base.Deserialize(jObject, settings);

      // The TrySet helpers take the field by ref so they can assign it in place. A missing key is
      // handled inside each helper.
      jObject.TrySetSimpleMember(_json_property_normalizationField, ref _normalizationField);
      jObject.TrySetSimpleMember(_json_property_normalizationTotal, ref _normalizationTotal);
      jObject.TrySetEnumMember(_json_property_normalizationType, ref _normalizationType);
      jObject.TrySetEnumMember(_json_property_barrierWeight, ref _barrierWeight);
      jObject.TrySetCIMObjectMember(_json_property_baseSymbol, ref _baseSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_chartSymbol, ref _chartSymbol, settings);
      jObject.TrySetSimpleArrayMember(_json_property_fieldNames, ref _fieldNames);
      jObject.TrySetSimpleArrayMember(_json_property_fieldTotals, ref _fieldTotals);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
      jObject.TrySetSimpleMember(_json_property_maxValue, ref _maxValue);
      jObject.TrySetSimpleMember(_json_property_preventChartOverlap, ref _preventChartOverlap);
      jObject.TrySetCIMObjectMember(_json_property_proportionalPieSizeOptions, ref _proportionalPieSizeOptions, settings);
      jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
      jObject.TrySetSimpleArrayMember(_json_property_fieldLabels, ref _fieldLabels);
      jObject.TrySetSimpleMember(_json_property_showSizeLegend, ref _showSizeLegend);
      jObject.TrySetSimpleMember(_json_property_sizeLegendHeading, ref _sizeLegendHeading);
      // The two size legend colors are the only members assigned from a return value instead of
      // through ref. Whatever TryGetCIMColorMember returns always replaces the current color,
      // including when the key is absent.
      _sizeLegendOutlineColor = jObject.TryGetCIMColorMember(_json_property_sizeLegendOutlineColor, settings);
      _sizeLegendLeaderlineColor = jObject.TryGetCIMColorMember(_json_property_sizeLegendLeaderlineColor, settings);
      jObject.TrySetSimpleMember(_json_property_drawChartSymbolsAboveAllLayers, ref _drawChartSymbolsAboveAllLayers);
      jObject.TrySetSimpleMember(_json_property_exclusionClause, ref _exclusionClause);
      jObject.TrySetSimpleMember(_json_property_exclusionDescription, ref _exclusionDescription);
      jObject.TrySetSimpleMember(_json_property_exclusionLabel, ref _exclusionLabel);
      jObject.TrySetCIMObjectMember(_json_property_exclusionSymbol, ref _exclusionSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_useExclusionSymbol, ref _useExclusionSymbol);
      // The patch shape is read back from the enum name that Serialize writes with ToString, the
      // same way as the two enums above.
      jObject.TrySetEnumMember(_json_property_exclusionSymbolPatch, ref _exclusionSymbolPatch);
      jObject.TrySetCIMObjectMember(_json_property_exclusionSymbolCustomPatch, ref _exclusionSymbolCustomPatch, settings);
    }

    /// <summary>
    /// Deserializes a json string to a CIMChartRenderer
    /// </summary>
    /// <param name="json">A json string representation of the object to deserialize</param>
    /// <param name="settings">Optional. Json deserialization settings.</param>
    /// <returns>A CIMChartRenderer object</returns>        
    public static CIMChartRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Thin wrapper that hands the string and optional settings to JsonUtils.FromJson with this
      // type as the target. Settings may be omitted and then pass as null.
      return JsonUtils.FromJson<CIMChartRenderer>(json, settings);
    }

    /// <summary>
    /// Serializes a CIMChartRenderer to a json string
    /// </summary>
    /// <param name="settings">Optional. Json serialization settings.</param>
    /// <returns>A json string representation of the object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Hands this instance to JsonUtils.ToJson, which can reach the internal Serialize override
      // above.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Creates a deep copy of this CIMChartRenderer object.</summary>
    public CIMChartRenderer Clone()
    {
      // The copy is produced by ProJsonUtils.Clone rather than by copying fields here, so it
      // depends on the serialization paths in this class.
      return ProJsonUtils.Clone<CIMChartRenderer>(this);
    }
    /// <summary>
    /// Fixed identifier for this type in the binary format. Serialize writes it in front of the
    /// object when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{0FC1DD59-C059-4CA6-A591-FC11FAC78F0D}");
    /// <summary>
    /// Binary reading has no names or markers. After the base part, each field is read in exactly
    /// the sequence Serialize writes it, so any added, removed, reordered or retyped field must
    /// change in both methods together. This sequence differs from the XML and JSON order: barrier
    /// weight comes first and the normalization trio last.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Enums are stored as Int32 and cast back. A C# cast from an int to an enum does no range
      // check, so an unknown number becomes an undefined enum value rather than an error.
      _barrierWeight = (BarrierWeight)reader.ReadInt32();
      // The as cast gives null instead of throwing when the object read is of another type, so a
      // mismatched object leaves the symbol null.
      _baseSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _chartSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _fieldNames = BinaryUtil.ReadStringArray(reader);
      _fieldTotals = BinaryUtil.ReadDoubleArray(reader);
      // Strings use the CharacterCount size type, the same one Serialize passes, so both sides
      // agree on how the length prefix is counted.
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _maxValue = reader.ReadDouble();
      // Booleans are read through ReadVariantBool with true as its second argument; the writer
      // uses WriteVariantBool to match.
      _preventChartOverlap = BinaryUtil.ReadVariantBool(reader, true);
      _proportionalPieSizeOptions = BinaryUtil.ReadCIMObject(reader) as CIMProportionalPieSizeOptions;
      _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _fieldLabels = BinaryUtil.ReadStringArray(reader);
      _showSizeLegend = BinaryUtil.ReadVariantBool(reader, true);
      _sizeLegendHeading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _sizeLegendOutlineColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _sizeLegendLeaderlineColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _drawChartSymbolsAboveAllLayers = BinaryUtil.ReadVariantBool(reader, true);
      _exclusionClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _exclusionDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _exclusionLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _exclusionSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _useExclusionSymbol = BinaryUtil.ReadVariantBool(reader, true);
      _exclusionSymbolPatch = (PatchShape)reader.ReadInt32();
      _exclusionSymbolCustomPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
      // The three normalization members come last here, mirroring Serialize. Moving them earlier
      // on one side only would shift every field that follows them.
      _normalizationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _normalizationTotal = reader.ReadDouble();
      _normalizationType = (DataNormalizationMethod)reader.ReadInt32();
    }
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when the caller asks for it. The base is always called with
      // false, so it is not asked to write an identifier of its own, and the stream carries at
      // most this type's CLSID before the fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // Convert.ToInt32 on an enum gives its underlying integer value, which Deserialize reads
      // with ReadInt32 and casts back.
      writer.Write(Convert.ToInt32(_barrierWeight));
      BinaryUtil.WriteCIMObject(_baseSymbol, writer);
      BinaryUtil.WriteCIMObject(_chartSymbol, writer);
      BinaryUtil.WriteSimpleArray(_fieldNames, writer);
      BinaryUtil.WriteSimpleArray(_fieldTotals, writer);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      // BinaryWriter.Write(double) stores the value as 8 bytes, which ReadDouble in Deserialize
      // reads back.
      writer.Write(_maxValue);
      BinaryUtil.WriteVariantBool(_preventChartOverlap, writer);
      BinaryUtil.WriteCIMObject(_proportionalPieSizeOptions, writer);
      BinaryUtil.WriteCIMObject(_colorRamp, writer);
      BinaryUtil.WriteSimpleArray(_fieldLabels, writer);
      BinaryUtil.WriteVariantBool(_showSizeLegend, writer);
      BinaryUtil.WriteString(_sizeLegendHeading, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_sizeLegendOutlineColor, writer);
      BinaryUtil.WriteCIMObject(_sizeLegendLeaderlineColor, writer);
      BinaryUtil.WriteVariantBool(_drawChartSymbolsAboveAllLayers, writer);
      BinaryUtil.WriteString(_exclusionClause, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_exclusionDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_exclusionLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_exclusionSymbol, writer);
      BinaryUtil.WriteVariantBool(_useExclusionSymbol, writer);
      writer.Write(Convert.ToInt32(_exclusionSymbolPatch));
      BinaryUtil.WriteCIMObject(_exclusionSymbolCustomPatch, writer);
      // The normalization trio is written last, after the custom patch, which is the position
      // Deserialize expects.
      BinaryUtil.WriteString(_normalizationField, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_normalizationTotal);
      writer.Write(Convert.ToInt32(_normalizationType));
    }
  }

}
