/*
 * Holds one layer entry of a chart surface profile: a URI, a band id, a symbol reference, a label,
 * a dimension value and a time instant. It moves them to and from XML, JSON and binary. Each
 * format handles the CIMObject base first and then these six fields, and the binary reader depends
 * on them staying in the order the writer uses. Two sentinels mean "not set": -1 for the band id
 * and NaN for the dimension value. Setters raise a change notification keyed by the XML element
 * name.
 */
using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

// WARNING - Generated file.

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM representation of a ArcGIS.ArcGISServer.Internal.GenericClasses::Profile::CIMChartSurface::Layer&gt;
  /// </summary>
  public class CIMChartSurfaceProfileLayer : CIMObject 
  {
     #region Constructor
     /// <summary>
     /// Creates an instance of ArcGIS.ArcGISServer.Internal.GenericClasses::Profile::CIMChartSurface::Layer&gt;
     /// </summary>
     public CIMChartSurfaceProfileLayer() { }
     #endregion


#region Protected method
    /// <summary>
    /// The base class gets the first chance at each element. Each of the six names is tested in
    /// turn, so the elements may arrive in any order, and an unknown name returns false to the
    /// caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_URI)
      {
        _uRI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_BandID)
      {
        _bandID = reader.ReadBasicElement<Int32>();
        return true;
      }
      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DimensionValue)
      {
        _dimensionValue = reader.ReadBasicElement<Double>();
        return true;
      }
      if (reader.Name == _xml_element_Time)
      {
        // Time is read with ReadExternalElement, unlike Symbol, which uses ReadCIMElement.
        _time = reader.ReadExternalElement<TimeInstant>();
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The write order is base, URI, BandID, Symbol, Label, DimensionValue, Time; it matches the
      // binary sequence, although the XML reader does not need it.
      base.WriteXmlElements(writer);

      // write out the members of the class
      writer.WriteElement<string>(_xml_element_URI, _uRI);
      writer.WriteElement<Int32>(_xml_element_BandID, _bandID);
      writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, _symbol);
      writer.WriteElement<string>(_xml_element_Label, _label);
      writer.WriteElement<Double>(_xml_element_DimensionValue, _dimensionValue);
      writer.WriteElement<TimeInstant>(_xml_element_Time, _time);
    }
    #endregion
#region JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The JSON key is "uRI", while the XML element is "URI", so the two formats name this field
      // differently.
      jObject.AddValueProperty(_json_property_uRI, _uRI, true);
      // -1 and NaN are passed as defaults and equal the _bandID and _dimensionValue initializers;
      // a change to either sentinel must be made in both places.
      jObject.AddValueProperty(_json_property_bandID, _bandID, -1, settings);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddValueProperty(_json_property_dimensionValue, _dimensionValue, Double.NaN, settings);
      jObject.AddCIMObjectProperty(_json_property_time, _time, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each member is passed by ref so the helper can assign it directly; any member left
      // untouched keeps the value it already had, such as -1 or NaN.
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_uRI, ref _uRI);
      JsonUtils.TrySetSimpleMember<Int32>(jObject, _json_property_bandID, ref _bandID);
      JsonUtils.TrySetCIMObjectMember<CIMSymbolReference>(jObject, _json_property_symbol, ref _symbol, settings);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_label, ref _label);
      JsonUtils.TrySetSimpleMember<Double>(jObject, _json_property_dimensionValue, ref _dimensionValue);
      JsonUtils.TrySetCIMObjectMember<TimeInstant>(jObject, _json_property_time, ref _time, settings);
    }
    /// <summary>
    /// Creates an object from its JSON string representation
    /// </summary>
    /// <param name="json">The JSON string</param>
    /// <param name="settings">Optional deserialization settings</param>
    /// <returns>The CIM object</returns>
    public static CIMChartSurfaceProfileLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartSurfaceProfileLayer>(json, settings);
    }

    /// <summary>
    /// Returns a JSON string representation of the object
    /// </summary>
    /// <param name="settings">JSON serialization settings</param>
    /// <returns>The JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Clones an instance of a CIMChartSurfaceProfileLayer
    /// </summary>
    public CIMChartSurfaceProfileLayer Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
#region Binary Serialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // The CLSID is already consumed before this call. The reads follow Serialize exactly:
      // string, int, symbol, string, double, time. Swapping any two of them would shift every
      // later field.
      base.Deserialize(reader);

      _uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _bandID = reader.ReadInt32();
      // Through the as cast, an object of a different type is stored as null rather than throwing.
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _dimensionValue = reader.ReadDouble();
      // Likewise, a stored object that is not a TimeInstant becomes null.
      _time = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Only this type's GUID precedes the fields, because the base call is told not to write one.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_bandID);
      BinaryUtil.WriteCIMObject(_symbol, writer);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_dimensionValue);
      BinaryUtil.WriteCIMObject(_time, writer);
    }
    #endregion
    #region Private members
    /// <summary>
    /// This type tag is written ahead of the fields when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0xE9FEE170, 0xF9F7, 0x4E4F, 0xA9, 0xA5, 0xC6, 0xD2, 0x53, 0xB8, 0x29, 0x35);

    // define the xml field names for this instance
    private const string _xml_element_URI = "URI";
    private const string _xml_element_BandID = "BandID";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_DimensionValue = "DimensionValue";
    private const string _xml_element_Time = "Time";

    // define the json field names for this instance
    private const string _json_property_uRI = "uRI";
    private const string _json_property_bandID = "bandID";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_label = "label";
    private const string _json_property_dimensionValue = "dimensionValue";
    private const string _json_property_time = "time";

    private string _uRI = null;
    /// <summary>
    /// -1 marks an unset band id, the same sentinel given to the JSON writer.
    /// </summary>
    private int _bandID = -1;
    private CIMSymbolReference _symbol = null;
    private string _label = null;
    /// <summary>
    /// NaN marks an unset dimension value; because NaN != NaN, test it with double.IsNaN.
    /// </summary>
    private double _dimensionValue = System.Double.NaN;
    private TimeInstant _time = null;
    #endregion

    #region Public properties
    /// <summary>("string")
    /// <para>Profile:C|C</para>
    /// </summary>
    public string URI
    {
      get { return _uRI; }
      set
      {
        _uRI = value;
        // The notification uses the XML name "URI", not the JSON key "uRI", and it fires even when
        // the new value equals the old one.
        RaisePropertyChanged(_xml_element_URI);
      }
    }

    /// <summary>("int")
    /// <para>Profile:C|O</para>
    /// </summary>
    public int BandID
    {
      get { return _bandID; }
      set
      {
        _bandID = value;
        RaisePropertyChanged(_xml_element_BandID);
      }
    }

    /// <summary>("CIMSymbolReference")
    /// <para>Profile:O|O</para>
    /// </summary>
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>("string")
    /// <para>Profile:O|C</para>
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

    /// <summary>("double")
    /// <para>Profile:O|C</para>
    /// </summary>
    public double DimensionValue
    {
      get { return _dimensionValue; }
      set
      {
        _dimensionValue = value;
        RaisePropertyChanged(_xml_element_DimensionValue);
      }
    }

    /// <summary>("TimeInstant")
    /// <para>Profile:O|O</para>
    /// </summary>
    public TimeInstant Time
    {
      get { return _time; }
      set
      {
        _time = value;
        RaisePropertyChanged(_xml_element_Time);
      }
    }

    #endregion

  }

}
