/*
 * Holds one dimension value of a chart surface profile (a number, a time instant, a symbol
 * reference and a label) and serializes it to and from XML, JSON and binary. Every format runs the
 * CIMObject base first and then these four fields, and the binary pair depends on the fields
 * staying in a fixed order. Value uses NaN rather than a nullable type to mean "not set". Setters
 * store the value and raise a change notification keyed by the XML element name.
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
  /// CIM representation of a ArcGIS.ArcGISServer.Internal.GenericClasses::Profile::CIMChartSurface::DimensionValue&gt;
  /// </summary>
  public class CIMChartSurfaceProfileDimensionValue : CIMObject 
  {
     #region Constructor
     /// <summary>
     /// Creates an instance of ArcGIS.ArcGISServer.Internal.GenericClasses::Profile::CIMChartSurface::DimensionValue&gt;
     /// </summary>
     public CIMChartSurfaceProfileDimensionValue() { }
     #endregion


#region Protected method
    /// <summary>
    /// The base class is tried first, and false is returned for any element name this class does
    /// not handle; the name tests let the four elements appear in any order.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Value)
      {
        _value = reader.ReadBasicElement<Double>();
        return true;
      }
      if (reader.Name == _xml_element_Time)
      {
        // Time is read with ReadExternalElement, while Symbol uses ReadCIMElement, and JSON and
        // binary handle both through the CIM object helpers, so a change to how TimeInstant is
        // stored touches all three paths.
        _time = reader.ReadExternalElement<TimeInstant>();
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
      return false;
    }
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The written order is base, Value, Time, Symbol, Label; XML reading does not rely on it,
      // but binary reading does, so keep it in step with Serialize below.
      base.WriteXmlElements(writer);

      // write out the members of the class
      writer.WriteElement<Double>(_xml_element_Value, _value);
      writer.WriteElement<TimeInstant>(_xml_element_Time, _time);
      writer.WriteElement<CIMSymbolReference>(_xml_element_Symbol, _symbol);
      writer.WriteElement<string>(_xml_element_Label, _label);
    }
    #endregion
#region JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // NaN is passed as the default and equals the _value initializer, so the two values must
      // change together.
      jObject.AddValueProperty(_json_property_value, _value, Double.NaN, settings);
      jObject.AddCIMObjectProperty(_json_property_time, _time, settings);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddValueProperty(_json_property_label, _label, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The ref arguments let each helper assign the field in place; any member it does not set
      // keeps its prior value, such as NaN for _value.
      JsonUtils.TrySetSimpleMember<Double>(jObject, _json_property_value, ref _value);
      JsonUtils.TrySetCIMObjectMember<TimeInstant>(jObject, _json_property_time, ref _time, settings);
      JsonUtils.TrySetCIMObjectMember<CIMSymbolReference>(jObject, _json_property_symbol, ref _symbol, settings);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_label, ref _label);
    }
    /// <summary>
    /// Creates an object from its JSON string representation
    /// </summary>
    /// <param name="json">The JSON string</param>
    /// <param name="settings">Optional deserialization settings</param>
    /// <returns>The CIM object</returns>
    public static CIMChartSurfaceProfileDimensionValue FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartSurfaceProfileDimensionValue>(json, settings);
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
    /// Clones an instance of a CIMChartSurfaceProfileDimensionValue
    /// </summary>
    public CIMChartSurfaceProfileDimensionValue Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
#region Binary Serialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // The CLSID has already been consumed by this point. The reads mirror Serialize exactly:
      // base, double, time, symbol, then a character-count string.
      base.Deserialize(reader);

      _value = reader.ReadDouble();
      // An object of another type yields null here through the as cast, not an exception.
      _time = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false stops the base from writing a second GUID after this type's GUID.
      base.Serialize(writer, false);

      writer.Write(_value);
      BinaryUtil.WriteCIMObject(_time, writer);
      BinaryUtil.WriteCIMObject(_symbol, writer);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
    #region Private members
    /// <summary>
    /// This type tag is written before the fields when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0x27C4A1A2, 0x15C7, 0x4729, 0xAA, 0x02, 0x4B, 0xA6, 0x56, 0xC7, 0x2E, 0x37);

    // define the xml field names for this instance
    private const string _xml_element_Value = "Value";
    private const string _xml_element_Time = "Time";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Label = "Label";

    // define the json field names for this instance
    private const string _json_property_value = "value";
    private const string _json_property_time = "time";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_label = "label";

    /// <summary>
    /// NaN means unset. Because NaN never equals itself, a test for "no value" has to use
    /// double.IsNaN, not ==.
    /// </summary>
    private double _value = System.Double.NaN;
    private TimeInstant _time = null;
    private CIMSymbolReference _symbol = null;
    private string _label = null;
    #endregion

    #region Public properties
    /// <summary>("double")
    /// <para>Profile:C|C</para>
    /// </summary>
    public double Value
    {
      get { return _value; }
      set
      {
        _value = value;
        // No equality check is made, so setting the same number again still raises the
        // notification.
        RaisePropertyChanged(_xml_element_Value);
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

    #endregion

  }

}
