/*
 * Stores two limits on consecutive events, a maximum overlap and a maximum gap, and serializes
 * them to XML, JSON and binary. Each limit is an on/off flag, a numeric amount and a time unit.
 * Every reader and writer handles the base CIMObject state first, then the six values in this
 * order: overlap flag, overlap amount, overlap unit, gap flag, gap amount, gap unit. Nothing here
 * links an amount to its flag: the amount keeps its value whether the flag is set or not. The
 * setters raise change notifications; the readers write fields directly and raise none.
 */
using System;
using System.Xml;
using System.Linq.Expressions;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMKGConsecutiveEventsRestrictions : CIMObject
  {	
		private const string _xml_element_RestrictMaxOverlap = "RestrictMaxOverlap";
		private const string _xml_element_MaxOverlap = "MaxOverlap";
		private const string _xml_element_MaxOverlapUnit = "MaxOverlapUnit";
		private const string _xml_element_RestrictMaxGap = "RestrictMaxGap";
		private const string _xml_element_MaxGap = "MaxGap";
		private const string _xml_element_MaxGapUnit = "MaxGapUnit";
		private const string _json_property_restrictMaxOverlap = "restrictMaxOverlap";
		private const string _json_property_maxOverlap = "maxOverlap";
		private const string _json_property_maxOverlapUnit = "maxOverlapUnit";
		private const string _json_property_restrictMaxGap = "restrictMaxGap";
		private const string _json_property_maxGap = "maxGap";
		private const string _json_property_maxGapUnit = "maxGapUnit";

    /// <summary>
    /// Flags start false and amounts start at 0 until set or read.
    /// </summary>
    private bool _restrictMaxOverlap;
		private double _maxOverlap;
		/// <summary>
		/// Both unit fields start at esriTimeUnitsSeconds. That is the value left in place after
		/// JSON reading if the helper does not write the field.
		/// </summary>
		private esriTimeUnits _maxOverlapUnit = esriTimeUnits.esriTimeUnitsSeconds;
		private bool _restrictMaxGap;
		private double _maxGap;
		private esriTimeUnits _maxGapUnit = esriTimeUnits.esriTimeUnitsSeconds;

    public bool RestrictMaxOverlap 
    {
      get 
      {
        return _restrictMaxOverlap;
      }
      set 
      {
        _restrictMaxOverlap = value;
        RaisePropertyChanged(_xml_element_RestrictMaxOverlap);
      }
    }


    /// <summary>
    /// The setter does no range check, so negative or NaN amounts are stored as given.
    /// </summary>
    public double MaxOverlap 
    {
      get 
      {
        return _maxOverlap;
      }
      set 
      {
        _maxOverlap = value;
        RaisePropertyChanged(_xml_element_MaxOverlap);
      }
    }


    public esriTimeUnits MaxOverlapUnit 
    {
      get 
      {
        return _maxOverlapUnit;
      }
      set 
      {
        _maxOverlapUnit = value;
        RaisePropertyChanged(_xml_element_MaxOverlapUnit);
      }
    }


    public bool RestrictMaxGap 
    {
      get 
      {
        return _restrictMaxGap;
      }
      set 
      {
        _restrictMaxGap = value;
        RaisePropertyChanged(_xml_element_RestrictMaxGap);
      }
    }


    public double MaxGap 
    {
      get 
      {
        return _maxGap;
      }
      set 
      {
        _maxGap = value;
        RaisePropertyChanged(_xml_element_MaxGap);
      }
    }


    public esriTimeUnits MaxGapUnit 
    {
      get 
      {
        return _maxGapUnit;
      }
      set 
      {
        _maxGapUnit = value;
        RaisePropertyChanged(_xml_element_MaxGapUnit);
      }
    }

    /// <summary>
    /// Base elements are matched first. A false return means the element name belongs to neither
    /// this class nor its base.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_RestrictMaxOverlap)
      {
        _restrictMaxOverlap = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_MaxOverlap)
      {
        _maxOverlap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_MaxOverlapUnit)
      {
        // The unit element is parsed as the enum type rather than as a plain number, while the
        // binary form stores the unit as an integer.
        _maxOverlapUnit = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      if (reader.Name == _xml_element_RestrictMaxGap)
      {
        _restrictMaxGap = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_MaxGap)
      {
        _maxGap = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_MaxGapUnit)
      {
        _maxGapUnit = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Elements are written in the same field order as the binary form, though XML reading
      // matches by name and does not need it.
      writer.WriteElement(_xml_element_RestrictMaxOverlap, _restrictMaxOverlap, false); //propertyType='VariantBool'
      writer.WriteElement(_xml_element_MaxOverlap, _maxOverlap, false); //propertyType='Double'
      writer.WriteElement(_xml_element_MaxOverlapUnit, _maxOverlapUnit, false); //propertyType='esriTimeUnits'
      writer.WriteElement(_xml_element_RestrictMaxGap, _restrictMaxGap, false); //propertyType='VariantBool'
      writer.WriteElement(_xml_element_MaxGap, _maxGap, false); //propertyType='Double'
      writer.WriteElement(_xml_element_MaxGapUnit, _maxGapUnit, false); //propertyType='esriTimeUnits'
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_restrictMaxOverlap, _restrictMaxOverlap, false, settings);
      jObject.AddValueProperty(_json_property_maxOverlap, _maxOverlap, 0, settings);
      // Each unit is written as the enum member name, so esriTimeUnitsSeconds becomes the string
      // "esriTimeUnitsSeconds". It is always written, not passed through AddValueProperty like its
      // neighbors. An integer that matches no member would be written as that number in string
      // form.
      jObject[_json_property_maxOverlapUnit] = _maxOverlapUnit.ToString();
      jObject.AddValueProperty(_json_property_restrictMaxGap, _restrictMaxGap, false, settings);
      jObject.AddValueProperty(_json_property_maxGap, _maxGap, 0, settings);
      jObject[_json_property_maxGapUnit] = _maxGapUnit.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_restrictMaxOverlap, ref _restrictMaxOverlap);
      jObject.TrySetSimpleMember(_json_property_maxOverlap, ref _maxOverlap);
      // Passed by ref, so if the helper does not assign the field it keeps its earlier value,
      // esriTimeUnitsSeconds for a fresh object.
      jObject.TrySetEnumMember(_json_property_maxOverlapUnit, ref _maxOverlapUnit);
      jObject.TrySetSimpleMember(_json_property_restrictMaxGap, ref _restrictMaxGap);
      jObject.TrySetSimpleMember(_json_property_maxGap, ref _maxGap);
      jObject.TrySetEnumMember(_json_property_maxGapUnit, ref _maxGapUnit);
    }


    /// <summary>
    /// Deserialize an CIM object from a JSON string using the provided deserialization settings
    /// </summary>
    /// <param name="json"> The CIM object as a JSON string </param>
    /// <param name="settings"> JSON deserialization settings </param>
    public static CIMKGConsecutiveEventsRestrictions FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKGConsecutiveEventsRestrictions>(json, settings);
    }

    /// <summary>
    /// Serialize this CIM object as a JSON string using the provided serialization settings.
    /// </summary>
    /// <param name="settings"> JSON serialization settings </param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMKGConsecutiveEventsRestrictions Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Fixed type identifier, written before the payload by the binary Serialize when writeCLSID is
    /// true.
    /// </summary>
    internal static Guid CLSID { get; } = new System.Guid("d535d726-5d73-4a1e-9b16-1142ee71ab5a");
    /// <summary>
    /// Reads no GUID, so the stream must already be past it. It reads flag, 8-byte double and
    /// 32-bit integer for overlap, then the same for gap, matching Serialize field for field.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _restrictMaxOverlap = reader.ReadVariantBool(true);
      _maxOverlap = reader.ReadDouble();
      // The integer is cast without validation, so a value that matches no member still becomes an
      // esriTimeUnits value.
      _maxOverlapUnit = (esriTimeUnits)reader.ReadInt32();
      _restrictMaxGap = reader.ReadVariantBool(true);
      _maxGap = reader.ReadDouble();
      _maxGapUnit = (esriTimeUnits)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      // The base call gets false, so only this type's GUID, if any, precedes the inherited fields.
      base.Serialize(writer, false);
      writer.WriteVariantBool(_restrictMaxOverlap);
      writer.Write(_maxOverlap);
      // Convert.ToInt32 yields the enum's underlying integer, which is the value the cast in
      // Deserialize turns back into the enum.
      writer.Write(Convert.ToInt32(_maxOverlapUnit));
      writer.WriteVariantBool(_restrictMaxGap);
      writer.Write(_maxGap);
      writer.Write(Convert.ToInt32(_maxGapUnit));
    }
  }
}
