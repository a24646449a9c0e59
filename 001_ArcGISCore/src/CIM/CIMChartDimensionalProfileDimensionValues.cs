/*
 * Groups CIMChartDimensionalProfileDimensionValue markers under a variable name and a dimension
 * name, and serializes the group to XML, JSON and binary. Each format nests the array by handing
 * every element to its own CIM object reader or writer, so the element class controls how a single
 * marker is stored. The setters raise notifications under the XML element names, while the readers
 * set fields directly. In the binary form the two strings come first and the array last, in the
 * same order on both sides.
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
    /// <summary>
    /// CIM dimension column ponts for dimensional charts.
    /// </summary>
    public class CIMChartDimensionalProfileDimensionValues : CIMObject
{
    /// <summary>
    /// These names are used both as XML tags and as the property names raised in change
    /// notifications.
    /// </summary>
    private const string _xml_element_Variable = @"Variable";
    private const string _xml_element_Dimension = @"Dimension";
    private const string _xml_element_Values = @"Values";
    
    private const string _json_property_variable = @"variable";
    private const string _json_property_dimension = @"dimension";
    private const string _json_property_values = @"values";
    
    /// <summary>
    /// All three fields start as null, and the array property returns and stores the array
    /// reference itself.
    /// </summary>
    private string _variable;
    private string _dimension;
    private CIMChartDimensionalProfileDimensionValue[] _values;
     /// <summary> 
     /// Variable name over which the values are computed</summary>

public string Variable
   {
get
   {
return _variable;
   }
set
   {
       _variable = value;
       RaisePropertyChanged(_xml_element_Variable);
    } 
   }
     /// <summary> 
     /// Name of the dimension to which the values have been aggregated</summary>

public string Dimension
   {
get
   {
return _dimension;
   }
set
   {
       _dimension = value;
       RaisePropertyChanged(_xml_element_Dimension);
    } 
   }
     /// <summary> 
     /// Marker values at each location</summary>

public CIMChartDimensionalProfileDimensionValue[] Values
   {
get
   {
return _values;
   }
set
   {
       _values = value;
       RaisePropertyChanged(_xml_element_Values);
    } 
   }
    /// <summary>
    /// The base class handles its own elements first. Variable and Dimension are plain strings,
    /// while Values is an array of CIM objects read by ReadCIMArrayElement. Returning false leaves
    /// the element to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) 
          return true; 
      if (reader.Name == _xml_element_Variable)
      {
         _variable = reader.ReadBasicElement<string>();
         return true; 
      }
      if (reader.Name == _xml_element_Dimension)
      {
         _dimension = reader.ReadBasicElement<string>();
         return true; 
      }
      if (reader.Name == _xml_element_Values)
      {
         _values = reader.ReadCIMArrayElement<CIMChartDimensionalProfileDimensionValue>();
         return true; 
      }
      return false; 
    } 
    protected override void WriteXmlElements(XmlWriter writer)
    {
       base.WriteXmlElements(writer);
       // Because the XML reader matches by name, this write order is free to change, but the
       // binary order is not.
       writer.WriteElement(_xml_element_Variable, _variable);
       writer.WriteElement(_xml_element_Dimension, _dimension);
       writer.WriteArrayElement<CIMChartDimensionalProfileDimensionValue>(_xml_element_Values, _values);
    }
    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);
        // The two strings go in as plain values, and the marker array goes in as CIM objects, with
        // the settings given to the array call.
        jObject.AddValueProperty(_json_property_variable, _variable, true);
        jObject.AddValueProperty(_json_property_dimension, _dimension, true);
        jObject.AddCIMObjectArrayProperty(_json_property_values, _values, settings);
    }
       
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
       base.Deserialize(jObject, settings);
       JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_variable, ref _variable);
       JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_dimension, ref _dimension);
       JsonUtils.TrySetCIMObjectArrayMember<CIMChartDimensionalProfileDimensionValue>(jObject, _json_property_values, ref _values, settings);
    }
    /// <summary>
    /// Deserialize a json string to a <see cref="CIMChartDimensionalProfileDimensionValues"/> class.
    /// </summary>
    public static CIMChartDimensionalProfileDimensionValues FromJson(string json, JsonDeserializationSettings settings = null)
    { 
        return JsonUtils.FromJson<CIMChartDimensionalProfileDimensionValues>(json, settings);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartDimensionalProfileDimensionValues"/> class to json string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null) 
    {
        return JsonUtils.ToJson(this,settings);
    }
    
    /// <summary>
    /// Clone this object into a independent object graph.
    /// This is implemented by serializing to json and deserializing back into an object.
    /// </summary>
    public CIMChartDimensionalProfileDimensionValues Clone()
    {
        return ProJsonUtils.Clone(this);
    }

    #region CIM Serialization

    /// <summary>
    /// For example, with Variable "a", Dimension "b" and two markers, the stream holds the base
    /// fields, then "a" and "b" each with a character-count prefix, then the array of two markers.
    /// Reading must follow exactly that sequence, or the array read starts at the wrong byte.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
        base.Deserialize(reader);
        _variable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        _dimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.ReadCIMObjectArray(ref _values, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }
        // Only the identifier written above is emitted before the base fields, since the base call
        // gets false.
        base.Serialize(writer, false);
        BinaryUtil.WriteString(_variable, writer, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.WriteString(_dimension, writer, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.WriteCIMObjectArray(_values, writer);
    }
    #endregion

    internal static Guid CLSID { get; } = new Guid(554037577, 18567, 17538, 190, 38, 60, 183, 186, 139, 62, 214);
}}
