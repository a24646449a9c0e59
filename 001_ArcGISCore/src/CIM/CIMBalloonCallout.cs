/*
 * Holds the settings of a balloon-shaped callout and moves them between memory and three formats:
 * XML, JSON and a binary stream. The settings are a style, a background polygon symbol, a text
 * margin, fixed-dart-width options and an optional dart symbol. Each property setter stores its
 * field and raises a change notification. The readers assign fields directly, so loading raises no
 * notifications. Every format handles the base callout data first and then these seven members, so
 * the binary write order and read order must stay identical.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMBalloonCallout : CIMCallout
  {
    #region Public properties

    // Balloon callout properties
    private const string _xml_element_BalloonStyle = "BalloonStyle";
    private const string _xml_element_BackgroundSymbol = "BackgroundSymbol";
    private const string _xml_element_Margin = "Margin";
    private const string _xml_element_UseFixedDartWidth = "UseFixedDartWidth";
    private const string _xml_element_FixedDartWidth = "FixedDartWidth";
    private const string _xml_element_UseDartSymbol = "UseDartSymbol";
    private const string _xml_element_DartSymbol = "DartSymbol";

    // Private members
    private BalloonCalloutStyle _balloonStyle;
    private CIMPolygonSymbol _backgroundSymbol;
    private CIMTextMargin _margin;
    private bool _useFixedDartWidth;
    /// <summary>
    /// Starts at 7.0, the same value passed as the JSON default for fixedDartWidth, so a change
    /// here should be made there too.
    /// </summary>
    private double _fixedDartWidth = 7.0;
    private bool _useDartSymbol;
    private CIMPolygonSymbol _dartSymbol;

    public BalloonCalloutStyle BalloonStyle
    {
      get { return _balloonStyle; }
      set
      {
        _balloonStyle = value;
        // The notification name is the XML element constant, so renaming that constant also
        // changes what property-changed listeners receive.
        RaisePropertyChanged(_xml_element_BalloonStyle);
      }
    }

    public CIMPolygonSymbol BackgroundSymbol
    {
      get { return _backgroundSymbol; }
      set
      {
        _backgroundSymbol = value;
        RaisePropertyChanged(_xml_element_BackgroundSymbol);
      }
    }

    public CIMTextMargin Margin
    {
      get { return _margin; }
      set
      {
        _margin = value;
        RaisePropertyChanged(_xml_element_Margin);
      }
    }

    public bool UseFixedDartWidth
    {
      get { return _useFixedDartWidth; }
      set
      {
        _useFixedDartWidth = value;
        RaisePropertyChanged(_xml_element_UseFixedDartWidth);
      }
    }

    public double FixedDartWidth
    {
      get { return _fixedDartWidth; }
      set
      {
        _fixedDartWidth = value;
        RaisePropertyChanged(_xml_element_FixedDartWidth);
      }
    }

    public bool UseDartSymbol
    {
      get { return _useDartSymbol; }
      set
      {
        _useDartSymbol = value;
        RaisePropertyChanged(_xml_element_UseDartSymbol);
      }
    }

    public CIMPolygonSymbol DartSymbol
    {
      get { return _dartSymbol; }
      set
      {
        _dartSymbol = value;
        RaisePropertyChanged(_xml_element_DartSymbol);
      }
    }
    #endregion


    #region XML Overrides
    /// <summary>
    /// Identifies this type in binary streams; Serialize writes it ahead of the field data when
    /// asked to.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("76faf194-a403-400e-831d-8b0595923e3c");
    
    /// <summary>
    /// Returns true when the current element was consumed and false when neither the base class nor
    /// this class knows the element name. The base class gets the first chance at each element, so
    /// a base element with a clashing name would never reach these checks.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_BalloonStyle)
      {
        // Writes the backing field rather than the property, so no change notification fires
        // during load.
        _balloonStyle = reader.ReadBasicElement<BalloonCalloutStyle>();
        return true;
      }

      if (reader.Name == _xml_element_BackgroundSymbol)
      {
        _backgroundSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
        return true;
      }

      if (reader.Name == _xml_element_Margin)
      {
        _margin = reader.ReadCIMElement<CIMTextMargin>();
        return true;
      }

      if (reader.Name == _xml_element_UseFixedDartWidth)
      {
        _useFixedDartWidth = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_FixedDartWidth)
      {
        _fixedDartWidth = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_UseDartSymbol)
      {
        _useDartSymbol = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_DartSymbol)
      {
        _dartSymbol = reader.ReadCIMElement<CIMPolygonSymbol>();
        return true;
      }

      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements go first, then the seven balloon elements in a fixed order.
      base.WriteXmlElements(writer);
      // basic props
      writer.WriteElement(_xml_element_BalloonStyle, _balloonStyle);

      writer.WriteElement(_xml_element_BackgroundSymbol, _backgroundSymbol);
      writer.WriteElement(_xml_element_Margin, _margin);
      writer.WriteElement(_xml_element_UseFixedDartWidth, _useFixedDartWidth);
      writer.WriteElement(_xml_element_FixedDartWidth, _fixedDartWidth);
      writer.WriteElement(_xml_element_UseDartSymbol, _useDartSymbol);
      writer.WriteElement(_xml_element_DartSymbol, _dartSymbol);
    }
    #endregion


    #region JSON Overrides
    private const string _json_property_balloonStyle = "balloonStyle";
    private const string _json_property_backgroundSymbol = "backgroundSymbol";
    private const string _json_property_margin = "margin";
    private const string _json_property_useFixedDartWidth = "useFixedDartWidth";
    private const string _json_property_fixedDartWidth = "fixedDartWidth";
    private const string _json_property_useDartSymbol = "useDartSymbol";
    private const string _json_property_dartSymbol = "dartSymbol";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The style is stored as its enum name text and is always written, unlike the value members
      // below, which go through AddValueProperty with an explicit default.
      jObject[_json_property_balloonStyle] = _balloonStyle.ToString();
      jObject.AddCIMObjectProperty(_json_property_backgroundSymbol, _backgroundSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_margin, _margin, settings);
      // The defaults false, 7.0 and false match the initial field values, so a freshly constructed
      // callout and its JSON description agree.
      jObject.AddValueProperty(_json_property_useFixedDartWidth, _useFixedDartWidth, false, settings);
      jObject.AddValueProperty(_json_property_fixedDartWidth, _fixedDartWidth, 7.0, settings);
      jObject.AddValueProperty(_json_property_useDartSymbol, _useDartSymbol, false, settings);
      jObject.AddCIMObjectProperty(_json_property_dartSymbol, _dartSymbol, settings);     
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each TrySet call writes through ref into the field, and the property names mirror those
      // used in Serialize.
      jObject.TrySetEnumMember(_json_property_balloonStyle, ref _balloonStyle);
      jObject.TrySetCIMObjectMember(_json_property_backgroundSymbol, ref _backgroundSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_margin, ref _margin, settings);
      jObject.TrySetSimpleMember(_json_property_useFixedDartWidth, ref _useFixedDartWidth);
      jObject.TrySetSimpleMember(_json_property_fixedDartWidth, ref _fixedDartWidth);
      jObject.TrySetSimpleMember(_json_property_useDartSymbol, ref _useDartSymbol);
      jObject.TrySetCIMObjectMember(_json_property_dartSymbol, ref _dartSymbol, settings);
    }

    /// <summary>
    /// Deserialize a JSON string to a CIM object
    /// If not specified default settings are used which assume the JSON conforms to the ArcGIS spec
    /// </summary>
    public static CIMBalloonCallout FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Parses into a new instance by way of the shared JSON helper, which calls the Deserialize
      // override above.
      return JsonUtils.FromJson<CIMBalloonCallout>(json, settings);
    }

    /// <summary>
    /// Serialize the CIM object to a JSON string
    /// If not specified default settings are used which produce JSON conforming to the ArcGIS spec
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }


    /// <summary>
    /// Create a deep copy of this object through serialization
    /// </summary>
    public CIMBalloonCallout Clone()
    {
      // Because the copy goes through serialization, any field not handled by the JSON members
      // above would not carry over into the clone.
      return ProJsonUtils.Clone<CIMBalloonCallout>(this);
    }

    #endregion JSON Overrides

    #region BINARY Overrides

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Reads must follow exactly the order Serialize writes. The style arrives as a 4-byte
      // integer and is cast back to the enum without a range check, so an unknown number becomes
      // an unnamed enum value.
      _balloonStyle = (BalloonCalloutStyle)reader.ReadInt32();
      // The as cast gives null instead of throwing when the stored object is not a polygon symbol.
      _backgroundSymbol = (BinaryUtil.ReadCIMObject(reader)) as CIMPolygonSymbol;
      _margin = (BinaryUtil.ReadCIMObject(reader)) as CIMTextMargin;
      // Booleans use the variant-bool helpers on both sides, not BinaryWriter's one-byte bool.
      _useFixedDartWidth = BinaryUtil.ReadVariantBool(reader);
      _fixedDartWidth = reader.ReadDouble();
      _useDartSymbol = BinaryUtil.ReadVariantBool(reader);
      _dartSymbol = (BinaryUtil.ReadCIMObject(reader)) as CIMPolygonSymbol;
    }

    /// <summary>
    /// The GUID is written only at the top of this object. The base call passes false so that the
    /// base class does not write a second identifier for the same object. This Deserialize starts
    /// straight at the base data, so the GUID is expected to be consumed before it runs.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      // Convert.ToInt32 turns the enum into the 4-byte integer that Deserialize reads back with
      // ReadInt32.
      writer.Write(Convert.ToInt32(_balloonStyle));
      BinaryUtil.WriteCIMObject(_backgroundSymbol, writer);
      BinaryUtil.WriteCIMObject(_margin, writer);
      BinaryUtil.WriteVariantBool(_useFixedDartWidth, writer);
      // Written as a raw 8-byte double, matching ReadDouble on the read side.
      writer.Write(_fixedDartWidth);
      BinaryUtil.WriteVariantBool(_useDartSymbol, writer);
      BinaryUtil.WriteCIMObject(_dartSymbol, writer);
    }


    #endregion BINARY Overrides
  }
}
