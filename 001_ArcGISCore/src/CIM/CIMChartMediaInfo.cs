/*
 * Holds the state shared by all chart media (fields, a normalize field, alt text, caption, title,
 * a maximum axis value and a fixed color ramp) and moves it through XML, JSON and binary form.
 * Each reader and writer first hands off to the CIMMediaInfo base and then handles its own
 * members. This means the concrete chart types, such as the bar and column chart classes, only add
 * their class id. Each property setter stores the value and then raises a change notification. The
 * binary reader and writer must handle the members in the same order, because that stream carries
 * no names.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Abstract with a protected constructor, so only derived chart types are created, and it has no
  /// CLSID of its own.
  /// </summary>
  public abstract class CIMChartMediaInfo : CIMMediaInfo
  {
    #region XML
    // XML element names...
    private const string _xml_element_Fields = @"Fields";
    private const string _xml_element_NormalizeField = @"NormalizeField";
    private const string _xml_element_AltText = @"AltText";
    private const string _xml_element_Caption = @"Caption";
    private const string _xml_element_Title = @"Title";
    private const string _xml_element_MaximumAxisValue = @"MaximumAxisValue";
    private const string _xml_element_ColorRamp = @"ColorRamp";

    /// <summary>
    /// The base class gets the first look at each element, and a match there ends the call. Returns
    /// false for any element name not listed here so the caller can deal with it.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // Fields is read as an array of strings and ColorRamp as a nested CIM element; the rest are
      // single values.
      if (reader.Name == _xml_element_Fields) { _fields = reader.ReadCIMSimpleArrayElement<String>(); return true; }
      if (reader.Name == _xml_element_NormalizeField) { _normalizeField = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_AltText) { _altText = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_Caption) { _caption = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_Title) { _title = reader.ReadBasicElement<String>(); return true; }
      if (reader.Name == _xml_element_MaximumAxisValue) { _maximumAxisValue = reader.ReadBasicElement<double>(); return true; }
      if (reader.Name == _xml_element_ColorRamp) { _colorRamp = reader.ReadCIMElement<CIMFixedColorRamp>(); return true; }
      return false;
    }

    /// <summary>
    /// Writes the base elements first, then these members in the same order the reader checks them.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement<String>(_xml_element_Fields, _fields);
      writer.WriteElement(_xml_element_NormalizeField, _normalizeField);
      writer.WriteElement(_xml_element_AltText, _altText);
      writer.WriteElement(_xml_element_Caption, _caption);
      writer.WriteElement(_xml_element_Title, _title);
      writer.WriteElement(_xml_element_MaximumAxisValue, _maximumAxisValue);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
    }
    #endregion

    #region JSON
    // JSON property names...
    private const string _json_property_fields = @"fields";
    private const string _json_property_normalizeField = @"normalizeField";
    private const string _json_property_altText = @"altText";
    private const string _json_property_caption = @"caption";
    private const string _json_property_title = @"title";
    private const string _json_property_maximumAxisValue = @"maximumAxisValue";
    private const string _json_property_colorRamp = @"colorRamp";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddSimpleArrayProperty(_json_property_fields, _fields);
      jObject.AddValueProperty(_json_property_normalizeField, _normalizeField);
      jObject.AddValueProperty(_json_property_altText, _altText);
      jObject.AddValueProperty(_json_property_caption, _caption);
      jObject.AddValueProperty(_json_property_title, _title);
      // The -1.0 passed here equals the field's starting value, which the property comment
      // describes as meaning no maximum.
      jObject.AddValueProperty(_json_property_maximumAxisValue, _maximumAxisValue, -1.0, settings);
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleArrayMember<String>(jObject, _json_property_fields, ref _fields);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_normalizeField, ref _normalizeField);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_altText, ref _altText);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_caption, ref _caption);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_title, ref _title);
      JsonUtils.TrySetSimpleMember<Double>(jObject, _json_property_maximumAxisValue, ref _maximumAxisValue);
      // The color ramp is a nested CIM object, so the settings are passed on for its own
      // deserialization.
      JsonUtils.TrySetCIMObjectMember<CIMFixedColorRamp>(jObject, _json_property_colorRamp, ref _colorRamp, settings);
    }

    #endregion

    #region Serialization
    /// <summary>
    /// Reads in exactly the order Serialize writes: a string array, four strings sized by character
    /// count, a double, then a CIM object. Swapping any two steps here or in Serialize would shift
    /// every later value in the stream.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _fields = reader.ReadStringArray();
      _normalizeField = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _altText = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _caption = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _title = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _maximumAxisValue = reader.ReadDouble();
      // The as cast yields null rather than throwing when the stored object is not a
      // CIMFixedColorRamp.
      _colorRamp = reader.ReadCIMObject() as CIMFixedColorRamp;
    }

    /// <summary>
    /// Derived classes such as the bar and column chart types write their own CLSID before calling
    /// here. This method passes false to the base, so no further id is written ahead of the member
    /// data.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {

      base.Serialize(writer, false);
      // Fields goes out as a simple array, matching the ReadStringArray call in Deserialize.
      BinaryUtil.WriteSimpleArray(_fields, writer);
      BinaryUtil.WriteString(_normalizeField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_altText, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_caption, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Written as a raw double, so the -1 "no maximum" value survives the binary round trip
      // unchanged.
      writer.Write(_maximumAxisValue);
      BinaryUtil.WriteCIMObject(_colorRamp, writer);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Protected so that only derived chart classes can construct an instance.
    /// </summary>
    protected CIMChartMediaInfo() { }
    #endregion

    #region Members

    /// <summary>
    /// The list of fields on which to base the chart. If there is no normalization field, they will be summed.
    /// </summary>
    public String[] Fields
    {
      get { return _fields; }
      // Assigns the given array reference to the field and then notifies listeners under the name
      // Fields.
      set { _fields = value; RaisePropertyChanged(nameof(Fields)); }
    }
    private string[] _fields;

    /// <summary>
    /// The field on which to normalize each of the chart values.
    /// </summary>
    public String NormalizeField
    {
      get { return _normalizeField; }
      set { _normalizeField = value; RaisePropertyChanged(nameof(NormalizeField)); }
    }
    private string _normalizeField;

    /// <summary>
    /// Alternative text for the image.
    /// </summary>
    public String AltText
    {
      get { return _altText; }
      set { _altText = value; RaisePropertyChanged(nameof(AltText)); }
    }
    private string _altText;

    /// <summary>
    /// Caption of the media content.
    /// </summary>
    public String Caption
    {
      get { return _caption; }
      set { _caption = value; RaisePropertyChanged(nameof(Caption)); }
    }
    private string _caption;

    /// <summary>
    /// Title of the media content.
    /// </summary>
    public String Title
    {
      get { return _title; }
      set { _title = value; RaisePropertyChanged(nameof(Title)); }
    }
    private string _title;

    /// <summary>
    /// Maximum value to display on the axis. The default value is -1 which indicates there is no maximum value.
    /// </summary>
    public double MaximumAxisValue
    {
      get { return _maximumAxisValue; }
      set { _maximumAxisValue = value; RaisePropertyChanged(nameof(MaximumAxisValue)); }
    }
    private double _maximumAxisValue = -1;

    /// <summary>
    /// The CIM fixed color ramp. Defaults to null.
    /// </summary>
    public CIMFixedColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set { _colorRamp = value; RaisePropertyChanged(nameof(ColorRamp)); }
    }
    private CIMFixedColorRamp _colorRamp;

    #endregion
  }
}
