using System;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Pie chart marker.
  /// </summary>
  public class CIMPieChartMarker : CIMChartMarker
  {
    /// <summary>
    /// XML element names double as the property names passed to RaisePropertyChanged, so renaming
    /// one changes both the stored XML and the change notification.
    /// </summary>
    private const string _xml_element_Clockwise = "Clockwise";
    private const string _xml_element_ShowOutline = "ShowOutline";
    private const string _xml_element_OutlineSymbol = "OutlineSymbol";
    private const string _xml_element_AggregateSmallSlices = "AggregateSmallSlices";
    private const string _xml_element_SliceAggregationThreshold = "SliceAggregationThreshold";
    private const string _xml_element_AggregateSliceSymbol = "AggregateSliceSymbol";
    private const string _xml_element_AggregateSliceLabel = "AggregateSliceLabel";
    private const string _xml_element_ShowInvalidValues = "ShowInvalidValues";
    private const string _xml_element_InvalidValuesSymbol = "InvalidValuesSymbol";
    private const string _xml_element_InvalidValuesLabel = "InvalidValuesLabel";

    /// <summary>
    /// JSON property names are camelCase and kept apart from the XML names; renaming one breaks
    /// reading of JSON already written.
    /// </summary>
    private const string _json_property_clockwise = "clockwise";
    private const string _json_property_showOutline = "showOutline";
    private const string _json_property_outlineSymbol = "outlineSymbol";
    private const string _json_property_aggregateSmallSlices = "aggregateSmallSlices";
    private const string _json_property_sliceAggregationThreshold = "sliceAggregationThreshold";
    private const string _json_property_aggregateSliceSymbol = "aggregateSliceSymbol";
    private const string _json_property_aggregateSliceLabel = "aggregateSliceLabel";
    private const string _json_property_showInvalidValues = "showInvalidValues";
    private const string _json_property_invalidValuesSymbol = "invalidValuesSymbol";
    private const string _json_property_invalidValuesLabel = "invalidValuesLabel";

    /// <summary>
    /// Internal constructor class ID for the serialized object type
    /// <see cref="CLSID"/>
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(3385911960U, 42743, 18729, 191, 76, 96, 211, 133, 58, 56, 32);

    private bool _clockwise;
    private bool _showOutline;
    private CIMLineSymbol _outlineSymbol;
    private bool _aggregateSmallSlices;
    /// <summary>
    /// Defaults to 5, the same value the JSON writer treats as default, so a marker that never had
    /// a threshold set round-trips through JSON unchanged.
    /// </summary>
    private double _sliceAggregationThreshold = 5;
    private CIMPolygonSymbol _aggregateSliceSymbol;
    private string _aggregateSliceLabel;
    private bool _showInvalidValues;
    private CIMPolygonSymbol _invalidValuesSymbol;
    private string _invalidValuesLabel;

    /// <summary>
    /// Specify if the slices should be rendered in clockwise order.
    /// </summary>
    public bool Clockwise
    {
      // Setters never compare with the old value, so assigning the same value still raises a
      // change notification.
      get => _clockwise; 
      set
      {
          _clockwise = value;
          RaisePropertyChanged(_xml_element_Clockwise);
      }
    }
    /// <summary>
    /// Specify if an outline should be drawn around the pie chart.
    /// </summary>
    public bool ShowOutline
    {
      get => _showOutline; 
      set
      {
          _showOutline = value;
          RaisePropertyChanged(_xml_element_ShowOutline);
      }
    }
    /// <summary>
    /// The lineSymbol used for the outline of the pie chart.
    /// </summary>
    public CIMLineSymbol OutlineSymbol
    {
      get => _outlineSymbol; 
      set
      {
          _outlineSymbol = value;
          RaisePropertyChanged(_xml_element_OutlineSymbol);
      }
    }
    /// <summary>
    /// Specify if small slices should be aggregated into an other category.
    /// </summary>
    public bool AggregateSmallSlices
    {
      get => _aggregateSmallSlices; 
      set
      {
          _aggregateSmallSlices = value;
          RaisePropertyChanged(_xml_element_AggregateSmallSlices);
      }
    }
    /// <summary>
    /// Percentage below which the slices will be aggregated into an other category.
    /// </summary>
    public double SliceAggregationThreshold
    {
      get => _sliceAggregationThreshold; 
      set
      {
          _sliceAggregationThreshold = value;
          RaisePropertyChanged(_xml_element_SliceAggregationThreshold);
      }
    }
    /// <summary>
    /// The symbol of the aggregate slice.
    /// </summary>
    public CIMPolygonSymbol AggregateSliceSymbol
    {
      get => _aggregateSliceSymbol; 
      set
      {
          _aggregateSliceSymbol = value;
          RaisePropertyChanged(_xml_element_AggregateSliceSymbol);
      }
    }
    /// <summary>
    /// The label of the aggregate slice.
    /// </summary>
    public string AggregateSliceLabel
    {
      get => _aggregateSliceLabel; 
      set
      {
          _aggregateSliceLabel = value;
          RaisePropertyChanged(_xml_element_AggregateSliceLabel);
      }
    }
    /// <summary>
    /// Specify if a slice for invalid values should be rendered.
    /// Visibility of the Invalid Values item in the legend will be based on the actual number of invalid values in the input data. 
    /// Set to true to always show this item in the legend. 
    /// Set to false to never show this item in the legend.
    /// </summary>
    public bool ShowInvalidValues
    {
      get => _showInvalidValues; 
      set
      {
          _showInvalidValues = value;
          RaisePropertyChanged(_xml_element_ShowInvalidValues);
      }
    }
    /// <summary>
    /// The symbol used to render invalid values.
    /// </summary>
    public CIMPolygonSymbol InvalidValuesSymbol
    {
      get => _invalidValuesSymbol; 
      set
      {
          _invalidValuesSymbol = value;
          RaisePropertyChanged(_xml_element_InvalidValuesSymbol);
      }
    }
    /// <summary>
    /// The label used for the dummy slice containing information about invalid values.
    /// </summary>
    public string InvalidValuesLabel
    {
      get => _invalidValuesLabel; 
      set
      {
          _invalidValuesLabel = value;
          RaisePropertyChanged(_xml_element_InvalidValuesLabel);
      }
    }

    /// XmlReader
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element; only names it rejects are matched
      // here, and false passes unknown names back to the caller.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Clockwise)
      {
            _clockwise = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowOutline)
      {
            _showOutline = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_OutlineSymbol)
      {
            _outlineSymbol = reader.ReadCIMElement<CIMLineSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_AggregateSmallSlices)
      {
            _aggregateSmallSlices = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_SliceAggregationThreshold)
      {
            // An XML element that is absent leaves the field as it was, so the threshold stays 5
            // unless the element is present.
            _sliceAggregationThreshold = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_AggregateSliceSymbol)
      {
            _aggregateSliceSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_AggregateSliceLabel)
      {
            _aggregateSliceLabel = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ShowInvalidValues)
      {
            _showInvalidValues = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_InvalidValuesSymbol)
      {
            _invalidValuesSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
        return true;
      }
      if (reader.Name == _xml_element_InvalidValuesLabel)
      {
            _invalidValuesLabel = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }
    /// XmlWriter
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's, in the same order the fields are declared.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Clockwise, _clockwise, false);
      writer.WriteElement(_xml_element_ShowOutline, _showOutline, false);
      writer.WriteElement<CIMLineSymbol>(_xml_element_OutlineSymbol, _outlineSymbol, false);
      writer.WriteElement(_xml_element_AggregateSmallSlices, _aggregateSmallSlices, false);
      writer.WriteElement(_xml_element_SliceAggregationThreshold, _sliceAggregationThreshold, false);
      writer.WriteElement<CIMPolygonSymbol>(_xml_element_AggregateSliceSymbol, _aggregateSliceSymbol, false);
      writer.WriteElement(_xml_element_AggregateSliceLabel, _aggregateSliceLabel, false);
      writer.WriteElement(_xml_element_ShowInvalidValues, _showInvalidValues, false);
      writer.WriteElement<CIMPolygonSymbol>(_xml_element_InvalidValuesSymbol, _invalidValuesSymbol, false);
      writer.WriteElement(_xml_element_InvalidValuesLabel, _invalidValuesLabel, false);
    }

    /// Json serialize
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      jObject.AddValueProperty(_json_property_clockwise,  _clockwise, false, settings); 
      jObject.AddValueProperty(_json_property_showOutline, _showOutline, false, settings); 
      jObject.AddCIMObjectProperty(_json_property_outlineSymbol,  _outlineSymbol, settings);
      jObject.AddValueProperty(_json_property_aggregateSmallSlices, _aggregateSmallSlices, false, settings); 
      // The threshold is compared against 5 rather than 0, matching the field initializer, so the
      // written JSON can leave out a value equal to that default.
      jObject.AddValueProperty(_json_property_sliceAggregationThreshold,  _sliceAggregationThreshold, (double) 5, settings); 
      jObject.AddCIMObjectProperty(_json_property_aggregateSliceSymbol,  _aggregateSliceSymbol, settings);
      // The two labels use the overload without a default or settings, unlike the other fields.
      jObject.AddValueProperty(_json_property_aggregateSliceLabel, _aggregateSliceLabel); 
      jObject.AddValueProperty(_json_property_showInvalidValues, _showInvalidValues, false, settings); 
      jObject.AddCIMObjectProperty(_json_property_invalidValuesSymbol,  _invalidValuesSymbol, settings);
      jObject.AddValueProperty(_json_property_invalidValuesLabel, _invalidValuesLabel);
    }
    /// Json deserialize
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      
      // Missing JSON members leave the current field values in place, so defaults from the
      // initializers survive a sparse JSON object.
      jObject.TrySetSimpleMember(_json_property_clockwise, ref _clockwise);
      jObject.TrySetSimpleMember(_json_property_showOutline, ref _showOutline); 
      jObject.TrySetCIMObjectMember(_json_property_outlineSymbol,  ref _outlineSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_aggregateSmallSlices, ref _aggregateSmallSlices);
      jObject.TrySetSimpleMember(_json_property_sliceAggregationThreshold, ref _sliceAggregationThreshold); 
      jObject.TrySetCIMObjectMember(_json_property_aggregateSliceSymbol,  ref _aggregateSliceSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_aggregateSliceLabel, ref _aggregateSliceLabel); 
      jObject.TrySetSimpleMember(_json_property_showInvalidValues, ref _showInvalidValues);
      jObject.TrySetCIMObjectMember(_json_property_invalidValuesSymbol,  ref _invalidValuesSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_invalidValuesLabel, ref _invalidValuesLabel);
    }

    /// <summary>
    /// Deserialize the CIM Object from Json
    /// </summary>
    /// <param name="json">The json serialized CIMObject instance.</param>
    /// <param name="settings">The settings used to control the deserialization.</param>
    /// <returns>The deserialized <see cref="CIMPieChartMarker"/>.</returns>
    public static CIMPieChartMarker FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // A null settings argument is passed straight on to the shared helper.
      return json.FromJson<CIMPieChartMarker>(settings);
    }
    /// <summary>
    /// Serialize this object to Json.
    /// </summary>
    /// <param name="settings">The settings used to control the serialization.</param>
    /// <returns>The json serialized <see cref="CIMPieChartMarker"/> instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clone the CIM <see cref="CIMPieChartMarker"/> instance.
    /// </summary>
    /// <returns>A clone of the CIM <see cref="CIMPieChartMarker"/> instance.</returns>
    public CIMPieChartMarker Clone()
    {
      // The clone is produced through the shared JSON helper, so only state that the JSON members
      // carry is copied.
      return ProJsonUtils.Clone(this);
    }

    /// Internal binary deserialization
    internal override void Deserialize(BinaryReader reader)
    {
      // Binary fields carry no names; the read order here must match Serialize field for field,
      // after the base class's fields.
      base.Deserialize(reader);
      _clockwise = reader.ReadVariantBool(true);
      _showOutline = reader.ReadVariantBool(true);
      _outlineSymbol = reader.ReadCIMObject<CIMLineSymbol>();
      _aggregateSmallSlices = reader.ReadVariantBool(true);
      // The threshold is always present as a raw double in binary form, with no default skipping
      // as in JSON.
      _sliceAggregationThreshold = reader.ReadDouble();
      _aggregateSliceSymbol = reader.ReadCIMObject<CIMPolygonSymbol>();
      _aggregateSliceLabel = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _showInvalidValues = reader.ReadVariantBool(true);
      _invalidValuesSymbol = reader.ReadCIMObject<CIMPolygonSymbol>();
      _invalidValuesLabel = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
    }
    /// Internal binary serialization
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class ID; the base is called with false so the stream
      // never holds a second ID for the same object.
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      // Base fields come before this class's fields, matching the order Deserialize reads them
      // back.
      base.Serialize(writer, false);
      writer.WriteVariantBool(_clockwise);
      writer.WriteVariantBool(_showOutline);
      writer.WriteCIMObject(_outlineSymbol);
      writer.WriteVariantBool(_aggregateSmallSlices);
      writer.Write(_sliceAggregationThreshold);
      writer.WriteCIMObject(_aggregateSliceSymbol);
      writer.WriteString(_aggregateSliceLabel, BinaryUtil.StringSizeType.CharacterCount);
      writer.WriteVariantBool(_showInvalidValues);
      writer.WriteCIMObject(_invalidValuesSymbol);
      writer.WriteString(_invalidValuesLabel, BinaryUtil.StringSizeType.CharacterCount);
    }
    /// constructor
    public CIMPieChartMarker() : base()
    {
    }

  }
}
