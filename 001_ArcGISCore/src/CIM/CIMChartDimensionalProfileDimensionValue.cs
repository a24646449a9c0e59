/*
 * Describes one marker in a dimensional profile chart: a numeric value, a symbol reference, a
 * label and an integer location ID. CIMChartDimensionalProfileDimensionValues holds these markers
 * as an array. The marker round-trips through XML, JSON and a binary stream. The setters raise
 * change notifications keyed by the XML element names, while the readers assign fields directly.
 * The symbol is a nested CIM object, so every format hands it to the generic CIM object readers
 * and writers rather than to the scalar helpers.
 */
using System.Runtime.CompilerServices;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System; 
using System.Linq.Expressions; 
using System.Runtime.InteropServices; 
#nullable disable


namespace ArcGIS.Core.CIM
{
    public class CIMChartDimensionalProfileDimensionValue : CIMObject
{
    private const string _xml_element_Value = @"Value";
    private const string _xml_element_Symbol = @"Symbol";
    private const string _xml_element_Label = @"Label";
    private const string _xml_element_LocationID = @"LocationID";
    
    private const string _json_property_value = @"value";
    private const string _json_property_symbol = @"symbol";
    private const string _json_property_label = @"label";
    private const string _json_property_locationID = @"locationID";
    
    /// <summary>
    /// Value starts as NaN and LocationID as -1. Serialize passes the same two values to
    /// AddValueProperty as defaults, so the initializers and those arguments must change together.
    /// </summary>
    private double _value = double.NaN;
    private CIMSymbolReference _symbol;
    private string _label;
    private int _locationID = -1;
     /// <summary> 
     /// Aggregated pixel values</summary>

public double Value
   {
get
   {
return _value;
   }
set
   {
       _value = value;
       RaisePropertyChanged(_xml_element_Value);
    } 
   }
     /// <summary> 
     /// Symbol to visualize the tracker marker for which the values are computed</summary>

public CIMSymbolReference Symbol
   {
get
   {
return _symbol;
   }
set
   {
       _symbol = value;
       RaisePropertyChanged(_xml_element_Symbol);
    } 
   }
     /// <summary> 
     /// Label for the marker</summary>

public string Label
   {
get
   {
return _label;
   }
set
   {
       _label = value;
       RaisePropertyChanged(_xml_element_Label);
    } 
   }
     /// <summary> 
     /// Feature ID of the marker</summary>

public int LocationID
   {
get
   {
return _locationID;
   }
set
   {
       _locationID = value;
       RaisePropertyChanged(_xml_element_LocationID);
    } 
   }
    /// <summary>
    /// After the base declines an element, the four names are tried in turn. Symbol goes through
    /// ReadCIMElement because it is an object, and the rest go through ReadBasicElement. An
    /// unrecognized name returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) 
          return true; 
      if (reader.Name == _xml_element_Value)
      {
         _value = reader.ReadBasicElement<double>();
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
      if (reader.Name == _xml_element_LocationID)
      {
         _locationID = reader.ReadBasicElement<int>();
         return true; 
      }
      return false; 
    } 
    protected override void WriteXmlElements(XmlWriter writer)
    {
       base.WriteXmlElements(writer);
       writer.WriteElement(_xml_element_Value, _value);
       writer.WriteElement(_xml_element_Symbol, _symbol);
       writer.WriteElement(_xml_element_Label, _label);
       writer.WriteElement(_xml_element_LocationID, _locationID);
    }
    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);
        // The defaults here mirror the field initializers: NaN for Value and -1 for LocationID.
        jObject.AddValueProperty(_json_property_value, _value, double.NaN, settings);
        jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
        jObject.AddValueProperty(_json_property_label, _label, true);
        jObject.AddValueProperty(_json_property_locationID, _locationID, -1, settings);
    }
       
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
       base.Deserialize(jObject, settings);
       JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_value, ref _value);
       // The symbol call receives the settings because the symbol is a nested CIM object, while
       // the scalar calls take none.
       JsonUtils.TrySetCIMObjectMember<CIMSymbolReference>(jObject, _json_property_symbol, ref _symbol, settings);
       JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_label, ref _label);
       JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_locationID, ref _locationID);
    }
    /// <summary>
    /// Deserialize a json string to a <see cref="CIMChartDimensionalProfileDimensionValue"/> class.
    /// </summary>
    public static CIMChartDimensionalProfileDimensionValue FromJson(string json, JsonDeserializationSettings settings = null)
    { 
        return JsonUtils.FromJson<CIMChartDimensionalProfileDimensionValue>(json, settings);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartDimensionalProfileDimensionValue"/> class to json string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null) 
    {
        return JsonUtils.ToJson(this,settings);
    }
    
    /// <summary>
    /// Clone this object into a independent object graph.
    /// This is implemented by serializing to json and deserializing back into an object.
    /// </summary>
    public CIMChartDimensionalProfileDimensionValue Clone()
    {
        return ProJsonUtils.Clone(this);
    }

    #region CIM Serialization

    /// <summary>
    /// Reads in the same order Serialize writes: an 8-byte double, the symbol, the label with a
    /// character-count prefix, and a 4-byte int. Any mismatch in order or string size type shifts
    /// every later field.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
        base.Deserialize(reader);
        _value = reader.ReadDouble();
        // The 'as' cast yields null rather than an exception when the stored object is some other
        // CIM type, so Symbol can come back null even when data was present.
        _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
        _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        _locationID = reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }
        // The base gets false, so the identifier above is the only one written here, and the base
        // fields then come before this class's own.
        base.Serialize(writer, false);
        writer.Write(_value);
        BinaryUtil.WriteCIMObject(_symbol, writer);
        BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
        writer.Write(_locationID);
    }
    #endregion

    internal static Guid CLSID { get; } = new Guid(3318675343u, 44096, 17686, 135, 6, 242, 56, 58, 110, 83, 24);
}}
