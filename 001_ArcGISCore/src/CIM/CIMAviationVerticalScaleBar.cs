/*
 * Stores settings for a vertical scale bar frame element and converts them to and from XML, JSON
 * and a binary stream. The settings are a line symbol reference, separate scale property objects
 * for feet and meters, a division mark height and two flags. Each setter updates its field and
 * raises a change notification named by its XML element. Each serializer runs the base
 * CIMFrameElement logic first and then handles these six fields. The binary Serialize and
 * Deserialize must visit the fields in the same order with the same encodings.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProtoBuf;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Extends CIMFrameElement, so the frame's own XML, JSON and binary data always come before the
  /// fields declared here.
  /// </summary>
  public class CIMAviationVerticalScaleBar : CIMFrameElement
  {
    /// <summary>
    /// The empty constructor leaves the defaults in place: a height of 5, FeetOnRight true, the
    /// other flag false, and the references null.
    /// </summary>
    public CIMAviationVerticalScaleBar() { }
    /// <summary>
    /// The type GUID that Serialize writes before the payload when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0xB0BD8325, 0xF710, 0x425D, 0xBB, 0xBF, 0x9D, 0xE1, 0x8E, 0x38, 0x6B, 0x26);
    private const string _xml_element_VerticalLineSymbol = "VerticalLineSymbol";
    private const string _xml_element_FeetScale = "FeetScale";
    private const string _xml_element_MeterScale = "MeterScale";
    private const string _xml_element_DivisionMarkHeight = "DivisionMarkHeight";
    private const string _xml_element_DivisionsBeforeZero = "DivisionsBeforeZero";
    private const string _xml_element_FeetOnRight = "FeetOnRight";
    private const string _json_property_verticalLineSymbol = "verticalLineSymbol";
    private const string _json_property_feetScale = "feetScale";
    private const string _json_property_meterScale = "meterScale";
    private const string _json_property_divisionMarkHeight = "divisionMarkHeight";
    private const string _json_property_divisionsBeforeZero = "divisionsBeforeZero";
    private const string _json_property_feetOnRight = "feetOnRight";
    private CIMSymbolReference _verticalLineSymbol;
    /// <summary>
    /// The feet and meter scales are two independent objects of the same type, and both start null;
    /// nothing in this class creates or links them.
    /// </summary>
    private CIMAviationVerticalScaleProperties _feetScale;
    private CIMAviationVerticalScaleProperties _meterScale;
    /// <summary>
    /// Starts at 5, matching the default passed for it in JSON Serialize; this class attaches no
    /// unit to it.
    /// </summary>
    private double _divisionMarkHeight = 5;
    private bool _divisionsBeforeZero;
    /// <summary>
    /// FeetOnRight starts true and DivisionsBeforeZero starts false, the same defaults passed to
    /// the JSON writer.
    /// </summary>
    private bool _feetOnRight = true;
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
    public CIMAviationVerticalScaleProperties FeetScale
    {
      get
      {
        return _feetScale;
      }
      set
      {
        _feetScale = value;
        RaisePropertyChanged(_xml_element_FeetScale);
      }
    }
    public CIMAviationVerticalScaleProperties MeterScale
    {
      get
      {
        return _meterScale;
      }
      set
      {
        _meterScale = value;
        RaisePropertyChanged(_xml_element_MeterScale);
      }
    }
    public double DivisionMarkHeight
    {
      get
      {
        return _divisionMarkHeight;
      }
      set
      {
        _divisionMarkHeight = value;
        RaisePropertyChanged(_xml_element_DivisionMarkHeight);
      }
    }
    public bool DivisionsBeforeZero
    {
      get
      {
        return _divisionsBeforeZero;
      }
      set
      {
        _divisionsBeforeZero = value;
        RaisePropertyChanged(_xml_element_DivisionsBeforeZero);
      }
    }
    public bool FeetOnRight
    {
      get
      {
        return _feetOnRight;
      }
      set
      {
        _feetOnRight = value;
        RaisePropertyChanged(_xml_element_FeetOnRight);
      }
    }
    /// <summary>
    /// Gives the base class the first chance, then matches one element name per field. It returns
    /// false for anything it does not recognize so the caller can deal with it. Absent elements
    /// leave their fields at the initializer values; for example, DivisionMarkHeight stays 5.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_VerticalLineSymbol)
      {
        _verticalLineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_FeetScale)
      {
        // Both scale elements are read as the same type, so only the element name decides whether
        // the result lands in the feet field or the meter field.
        _feetScale = reader.ReadCIMElement<CIMAviationVerticalScaleProperties>();
        return true;
      }
      if (reader.Name == _xml_element_MeterScale)
      {
        _meterScale = reader.ReadCIMElement<CIMAviationVerticalScaleProperties>();
        return true;
      }
      if (reader.Name == _xml_element_DivisionMarkHeight)
      {
        _divisionMarkHeight = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_DivisionsBeforeZero)
      {
        _divisionsBeforeZero = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_FeetOnRight)
      {
        _feetOnRight = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Writes every field, including null scale references, and leaves the handling of nulls to
    /// WriteElement.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_VerticalLineSymbol, _verticalLineSymbol);
      writer.WriteElement(_xml_element_FeetScale, _feetScale);
      writer.WriteElement(_xml_element_MeterScale, _meterScale);
      writer.WriteElement(_xml_element_DivisionMarkHeight, _divisionMarkHeight);
      writer.WriteElement(_xml_element_DivisionsBeforeZero, _divisionsBeforeZero);
      writer.WriteElement(_xml_element_FeetOnRight, _feetOnRight);
    }
    /// <summary>
    /// The symbol and the two scales are added with the settings object. The height and the flags
    /// are added with the defaults 5, false and true, which match their initializers.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_verticalLineSymbol, _verticalLineSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_feetScale, _feetScale, settings);
      jObject.AddCIMObjectProperty(_json_property_meterScale, _meterScale, settings);
      jObject.AddValueProperty(_json_property_divisionMarkHeight, _divisionMarkHeight, 5d, settings);
      jObject.AddValueProperty(_json_property_divisionsBeforeZero, _divisionsBeforeZero, false, settings);
      jObject.AddValueProperty(_json_property_feetOnRight, _feetOnRight, true, settings);
    }
    /// <summary>
    /// Fields are filled directly by reference, so no property change notifications fire while
    /// deserializing.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_verticalLineSymbol, ref _verticalLineSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_feetScale, ref _feetScale, settings);
      jObject.TrySetCIMObjectMember(_json_property_meterScale, ref _meterScale, settings);
      jObject.TrySetSimpleMember(_json_property_divisionMarkHeight, ref _divisionMarkHeight);
      jObject.TrySetSimpleMember(_json_property_divisionsBeforeZero, ref _divisionsBeforeZero);
      jObject.TrySetSimpleMember(_json_property_feetOnRight, ref _feetOnRight);
    }
    public static CIMAviationVerticalScaleBar FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMAviationVerticalScaleBar>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMAviationVerticalScaleBar Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    /// <summary>
    /// Reads base data, three CIM objects, a double and two variant bools, matching Serialize item
    /// for item. A mismatch in count or type shifts every later read.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _verticalLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _feetScale = BinaryUtil.ReadCIMObject(reader) as CIMAviationVerticalScaleProperties;
      _meterScale = BinaryUtil.ReadCIMObject(reader) as CIMAviationVerticalScaleProperties;
      // BinaryReader.ReadDouble consumes 8 bytes, which matches BinaryWriter.Write(double) in
      // Serialize.
      _divisionMarkHeight = reader.ReadDouble();
      _divisionsBeforeZero = BinaryUtil.ReadVariantBool(reader, true);
      _feetOnRight = BinaryUtil.ReadVariantBool(reader, true);
    }
    /// <summary>
    /// Writes the GUID only when writeCLSID is true. It then calls the base with false, so the base
    /// does not write a second GUID, and writes the fields in the order Deserialize reads them.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CIMAviationVerticalScaleBar.CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_verticalLineSymbol, writer);
      BinaryUtil.WriteCIMObject(_feetScale, writer);
      BinaryUtil.WriteCIMObject(_meterScale, writer);
      writer.Write(_divisionMarkHeight);
      BinaryUtil.WriteVariantBool(_divisionsBeforeZero, writer);
      BinaryUtil.WriteVariantBool(_feetOnRight, writer);
    }
  }
}
