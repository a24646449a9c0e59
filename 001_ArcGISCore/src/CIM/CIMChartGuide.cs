using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Chart guide settings: a label with its text style and position, a value range (ValueFrom to
  /// ValueTo) or time range (TimeFrom to TimeTo), an optional source field and its aggregation,
  /// fill and marker symbols, a polyline, and visibility. Each setter raises PropertyChanged with
  /// the XML element name, so listeners receive the same strings the XML format uses.
  /// </summary>
  public class CIMChartGuide : CIMObject 
  {
      /// <summary>
      /// Written ahead of the binary data when writeCLSID is true, so a reader can tell which type
      /// follows; changing it stops existing blobs from being recognised as this type.
      /// </summary>
      internal static Guid CLSID {get;} = new Guid("1C86D38B-4820-4C57-9D32-8CC9835A5DF2");
  
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_LabelText = "LabelText";
    private const string _xml_element_LabelPosition = "LabelPosition";
    private const string _xml_element_ValueFrom = "ValueFrom";
    private const string _xml_element_ValueTo = "ValueTo";
    private const string _xml_element_TimeFrom = "TimeFrom";
    private const string _xml_element_TimeTo = "TimeTo";
    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_GuideType = "GuideType";
    private const string _xml_element_GuideValueType = "GuideValueType";
    private const string _xml_element_FillSymbolProperties = "FillSymbolProperties";
    private const string _xml_element_Polyline = "Polyline";
    private const string _xml_element_ValueFromField = "ValueFromField";
    private const string _xml_element_ValueFromFieldAggregationType = "ValueFromFieldAggregationType";
    private const string _xml_element_MarkerSymbolProperties = "MarkerSymbolProperties";
    private string _name;
    /// <summary>
    /// Gets or sets the value of the Name property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public string Name 
      { 
          get { return _name; } 
          // Every setter raises a change even when the new value equals the old one.
          set
          {
              _name = value;
              RaisePropertyChanged(_xml_element_Name);
          }

      }

      private string _label;
    /// <summary>
    /// Gets or sets the value of the Label property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public string Label 
      { 
          get { return _label; } 
          set
          {
              _label = value;
              RaisePropertyChanged(_xml_element_Label);
          }

      }

      private CIMChartTextProperties _labelText;
    /// <summary>
    /// Gets or sets the value of the LabelText property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public CIMChartTextProperties LabelText 
      { 
          get { return _labelText; } 
          set
          {
              _labelText = value;
              RaisePropertyChanged(_xml_element_LabelText);
          }

      }

      /// <summary>
      /// The label defaults to the top of the chart; XML, JSON and binary reads all keep this value
      /// when the data does not replace it.
      /// </summary>
      private ChartPosition _labelPosition = ChartPosition.ChartPosition_Top;
    /// <summary>
    /// Gets or sets the value of the LabelPosition property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public ChartPosition LabelPosition 
      { 
          get { return _labelPosition; } 
          set
          {
              _labelPosition = value;
              RaisePropertyChanged(_xml_element_LabelPosition);
          }

      }

      private double _valueFrom;
    /// <summary>
    /// Gets or sets the value of the ValueFrom property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public double ValueFrom 
      { 
          get { return _valueFrom; } 
          set
          {
              _valueFrom = value;
              RaisePropertyChanged(_xml_element_ValueFrom);
          }

      }

      private double _valueTo;
    /// <summary>
    /// Gets or sets the value of the ValueTo property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public double ValueTo 
      { 
          get { return _valueTo; } 
          set
          {
              _valueTo = value;
              RaisePropertyChanged(_xml_element_ValueTo);
          }

      }

      private TimeInstant _timeFrom;
    /// <summary>
    /// Gets or sets the value of the TimeFrom property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public TimeInstant TimeFrom 
      { 
          get { return _timeFrom; } 
          set
          {
              _timeFrom = value;
              RaisePropertyChanged(_xml_element_TimeFrom);
          }

      }

      private TimeInstant _timeTo;
    /// <summary>
    /// Gets or sets the value of the TimeTo property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public TimeInstant TimeTo 
      { 
          get { return _timeTo; } 
          set
          {
              _timeTo = value;
              RaisePropertyChanged(_xml_element_TimeTo);
          }

      }

      /// <summary>
      /// New guides start visible, and the JSON and binary readers use true as the same default.
      /// </summary>
      private bool _visible = true;
    /// <summary>
    /// Gets or sets the value of the Visible property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public bool Visible 
      { 
          get { return _visible; } 
          set
          {
              _visible = value;
              RaisePropertyChanged(_xml_element_Visible);
          }

      }

      private ChartGuideType _guideType;
    /// <summary>
    /// Gets or sets the value of the GuideType property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public ChartGuideType GuideType 
      { 
          get { return _guideType; } 
          set
          {
              _guideType = value;
              RaisePropertyChanged(_xml_element_GuideType);
          }

      }

      private ChartValueType _guideValueType;
    /// <summary>
    /// Gets or sets the value of the GuideValueType property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public ChartValueType GuideValueType 
      { 
          get { return _guideValueType; } 
          set
          {
              _guideValueType = value;
              RaisePropertyChanged(_xml_element_GuideValueType);
          }

      }

      private CIMChartFillSymbolProperties _fillSymbolProperties;
    /// <summary>
    /// Gets or sets the value of the FillSymbolProperties property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public CIMChartFillSymbolProperties FillSymbolProperties 
      { 
          get { return _fillSymbolProperties; } 
          set
          {
              _fillSymbolProperties = value;
              RaisePropertyChanged(_xml_element_FillSymbolProperties);
          }

      }

      /// <summary>
      /// Stored as a flat sequence of doubles and written as one array in every format; null is a
      /// valid value and is passed to the writers unchanged.
      /// </summary>
      private Double[] _polyline;
    /// <summary>
    /// Gets or sets the value of the Polyline property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public Double[] Polyline 
      { 
          get { return _polyline; } 
          set
          {
              _polyline = value;
              RaisePropertyChanged(_xml_element_Polyline);
          }

      }

      private string _valueFromField;
    /// <summary>
    /// Gets or sets the value of the ValueFromField property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public string ValueFromField 
      { 
          get { return _valueFromField; } 
          set
          {
              _valueFromField = value;
              RaisePropertyChanged(_xml_element_ValueFromField);
          }

      }

      private ChartAggregationType _valueFromFieldAggregationType;
    /// <summary>
    /// Gets or sets the value of the ValueFromFieldAggregationType property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public ChartAggregationType ValueFromFieldAggregationType 
      { 
          get { return _valueFromFieldAggregationType; } 
          set
          {
              _valueFromFieldAggregationType = value;
              RaisePropertyChanged(_xml_element_ValueFromFieldAggregationType);
          }

      }

      private CIMChartMarkerSymbolProperties _markerSymbolProperties;
    /// <summary>
    /// Gets or sets the value of the MarkerSymbolProperties property.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    public CIMChartMarkerSymbolProperties MarkerSymbolProperties 
      { 
          get { return _markerSymbolProperties; } 
          set
          {
              _markerSymbolProperties = value;
              RaisePropertyChanged(_xml_element_MarkerSymbolProperties);
          }

      }

  /// <summary>
  /// Called once per child element; returning true means the element was consumed. The base class
  /// gets first chance so inherited elements are never claimed here, and false lets the caller deal
  /// with unknown names. Elements may arrive in any order, and fields whose element is absent keep
  /// their initial values.
  /// </summary>
  protected override bool ReadXmlElement(XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;

    if (reader.Name == _xml_element_Name)
    {
      // Fields are assigned directly rather than through the properties, so reading XML raises no
      // PropertyChanged notifications.
      _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
      return true;
    }

    if (reader.Name == _xml_element_Label)
    {
      _label = XmlReaderExtensions.ReadBasicElement<string>(reader);
      return true;
    }

    if (reader.Name == _xml_element_LabelText)
    {
      _labelText = XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
      return true;
    }

    if (reader.Name == _xml_element_LabelPosition)
    {
      _labelPosition = XmlReaderExtensions.ReadBasicElement<ChartPosition>(reader);
      return true;
    }

    if (reader.Name == _xml_element_ValueFrom)
    {
      _valueFrom = XmlReaderExtensions.ReadBasicElement<double>(reader);
      return true;
    }

    if (reader.Name == _xml_element_ValueTo)
    {
      _valueTo = XmlReaderExtensions.ReadBasicElement<double>(reader);
      return true;
    }

    if (reader.Name == _xml_element_TimeFrom)
    {
      _timeFrom = XmlReaderExtensions.ReadExternalElement<TimeInstant>(reader);
      return true;
    }

    if (reader.Name == _xml_element_TimeTo)
    {
      _timeTo = XmlReaderExtensions.ReadExternalElement<TimeInstant>(reader);
      return true;
    }

    if (reader.Name == _xml_element_Visible)
    {
      _visible = XmlReaderExtensions.ReadBasicElement<bool>(reader);
      return true;
    }

    if (reader.Name == _xml_element_GuideType)
    {
      _guideType = XmlReaderExtensions.ReadBasicElement<ChartGuideType>(reader);
      return true;
    }

    if (reader.Name == _xml_element_GuideValueType)
    {
      _guideValueType = XmlReaderExtensions.ReadBasicElement<ChartValueType>(reader);
      return true;
    }

    if (reader.Name == _xml_element_FillSymbolProperties)
    {
      _fillSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartFillSymbolProperties>(reader);
      return true;
    }

    if (reader.Name == _xml_element_Polyline)
    {
      // Polyline is a flat array of doubles; the element holds its items as a simple array rather
      // than as nested CIM objects.
      _polyline = XmlReaderExtensions.ReadCIMSimpleArrayElement<double>(reader);
      return true;
    }

    if (reader.Name == _xml_element_ValueFromField)
    {
      _valueFromField = XmlReaderExtensions.ReadBasicElement<string>(reader);
      return true;
    }

    if (reader.Name == _xml_element_ValueFromFieldAggregationType)
    {
      _valueFromFieldAggregationType = XmlReaderExtensions.ReadBasicElement<ChartAggregationType>(reader);
      return true;
    }

    if (reader.Name == _xml_element_MarkerSymbolProperties)
    {
      _markerSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartMarkerSymbolProperties>(reader);
      return true;
    }

    return false;
  }

  /// <summary>
  /// The base class elements are written first so they precede this class's elements in the output.
  /// </summary>
  protected override void WriteXmlElements(XmlWriter writer)
  {
    base.WriteXmlElements(writer);

    XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
    XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Label, _label, false);
    XmlWriterExtensions.WriteElement<CIMChartTextProperties>(writer, _xml_element_LabelText, _labelText, false);
    XmlWriterExtensions.WriteElement<ChartPosition>(writer, _xml_element_LabelPosition, _labelPosition, false);
    XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ValueFrom, _valueFrom, false);
    XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ValueTo, _valueTo, false);
    XmlWriterExtensions.WriteElement<TimeInstant>(writer, _xml_element_TimeFrom, _timeFrom, false);
    XmlWriterExtensions.WriteElement<TimeInstant>(writer, _xml_element_TimeTo, _timeTo, false);
    XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Visible, _visible, false);
    XmlWriterExtensions.WriteElement<ChartGuideType>(writer, _xml_element_GuideType, _guideType, false);
    XmlWriterExtensions.WriteElement<ChartValueType>(writer, _xml_element_GuideValueType, _guideValueType, false);
    XmlWriterExtensions.WriteElement<CIMChartFillSymbolProperties>(writer, _xml_element_FillSymbolProperties, _fillSymbolProperties, false);
    XmlWriterExtensions.WriteArrayElement<double>(writer, _xml_element_Polyline, _polyline, false);
    XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ValueFromField, _valueFromField, false);
    XmlWriterExtensions.WriteElement<ChartAggregationType>(writer, _xml_element_ValueFromFieldAggregationType, _valueFromFieldAggregationType, false);
    XmlWriterExtensions.WriteElement<CIMChartMarkerSymbolProperties>(writer, _xml_element_MarkerSymbolProperties, _markerSymbolProperties, false);
  }

  private const string _json_property_name = "name";
  private const string _json_property_label = "label";
  private const string _json_property_labelText = "labelText";
  private const string _json_property_labelPosition = "labelPosition";
  private const string _json_property_valueFrom = "valueFrom";
  private const string _json_property_valueTo = "valueTo";
  private const string _json_property_timeFrom = "timeFrom";
  private const string _json_property_timeTo = "timeTo";
  private const string _json_property_visible = "visible";
  private const string _json_property_guideType = "guideType";
  private const string _json_property_guideValueType = "guideValueType";
  private const string _json_property_fillSymbolProperties = "fillSymbolProperties";
  private const string _json_property_polyline = "polyline";
  private const string _json_property_valueFromField = "valueFromField";
  private const string _json_property_valueFromFieldAggregationType = "valueFromFieldAggregationType";
  private const string _json_property_markerSymbolProperties = "markerSymbolProperties";
  /// <summary>
  /// Populate the specified JObject with data for this Json object
  /// </summary>
  /// <param name="jObject">The JObject to serialize data into.</param>
  /// <param name="settings">Settings that control serialization.</param>
  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);

    jObject.AddValueProperty(_json_property_name, _name, true);
    jObject.AddValueProperty(_json_property_label, _label, true);
    jObject.AddCIMObjectProperty(_json_property_labelText, _labelText, settings);
    // Writing the name means a reader matches by member name, so renaming an enum member breaks
    // JSON written earlier even though the number is unchanged.
    jObject[_json_property_labelPosition] = _labelPosition.ToString();
    jObject.AddValueProperty(_json_property_valueFrom, _valueFrom, 0d, settings);
    jObject.AddValueProperty(_json_property_valueTo, _valueTo, 0d, settings);
    jObject.AddCIMObjectProperty(_json_property_timeFrom, _timeFrom, settings);
    jObject.AddCIMObjectProperty(_json_property_timeTo, _timeTo, settings);
    jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
    jObject[_json_property_guideType] = _guideType.ToString();
    jObject[_json_property_guideValueType] = _guideValueType.ToString();
    jObject.AddCIMObjectProperty(_json_property_fillSymbolProperties, _fillSymbolProperties, settings);
    jObject.AddSimpleArrayProperty(_json_property_polyline, _polyline);
    jObject.AddValueProperty(_json_property_valueFromField, _valueFromField, true);
    jObject[_json_property_valueFromFieldAggregationType] = _valueFromFieldAggregationType.ToString();
    jObject.AddCIMObjectProperty(_json_property_markerSymbolProperties, _markerSymbolProperties, settings);
  }

  /// <summary>
  /// Deserialize the specified JSON data.
  /// </summary>
  /// <param name="jObject">The JObject to deserialize data from.</param>
  /// <param name="settings">Settings that control deserialization.</param>
  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
    // Each TrySet call changes its field only when the property is present, so a missing property
    // keeps the current value, such as Visible staying true or LabelPosition staying
    // ChartPosition_Top. Because the fields are written by ref, no PropertyChanged notifications
    // are raised.
    base.Deserialize(jObject, settings);

    jObject.TrySetSimpleMember(_json_property_name, ref _name);
    jObject.TrySetSimpleMember(_json_property_label, ref _label);
    jObject.TrySetCIMObjectMember(_json_property_labelText, ref _labelText, settings);
    // Enum properties are parsed from the member names written by Serialize.
    jObject.TrySetEnumMember(_json_property_labelPosition, ref _labelPosition);
    jObject.TrySetSimpleMember(_json_property_valueFrom, ref _valueFrom);
    jObject.TrySetSimpleMember(_json_property_valueTo, ref _valueTo);
    jObject.TrySetCIMObjectMember(_json_property_timeFrom, ref _timeFrom, settings);
    jObject.TrySetCIMObjectMember(_json_property_timeTo, ref _timeTo, settings);
    jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
    jObject.TrySetEnumMember(_json_property_guideType, ref _guideType);
    jObject.TrySetEnumMember(_json_property_guideValueType, ref _guideValueType);
    jObject.TrySetCIMObjectMember(_json_property_fillSymbolProperties, ref _fillSymbolProperties, settings);
    jObject.TrySetSimpleArrayMember(_json_property_polyline, ref _polyline);
    jObject.TrySetSimpleMember(_json_property_valueFromField, ref _valueFromField);
    jObject.TrySetEnumMember(_json_property_valueFromFieldAggregationType, ref _valueFromFieldAggregationType);
    jObject.TrySetCIMObjectMember(_json_property_markerSymbolProperties, ref _markerSymbolProperties, settings);
  }

  /// <summary>
  /// Gets an instance of CIMChartGuide from its JSON string representation.
  /// <para>Part of the ChartGuide CIM class.</para>
  /// </summary>
  /// <param name="json">The JSON string.</param>
  /// <param name="settings">The deserialization settings.</param>
  /// <returns>The CIMChartGuide object.</returns>
  public static CIMChartGuide FromJson(string json, JsonDeserializationSettings settings = null)
  {
    return JsonUtils.FromJson<CIMChartGuide>(json, settings);
  }

  /// <summary>
  /// Serializes this object to its JSON string representation.
  /// </summary>
  /// <param name="settings">Settings that control serialization.</param>
  /// <returns>The JSON string.</returns>
  public override string ToJson(JsonSerializationSettings settings = null)
  {
    return JsonUtils.ToJson(this, settings);
  }

      /// <summary>
    /// Returns a deep clone any of the public inherited classes of this class including the current instance.
    /// <para>Part of the ChartGuide CIM class.</para>
    /// </summary>
    /// <returns>A deep clone of the current instance.</returns>
    public CIMChartGuide Clone()
    {
      return ProJsonUtils.Clone<CIMChartGuide>(this);
    }
  /// <summary>
  /// Deserialize from a blob.
  /// </summary>
  /// <param name="reader">The binaryreader containing the blob</param>
  internal override void Deserialize(BinaryReader reader)
  {
    // Reads must mirror Serialize(BinaryWriter) field for field and in the same order; the base
    // class fields come first because the writer calls base.Serialize before writing its own
    // fields.
    base.Deserialize(reader);

    _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    // ReadCIMObject is cast with "as", so a stored object of an unexpected type leaves the field
    // null rather than throwing.
    _labelText = BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
    // Enums travel as 32-bit integers, so renumbering ChartPosition, ChartGuideType,
    // ChartValueType or ChartAggregationType members changes the meaning of previously saved
    // blobs.
    _labelPosition = (ChartPosition)reader.ReadInt32();
    _valueFrom = reader.ReadDouble();
    _valueTo = reader.ReadDouble();
    _timeFrom = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
    _timeTo = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
    // The true passed here is the fallback for Visible, matching the field initializer so a guide
    // reads as visible unless the blob says otherwise.
    _visible = BinaryUtil.ReadVariantBool(reader, true);
    _guideType = (ChartGuideType)reader.ReadInt32();
    _guideValueType = (ChartValueType)reader.ReadInt32();
    _fillSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
    _polyline = BinaryUtil.ReadDoubleArray(reader);
    _valueFromField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    _valueFromFieldAggregationType = (ChartAggregationType)reader.ReadInt32();
    _markerSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartMarkerSymbolProperties;
  }

  /// <summary>
  /// Serialize to a blob.
  /// </summary>
  /// <param name="writer">The binarywriter to write serialized data to</param>
  /// <param name="writeCLSID">Whether or not to write the clsid when serializing</param>
  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
    // The binary layout is strictly positional: Deserialize(BinaryReader) reads fields in exactly
    // this order with no names or lengths between them, so adding, removing or reordering a write
    // here without the matching change there shifts every later field and corrupts the read.
    if (writeCLSID)
      BinaryUtil.WriteGuid(CLSID, writer);

    // The base class is told not to write a CLSID, so at most one type identifier precedes the
    // data, the one written above for this class.
    base.Serialize(writer, false);

    BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
    BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
    BinaryUtil.WriteCIMObject(_labelText, writer);
    // Convert.ToInt32 writes the underlying enum number, not the name; the JSON form stores names
    // instead, so the two formats react differently when an enum is renamed or renumbered.
    writer.Write(Convert.ToInt32(_labelPosition));
    writer.Write(_valueFrom);
    writer.Write(_valueTo);
    BinaryUtil.WriteCIMObject(_timeFrom, writer);
    BinaryUtil.WriteCIMObject(_timeTo, writer);
    BinaryUtil.WriteVariantBool(_visible, writer);
    writer.Write(Convert.ToInt32(_guideType));
    writer.Write(Convert.ToInt32(_guideValueType));
    BinaryUtil.WriteCIMObject(_fillSymbolProperties, writer);
    BinaryUtil.WriteSimpleArray(_polyline, writer);
    BinaryUtil.WriteString(_valueFromField, writer, BinaryUtil.StringSizeType.CharacterCount);
    writer.Write(Convert.ToInt32(_valueFromFieldAggregationType));
    BinaryUtil.WriteCIMObject(_markerSymbolProperties, writer);
  }

  }

}
