/*
 * Carries four settings as a CIM object: an int array of band IDs, two doubles and an int, with
 * the same XML, JSON and binary round trips as its sibling chart classes. Each setter stores the
 * value and raises a notification named by the XML element constant. The XML, JSON and binary
 * readers write the fields directly, without notifications. The JSON writer is handed each
 * scalar's field initializer as its default, and the binary writer and reader must keep the same
 * field order.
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
    public class CIMChartDimensionalProfileCCDCArguments : CIMObject
{
    /// <summary>
    /// Element names also serve as the property names in RaisePropertyChanged, so renaming a
    /// constant here changes what listeners receive.
    /// </summary>
    private const string _xml_element_TemporalMaskBandIDs = @"TemporalMaskBandIDs";
    private const string _xml_element_UpdatingFrequency = @"UpdatingFrequency";
    private const string _xml_element_ChiSquaredThreshold = @"ChiSquaredThreshold";
    private const string _xml_element_MinimumAnomaly = @"MinimumAnomaly";
    
    private const string _json_property_temporalMaskBandIDs = @"temporalMaskBandIDs";
    private const string _json_property_updatingFrequency = @"updatingFrequency";
    private const string _json_property_chiSquaredThreshold = @"chiSquaredThreshold";
    private const string _json_property_minimumAnomaly = @"minimumAnomaly";
    
    private int[] _temporalMaskBandIDs;
    /// <summary>
    /// The two doubles start as NaN and MinimumAnomaly starts at 0. Serialize passes these same
    /// values to AddValueProperty, so a change here must be mirrored there.
    /// </summary>
    private double _updatingFrequency = double.NaN;
    private double _chiSquaredThreshold = double.NaN;
    private int _minimumAnomaly = 0;
     /// <summary> 
     /// IDs for bands to be applied for a temporal mask of acceptable observations</summary>

public int[] TemporalMaskBandIDs
   {
get
   {
return _temporalMaskBandIDs;
   }
set
   {
       // The array reference is stored as given, so later edits to the caller's array show through
       // this property without any notification.
       _temporalMaskBandIDs = value;
       RaisePropertyChanged(_xml_element_TemporalMaskBandIDs);
    } 
   }
     /// <summary> 
     /// Updating cycle frequency</summary>

public double UpdatingFrequency
   {
get
   {
return _updatingFrequency;
   }
set
   {
       _updatingFrequency = value;
       RaisePropertyChanged(_xml_element_UpdatingFrequency);
    } 
   }
     /// <summary> 
     /// Change detection thereshold</summary>

public double ChiSquaredThreshold
   {
get
   {
return _chiSquaredThreshold;
   }
set
   {
       _chiSquaredThreshold = value;
       RaisePropertyChanged(_xml_element_ChiSquaredThreshold);
    } 
   }
     /// <summary> 
     /// Minimum anomaly</summary>

public int MinimumAnomaly
   {
get
   {
return _minimumAnomaly;
   }
set
   {
       _minimumAnomaly = value;
       RaisePropertyChanged(_xml_element_MinimumAnomaly);
    } 
   }
    /// <summary>
    /// After the base class declines an element, this method dispatches on the element name. The
    /// band IDs use the simple array reader because they are ints rather than CIM objects. Unknown
    /// names return false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) 
          return true; 
      if (reader.Name == _xml_element_TemporalMaskBandIDs)
      {
         _temporalMaskBandIDs = reader.ReadCIMSimpleArrayElement<int>();
         return true; 
      }
      if (reader.Name == _xml_element_UpdatingFrequency)
      {
         _updatingFrequency = reader.ReadBasicElement<double>();
         return true; 
      }
      if (reader.Name == _xml_element_ChiSquaredThreshold)
      {
         _chiSquaredThreshold = reader.ReadBasicElement<double>();
         return true; 
      }
      if (reader.Name == _xml_element_MinimumAnomaly)
      {
         _minimumAnomaly = reader.ReadBasicElement<int>();
         return true; 
      }
      return false; 
    } 
    protected override void WriteXmlElements(XmlWriter writer)
    {
       base.WriteXmlElements(writer);
       // The write order here does not bind the reader, which matches elements by name. Only the
       // binary order must stay fixed.
       writer.WriteArrayElement<int>(_xml_element_TemporalMaskBandIDs, _temporalMaskBandIDs);
       writer.WriteElement(_xml_element_UpdatingFrequency, _updatingFrequency);
       writer.WriteElement(_xml_element_ChiSquaredThreshold, _chiSquaredThreshold);
       writer.WriteElement(_xml_element_MinimumAnomaly, _minimumAnomaly);
    }
    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);
        jObject.AddSimpleArrayProperty(_json_property_temporalMaskBandIDs, _temporalMaskBandIDs);
        // Each scalar is paired with a default that matches its field initializer: NaN for the
        // doubles and 0 for the int.
        jObject.AddValueProperty(_json_property_updatingFrequency, _updatingFrequency, double.NaN, settings);
        jObject.AddValueProperty(_json_property_chiSquaredThreshold, _chiSquaredThreshold, double.NaN, settings);
        jObject.AddValueProperty(_json_property_minimumAnomaly, _minimumAnomaly, 0, settings);
    }
       
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
       base.Deserialize(jObject, settings);
       // Each call is given one JSON member name and the field by reference, and no change
       // notifications fire.
       JsonUtils.TrySetSimpleArrayMember<int>(jObject, _json_property_temporalMaskBandIDs, ref _temporalMaskBandIDs);
       JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_updatingFrequency, ref _updatingFrequency);
       JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_chiSquaredThreshold, ref _chiSquaredThreshold);
       JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_minimumAnomaly, ref _minimumAnomaly);
    }
    /// <summary>
    /// Deserialize a json string to a <see cref="CIMChartDimensionalProfileCCDCArguments"/> class.
    /// </summary>
    public static CIMChartDimensionalProfileCCDCArguments FromJson(string json, JsonDeserializationSettings settings = null)
    { 
        return JsonUtils.FromJson<CIMChartDimensionalProfileCCDCArguments>(json, settings);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartDimensionalProfileCCDCArguments"/> class to json string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null) 
    {
        return JsonUtils.ToJson(this,settings);
    }
    
    /// <summary>
    /// Clone this object into a independent object graph.
    /// This is implemented by serializing to json and deserializing back into an object.
    /// </summary>
    public CIMChartDimensionalProfileCCDCArguments Clone()
    {
        return ProJsonUtils.Clone(this);
    }

    #region CIM Serialization

    /// <summary>
    /// After the base fields, the binary layout is the int array, then two 8-byte doubles and a
    /// 4-byte int, so 20 bytes follow the array. Serialize writes the same sequence, and reordering
    /// either side misaligns every later read. A truncated stream makes BinaryReader throw
    /// EndOfStreamException.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
        base.Deserialize(reader);
        _temporalMaskBandIDs = BinaryUtil.ReadIntArray(reader);
        _updatingFrequency = reader.ReadDouble();
        _chiSquaredThreshold = reader.ReadDouble();
        _minimumAnomaly = reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }
        // Passing false to the base keeps the identifier written above as the only one emitted
        // here, ahead of the base fields.
        base.Serialize(writer, false);
        BinaryUtil.WriteSimpleArray(_temporalMaskBandIDs, writer);
        writer.Write(_updatingFrequency);
        writer.Write(_chiSquaredThreshold);
        writer.Write(_minimumAnomaly);
    }
    #endregion

    internal static Guid CLSID { get; } = new Guid(743182755, 7130, 19984, 178, 198, 115, 39, 36, 57, 76, 211);
}}
