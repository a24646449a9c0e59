/*
 * Holds the settings for drawing a runway on an elevation profile and moves them through XML, JSON
 * and binary forms. The settings are a display precision, an elevation-change threshold and two
 * symbol references. Each property setter stores its value and raises a change notification keyed
 * by its XML element name. Every reader and writer hands off to the base class first, then handles
 * the four fields in one fixed order: precision, threshold, line symbol, text symbol. Clone
 * delegates the copy to ProJsonUtils.Clone.
 */
using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Draft CIM for displaying a runway on an elevation profile.
  /// </summary>
  public class CIMProfileRunway : CIMObject
  {
    #region Private Fields
    /// <summary>
    /// These element names also serve as the keys passed to RaisePropertyChanged, so renaming one
    /// changes both the XML format and what change listeners receive.
    /// </summary>
    private const string _xml_element_Precision = @"Precision";
    private const string _xml_element_ElevationChangeThreshold = @"ElevationChangeThreshold";
    private const string _xml_element_RunwayLineSymbol = @"RunwayLineSymbol";
    private const string _xml_element_RunwayTextSymbol = @"RunwayTextSymbol";
    #endregion

    #region Private Fields - Property Backers
    /// <summary>
    /// The same defaults, 2 and 10.0, are passed to AddValueProperty in the JSON Serialize method,
    /// so changing a default here must be mirrored there.
    /// </summary>
    private int _precision = 2;
    private double _elevationChangeThreshold = 10.0;
    private CIMSymbolReference _runwayLineSymbol;
    private CIMSymbolReference _runwayTextSymbol;
    #endregion

    #region Public Properties
    /// <summary>
    /// Label and elevation text display precision. Default = 2.
    /// </summary>
    public int Precision
    {
      get { return _precision; }
      set
      {
        // No range check is made; any int, including a negative one, is stored and reported as
        // given.
        _precision = value;
        RaisePropertyChanged(_xml_element_Precision);
      }
    }

    /// <summary>
    /// To properly interpolate runway regions the callback out/in elevation values must differ by this amount.
    /// </summary>
    public double ElevationChangeThreshold
    {
      get { return _elevationChangeThreshold; }
      set
      {
        _elevationChangeThreshold = value;
        RaisePropertyChanged(_xml_element_ElevationChangeThreshold);
      }
    }

    /// <summary>
    /// Symbol used to draw a runway line.
    /// </summary>
    public CIMSymbolReference RunwayLineSymbol
    {
      get { return _runwayLineSymbol; }
      set
      {
        _runwayLineSymbol = value;
        RaisePropertyChanged(_xml_element_RunwayLineSymbol);
      }
    }

    /// <summary>
    /// Symbol used to display runway height text labels.
    /// </summary>
    public CIMSymbolReference RunwayTextSymbol
    {
      get { return _runwayTextSymbol; }
      set
      {
        _runwayTextSymbol = value;
        RaisePropertyChanged(_xml_element_RunwayTextSymbol);
      }
    }
    #endregion

    #region XmlSerialization

    #region Read Members

    /// <summary>
    /// Update xml serialized properties/sub-objects from a reader
    /// Return true if the reader current element has been consumed, false otherwise.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at the element; when it reports the element consumed,
      // it belongs to the base and must not be matched against this class's names.
      var consumed = base.ReadXmlElement(reader);
      if (consumed) return true;

      // Element names are matched by exact, case-sensitive string comparison.
      if (reader.Name == _xml_element_Precision)
      {
        // Reading assigns the backing fields directly, so no property-change notification is
        // raised while loading from XML.
        _precision = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_ElevationChangeThreshold)
      {
        _elevationChangeThreshold = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_RunwayLineSymbol)
      {
        _runwayLineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_RunwayTextSymbol)
      {
        _runwayTextSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      // False tells the caller this element was not handled here, so it can deal with it
      // elsewhere.
      return false;
    }

    #endregion Read Members

    #region Write Members

    /// <summary>
    /// Write class properties to an XmlWriter
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's four elements, in the same order the reads
      // look for them.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Precision, _precision);
      writer.WriteElement(_xml_element_ElevationChangeThreshold, _elevationChangeThreshold);
      writer.WriteElement(_xml_element_RunwayLineSymbol, _runwayLineSymbol);
      writer.WriteElement(_xml_element_RunwayTextSymbol, _runwayTextSymbol);
    }

    #endregion Write Members

    #endregion

    #region JsonSerialization

    #region Constants
    private const string _json_property_precision = @"precision";
    private const string _json_property_elevationChangeThreshold = @"elevationChangeThreshold";
    private const string _json_property_runwayLineSymbol = @"runwayLineSymbol";
    private const string _json_property_runwayTextSymbol = @"runwayTextSymbol";
    #endregion

    /// <summary>
    /// JSON property names are the camelCase counterparts of the PascalCase XML element names.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_precision, _precision, 2, settings);
      jObject.AddValueProperty(_json_property_elevationChangeThreshold, _elevationChangeThreshold, 10.0, settings);
      jObject.AddCIMObjectProperty(_json_property_runwayLineSymbol, _runwayLineSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_runwayTextSymbol, _runwayTextSymbol, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Fields are passed by ref so the helper can overwrite them in place; a field the helper
      // does not assign keeps the value it already held.
      jObject.TrySetSimpleMember(_json_property_precision, ref _precision);
      jObject.TrySetSimpleMember(_json_property_elevationChangeThreshold, ref _elevationChangeThreshold);
      jObject.TrySetCIMObjectMember(_json_property_runwayLineSymbol, ref _runwayLineSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_runwayTextSymbol, ref _runwayTextSymbol, settings);
    }

    /// <summary>
    /// Create object from CIM.CIMProfileRunway JSON
    /// </summary>
    public static CIMProfileRunway FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMProfileRunway>(json, settings);
    }

    /// <summary>
    /// Create CIM.CIMProfileRunway JSON from this object
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create deep copy of this object
    /// </summary>
    public CIMProfileRunway Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region BinarySerialization

    /// <summary>
    /// This GUID marks the type in binary streams and is written ahead of the object's data when
    /// Serialize is asked to include it.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("0342150A-F9DB-4DA7-B884-A81C221005E7");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The read order must mirror Serialize exactly: an Int32, a double, then two CIM objects.
      // The stream carries no field names, so reordering either side misaligns every later read.
      _precision = reader.ReadInt32();
      _elevationChangeThreshold = reader.ReadDouble();
      // The as cast yields null instead of throwing when the object read is not a
      // CIMSymbolReference.
      _runwayLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _runwayTextSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID; passing false to the base keeps its data from
      // carrying an identifier of its own.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // BinaryWriter writes the int as 4 bytes and the double as 8, both little-endian, matching
      // ReadInt32 and ReadDouble.
      writer.Write(_precision);
      writer.Write(_elevationChangeThreshold);
      BinaryUtil.WriteCIMObject(_runwayLineSymbol, writer);
      BinaryUtil.WriteCIMObject(_runwayTextSymbol, writer);
    }

    #endregion
  }
}
