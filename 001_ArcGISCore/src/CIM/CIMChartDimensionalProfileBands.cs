/*
 * Holds a variable name and an array of CIMChartDimensionalProfileBand objects, and moves them
 * between memory and three formats: XML, JSON and a binary stream. Each property setter stores the
 * value and then raises a change notification named after its XML element. The XML, JSON and
 * binary readers assign the fields directly, so loading raises no notifications. XML reading
 * matches elements by name, so their order does not matter, while the binary reader takes fields
 * back in exactly the order the writer puts them out.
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
    /// CIM spatial bands and temporal profiles for dimensional charts.
    /// </summary>
    public class CIMChartDimensionalProfileBands : CIMObject
{
    /// <summary>
    /// These XML element names are also the property names passed to RaisePropertyChanged, so
    /// renaming one changes both the XML tag and the notification listeners receive.
    /// </summary>
    private const string _xml_element_Variable = @"Variable";
    private const string _xml_element_Bands = @"Bands";
    
    private const string _json_property_variable = @"variable";
    private const string _json_property_bands = @"bands";
    
    /// <summary>
    /// Both fields start as null, and nothing in this class replaces a null array with an empty
    /// one.
    /// </summary>
    private string _variable;
    private CIMChartDimensionalProfileBand[] _bands;
     /// <summary> 
     /// Variable name for the bands</summary>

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
     /// Temporal profiles for the variable</summary>

public CIMChartDimensionalProfileBand[] Bands
   {
get
   {
return _bands;
   }
set
   {
       _bands = value;
       RaisePropertyChanged(_xml_element_Bands);
    } 
   }
    /// <summary>
    /// The base class gets the first chance at each element, and only if it declines is the name
    /// compared with this class's two elements. Returning false tells the caller that the element
    /// was not handled here.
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
      if (reader.Name == _xml_element_Bands)
      {
         _bands = reader.ReadCIMArrayElement<CIMChartDimensionalProfileBand>();
         return true; 
      }
      return false; 
    } 
    protected override void WriteXmlElements(XmlWriter writer)
    {
       base.WriteXmlElements(writer);
       writer.WriteElement(_xml_element_Variable, _variable);
       writer.WriteArrayElement<CIMChartDimensionalProfileBand>(_xml_element_Bands, _bands);
    }
    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);
        jObject.AddValueProperty(_json_property_variable, _variable, true);
        jObject.AddCIMObjectArrayProperty(_json_property_bands, _bands, settings);
    }
       
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
       base.Deserialize(jObject, settings);
       JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_variable, ref _variable);
       JsonUtils.TrySetCIMObjectArrayMember<CIMChartDimensionalProfileBand>(jObject, _json_property_bands, ref _bands, settings);
    }
    /// <summary>
    /// Deserialize a json string to a <see cref="CIMChartDimensionalProfileBands"/> class.
    /// </summary>
    public static CIMChartDimensionalProfileBands FromJson(string json, JsonDeserializationSettings settings = null)
    { 
        return JsonUtils.FromJson<CIMChartDimensionalProfileBands>(json, settings);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartDimensionalProfileBands"/> class to json string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null) 
    {
        return JsonUtils.ToJson(this,settings);
    }
    
    /// <summary>
    /// Clone this object into a independent object graph.
    /// This is implemented by serializing to json and deserializing back into an object.
    /// </summary>
    public CIMChartDimensionalProfileBands Clone()
    {
        return ProJsonUtils.Clone(this);
    }

    #region CIM Serialization

    /// <summary>
    /// Reads the base fields first, then the string and the array, in the same order Serialize
    /// writes them. Reading in a different order, or with a different string size type, would
    /// misread every field that follows.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
        base.Deserialize(reader);
        _variable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.ReadCIMObjectArray(ref _bands, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }
        // The base call gets false, so the class identifier written above is the only one this
        // method emits before the base fields.
        base.Serialize(writer, false);
        BinaryUtil.WriteString(_variable, writer, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.WriteCIMObjectArray(_bands, writer);
    }
    #endregion

    internal static Guid CLSID { get; } = new Guid(2053457532, 21534, 17153, 190, 213, 21, 154, 232, 253, 160, 103);
}}
