/*
 * Holds the settings of a slope guide surround: a layer URI, a field name, a map scale, a contour
 * interval and seven symbol references. Each property setter stores its value and raises a change
 * notification. The same fields move through three formats: XML through ReadXmlElement and
 * WriteXmlElements, JSON through the JObject Serialize and Deserialize pair, and a binary stream
 * through the BinaryReader and BinaryWriter pair. Every override calls the base class first, so
 * inherited data always comes before these fields. The binary reader and writer must visit the
 * fields in the same order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Each property has a backing field with an initializer. The only non-default starting values
  /// are MapScale and ContourInterval, so a fresh instance has those numbers before any reading
  /// happens.
  /// </summary>
  public class CIMSlopeGuide : CIMMapProductSurround
  {
    #region Member Variables
    /// <summary>
    /// These element names serve two purposes: they are the XML tags and the names passed to
    /// RaisePropertyChanged. Renaming one changes both the XML that is read and written and the
    /// name that listeners see.
    /// </summary>
    private const string _xml_element_SlopeGuideLayerURI = @"SlopeGuideLayerURI";
    private const string _xml_element_ContourIntervalField = @"ContourIntervalField";
    private const string _xml_element_MapScale = @"MapScale";
    private const string _xml_element_ContourInterval = @"ContourInterval";
    private const string _xml_element_TitleTextSymbol = @"TitleTextSymbol";
    private const string _xml_element_SlopeUnitTextSymbol = @"SlopeUnitTextSymbol";
    private const string _xml_element_SlopeTextSymbol = @"SlopeTextSymbol";
    private const string _xml_element_FootnoteTextSymbol = @"FootnoteTextSymbol";
    private const string _xml_element_VerticalLineSymbol = @"VerticalLineSymbol";
    private const string _xml_element_HorizontalLineSymbol = @"HorizontalLineSymbol";
    private const string _xml_element_TickLineSymbol = @"TickLineSymbol";
    #endregion

    /// <summary>
    /// The JSON property names are separate camelCase constants, so the JSON key and the XML tag
    /// for the same field can differ.
    /// </summary>
    private const string _json_property_slopeGuideLayerURI = @"slopeGuideLayerURI";
    private const string _json_property_contourIntervalField = @"contourIntervalField";
    private const string _json_property_mapScale = @"mapScale";
    private const string _json_property_contourInterval = @"contourInterval";
    private const string _json_property_titleTextSymbol = @"titleTextSymbol";
    private const string _json_property_slopeUnitTextSymbol = @"slopeUnitTextSymbol";
    private const string _json_property_slopeTextSymbol = @"slopeTextSymbol";
    private const string _json_property_footnoteTextSymbol = @"footnoteTextSymbol";
    private const string _json_property_verticalLineSymbol = @"verticalLineSymbol";
    private const string _json_property_horizontalLineSymbol = @"horizontalLineSymbol";
    private const string _json_property_tickLineSymbol = @"tickLineSymbol";

    /// <summary>
    /// The uri for the associated contour layer.
    /// </summary>
    /// <value>The slope guide layer uri.</value>
    public string SlopeGuideLayerURI
    {
      get
      {
        return _slopeGuideLayerURI;
      }
      set
      {
        _slopeGuideLayerURI = value;
        // The notification uses the XML element constant rather than nameof. Its text matches the
        // property name only because the constant was written that way.
        RaisePropertyChanged(_xml_element_SlopeGuideLayerURI);
      }
    }
    private string _slopeGuideLayerURI = default(string);

    /// <summary>
    /// The name of the contour interval field.
    /// </summary>
    /// <value>The contour interval field.</value>
    public string ContourIntervalField
    {
      get
      {
        return _contourIntervalField;
      }
      set
      {
        _contourIntervalField = value;
        RaisePropertyChanged(_xml_element_ContourIntervalField);
      }
    }
    private string _contourIntervalField = default(string);

    /// <summary>
    /// Map scale to use in calculating the slope guide template.
    /// </summary>
    /// <value>The map scale.</value>
    public int MapScale
    {
      get
      {
        return _mapScale;
      }
      set
      {
        _mapScale = value;
        RaisePropertyChanged(_xml_element_MapScale);
      }
    }
    /// <summary>
    /// The initializer 50000 is repeated as a literal in the JSON Serialize call below. If one
    /// changes and the other does not, the two will disagree about the default.
    /// </summary>
    private int _mapScale = 50000;

    /// <summary>
    /// The default contour interval if it hasn't been modified.
    /// </summary>
    /// <value>The contour interval.</value>
    public int ContourInterval
    {
      get
      {
        return _contourInterval;
      }
      set
      {
        _contourInterval = value;
        RaisePropertyChanged(_xml_element_ContourInterval);
      }
    }
    /// <summary>
    /// The initializer 20 is likewise repeated in the JSON Serialize call, and the two must change
    /// together.
    /// </summary>
    private int _contourInterval = 20;

    /// <summary>
    /// The symbol for the title.
    /// </summary>
    /// <value>The title text symbol.</value>
    public CIMSymbolReference TitleTextSymbol
    {
      get
      {
        return _titleTextSymbol;
      }
      set
      {
        _titleTextSymbol = value;
        RaisePropertyChanged(_xml_element_TitleTextSymbol);
      }
    }
    private CIMSymbolReference _titleTextSymbol = default(CIMSymbolReference);

    /// <summary>
    /// The symbol for the Unit label.
    /// </summary>
    /// <value>The slope unit text symbol.</value>
    public CIMSymbolReference SlopeUnitTextSymbol
    {
      get
      {
        return _slopeUnitTextSymbol;
      }
      set
      {
        _slopeUnitTextSymbol = value;
        RaisePropertyChanged(_xml_element_SlopeUnitTextSymbol);
      }
    }
    private CIMSymbolReference _slopeUnitTextSymbol = default(CIMSymbolReference);

    /// <summary>
    /// The symbol for the slope labels.
    /// </summary>
    /// <value>The slope text symbol.</value>
    public CIMSymbolReference SlopeTextSymbol
    {
      get
      {
        return _slopeTextSymbol;
      }
      set
      {
        _slopeTextSymbol = value;
        RaisePropertyChanged(_xml_element_SlopeTextSymbol);
      }
    }
    private CIMSymbolReference _slopeTextSymbol = default(CIMSymbolReference);

    /// <summary>
    /// The symbol for the footnote.
    /// </summary>
    /// <value>The footnote text symbol.</value>
    public CIMSymbolReference FootnoteTextSymbol
    {
      get
      {
        return _footnoteTextSymbol;
      }
      set
      {
        _footnoteTextSymbol = value;
        RaisePropertyChanged(_xml_element_FootnoteTextSymbol);
      }
    }
    private CIMSymbolReference _footnoteTextSymbol = default(CIMSymbolReference);

    /// <summary>
    /// The symbol for the vertical line.
    /// </summary>
    /// <value>The vertical line symbol.</value>
    public CIMSymbolReference VerticalLineSymbol
    {
      get
      {
        return _verticalLineSymbol;
      }
      set
      {
        _verticalLineSymbol = value;
        RaisePropertyChanged(_xml_element_VerticalLineSymbol);
      }
    }
    private CIMSymbolReference _verticalLineSymbol = default(CIMSymbolReference);

    /// <summary>
    /// The symbol for the horizontal line.
    /// </summary>
    /// <value>The horizontal line symbol.</value>
    public CIMSymbolReference HorizontalLineSymbol
    {
      get
      {
        return _horizontalLineSymbol;
      }
      set
      {
        _horizontalLineSymbol = value;
        RaisePropertyChanged(_xml_element_HorizontalLineSymbol);
      }
    }
    private CIMSymbolReference _horizontalLineSymbol = default(CIMSymbolReference);

    /// <summary>
    /// The symbol for the slope tick line.
    /// </summary>
    /// <value>The tick line symbol.</value>
    public CIMSymbolReference TickLineSymbol
    {
      get
      {
        return _tickLineSymbol;
      }
      set
      {
        _tickLineSymbol = value;
        RaisePropertyChanged(_xml_element_TickLineSymbol);
      }
    }
    private CIMSymbolReference _tickLineSymbol = default(CIMSymbolReference);

    // <summary>
    // Reads a CIM field off a CIM XML Reader.
    // </summary>
    // <param name="reader">The CIM XML reader.</param>
    // <returns>True if a CIM field was read.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element. Only names it does not claim fall
      // through to the checks for this class's fields.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_SlopeGuideLayerURI)
      {
        // The reader writes the backing field directly instead of going through the property, so
        // loading from XML raises no property-change notifications.
        _slopeGuideLayerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ContourIntervalField)
      {
        _contourIntervalField = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_MapScale)
      {
        // The scale is parsed as Int32, so XML text that does not fit an int cannot be stored in
        // this field.
        _mapScale = reader.ReadBasicElement<Int32>();
        return true;
      }

      if (reader.Name == _xml_element_ContourInterval)
      {
        _contourInterval = reader.ReadBasicElement<Int32>();
        return true;
      }

      if (reader.Name == _xml_element_TitleTextSymbol)
      {
        // Symbol elements are read as nested CIM objects rather than as simple values, and the
        // result replaces any symbol already held.
        _titleTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_SlopeUnitTextSymbol)
      {
        _slopeUnitTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_SlopeTextSymbol)
      {
        _slopeTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_FootnoteTextSymbol)
      {
        _footnoteTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_VerticalLineSymbol)
      {
        _verticalLineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_HorizontalLineSymbol)
      {
        _horizontalLineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_TickLineSymbol)
      {
        _tickLineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      // Returning false tells the caller that no field of this class or its bases matched the
      // element name.
      return false;
    }

    // <summary>
    // Writes the CIM field elements to a CIM XML Writer.
    // </summary>
    // <param name="writer">The CIM XML writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The base class writes its elements first, then this class writes each of its fields in a
      // fixed order. Every field is written on each call, including null symbols and default
      // numbers.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_SlopeGuideLayerURI, _slopeGuideLayerURI);
      writer.WriteElement(_xml_element_ContourIntervalField, _contourIntervalField);
      // The two int fields use the same WriteElement helper as the strings and symbols, and the
      // overload is chosen by the value's type.
      writer.WriteElement(_xml_element_MapScale, _mapScale);
      writer.WriteElement(_xml_element_ContourInterval, _contourInterval);
      writer.WriteElement(_xml_element_TitleTextSymbol, _titleTextSymbol);
      writer.WriteElement(_xml_element_SlopeUnitTextSymbol, _slopeUnitTextSymbol);
      writer.WriteElement(_xml_element_SlopeTextSymbol, _slopeTextSymbol);
      writer.WriteElement(_xml_element_FootnoteTextSymbol, _footnoteTextSymbol);
      writer.WriteElement(_xml_element_VerticalLineSymbol, _verticalLineSymbol);
      writer.WriteElement(_xml_element_HorizontalLineSymbol, _horizontalLineSymbol);
      writer.WriteElement(_xml_element_TickLineSymbol, _tickLineSymbol);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The two strings go through AddValueProperty with a boolean argument. The ints pass a
      // default and settings instead, and the symbols go through AddCIMObjectProperty.
      jObject.AddValueProperty(_json_property_slopeGuideLayerURI, _slopeGuideLayerURI, true);
      jObject.AddValueProperty(_json_property_contourIntervalField, _contourIntervalField, true);
      // The literal 50000 here matches the field initializer and is passed as the default for this
      // property alongside the settings.
      jObject.AddValueProperty(_json_property_mapScale, _mapScale, 50000, settings);
      jObject.AddValueProperty(_json_property_contourInterval, _contourInterval, 20, settings);
      jObject.AddCIMObjectProperty(_json_property_titleTextSymbol, _titleTextSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_slopeUnitTextSymbol, _slopeUnitTextSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_slopeTextSymbol, _slopeTextSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_footnoteTextSymbol, _footnoteTextSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_verticalLineSymbol, _verticalLineSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_horizontalLineSymbol, _horizontalLineSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_tickLineSymbol, _tickLineSymbol, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Passing the field by ref lets the helper assign the backing field directly. The setter is
      // bypassed, so JSON loading raises no property-change notifications.
      jObject.TrySetSimpleMember(_json_property_slopeGuideLayerURI, ref _slopeGuideLayerURI);
      jObject.TrySetSimpleMember(_json_property_contourIntervalField, ref _contourIntervalField);
      jObject.TrySetSimpleMember(_json_property_mapScale, ref _mapScale);
      jObject.TrySetSimpleMember(_json_property_contourInterval, ref _contourInterval);
      // Symbols are read with the settings object so the helper can build the nested CIM object,
      // while the simple members above need no settings.
      jObject.TrySetCIMObjectMember(_json_property_titleTextSymbol, ref _titleTextSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_slopeUnitTextSymbol, ref _slopeUnitTextSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_slopeTextSymbol, ref _slopeTextSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_footnoteTextSymbol, ref _footnoteTextSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_verticalLineSymbol, ref _verticalLineSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_horizontalLineSymbol, ref _horizontalLineSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_tickLineSymbol, ref _tickLineSymbol, settings);
    }

    // <summary>
    // Converts the JSON into a CIM object.
    // </summary>
    // <param name="json">The JSON.</param> 
    // <param name="settings">The JSON deserialization settings.</param>
    // <returns>The CIM object.</returns>
    public static new CIMSlopeGuide FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Delegates to JsonUtils.FromJson with this concrete type, which is why the method is
      // declared new to hide the base class's version.
      return JsonUtils.FromJson<CIMSlopeGuide>(json, settings);
    }

    // <summary>
    // Converts the CIM object into a JSON representation.
    // </summary>
    // <param name="settings">The JSON serialization settings.</param>
    //  <returns>JSON for the object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Delegates to JsonUtils.ToJson with this instance, so the JSON produced comes from the
      // Serialize override above.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clones CIM object with a deep copy, at any level, of reference types.
    /// </summary>
    //  <returns>A copy of the object.</returns>
    public CIMSlopeGuide Clone()
    {
      // Delegates the copy to ProJsonUtils.Clone and returns the result typed as this class.
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Fixed identifier for this type in the binary format. Serialize writes it ahead of the field
    /// data when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1545307421u, 59107, 18926, 155, 144, 184, 181, 184, 66, 208, 98);
    /// <summary>
    /// Default constructor.
    /// </summary>
    public CIMSlopeGuide()
    {
    }
    /// <summary>
    /// The read order must match Serialize exactly. It reads the base data, then two strings, then
    /// two ints, then seven CIM objects. Any change to one method needs the same change in the
    /// other, or every later field is read from the wrong bytes.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _slopeGuideLayerURI = BinaryUtil.ReadString(reader);
      _contourIntervalField = BinaryUtil.ReadString(reader);
      // ReadInt32 consumes four bytes, matching the BinaryWriter.Write(int) call that produced
      // them.
      _mapScale = reader.ReadInt32();
      _contourInterval = reader.ReadInt32();
      // The as cast gives null when the object read is not a CIMSymbolReference, instead of
      // throwing. Such a value is silently lost.
      _titleTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _slopeUnitTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _slopeTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _footnoteTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _verticalLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _horizontalLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _tickLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }

    /// <summary>
    /// Writes the fields in the same order that Deserialize reads them.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier goes out only when the caller asks for it. The base call passes false, so
      // the stream carries a single identifier for this object, placed before all inherited and
      // own fields.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_slopeGuideLayerURI, writer);
      BinaryUtil.WriteString(_contourIntervalField, writer);
      // BinaryWriter writes an int as four little-endian bytes, and ReadInt32 in Deserialize reads
      // it back the same way.
      writer.Write(_mapScale);
      writer.Write(_contourInterval);
      // The seven symbols follow in a fixed order: title, slope unit, slope, footnote, vertical
      // line, horizontal line, then tick line, and Deserialize reads them in that order.
      BinaryUtil.WriteCIMObject(_titleTextSymbol, writer);
      BinaryUtil.WriteCIMObject(_slopeUnitTextSymbol, writer);
      BinaryUtil.WriteCIMObject(_slopeTextSymbol, writer);
      BinaryUtil.WriteCIMObject(_footnoteTextSymbol, writer);
      BinaryUtil.WriteCIMObject(_verticalLineSymbol, writer);
      BinaryUtil.WriteCIMObject(_horizontalLineSymbol, writer);
      BinaryUtil.WriteCIMObject(_tickLineSymbol, writer);
    }
  }
}
