/*
 * Holds the settings of a LAS unique value renderer built on the TIN unique value renderer, and
 * reads and writes them as XML, JSON and binary. It adds an integer attribute, an intensity
 * modulation flag, point splatting settings, a splat flag and color modulation info to the base
 * renderer's data. Every setter stores its field and raises a change notification named after its
 * XML element. Each reader and writer handles the base class first and then these five fields, and
 * the binary pair keeps an identical order.
 */
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMLASUniqueValueRenderer : CIMTinUniqueValueRenderer
  {
    #region Fields
    private const string _xml_element_Attribute = "Attribute";
    private const string _xml_element_ModulateIntensity = "ModulateIntensity";
    private const string _xml_element_PointSplatter = "PointSplatter";
    private const string _xml_element_UseSplat = "UseSplat";
    private const string _xml_element_ColorModulation = "ColorModulation";
    private const string _json_property_attribute = "attribute";
    private const string _json_property_modulateIntensity = "modulateIntensity";
    private const string _json_property_pointSplatter = "pointSplatter";
    private const string _json_property_useSplat = "useSplat";
    private const string _json_property_colorModulation = "colorModulation";
    /// <summary>
    /// Starts at 32 rather than 0. Serialize(JObject) passes the same 32 as the default for this
    /// property, so the initializer and that argument should change together.
    /// </summary>
    private int _attribute = 32;
    private bool _modulateIntensity;
    private CIMLASPointSplatter _pointSplatter;
    private bool _useSplat;
    private CIMColorModulationInfo _colorModulation;
    #endregion Fields

    #region Properties
    /// <summary>
    /// Any int is accepted and stored unchecked, followed by a notification named Attribute.
    /// </summary>
    public int Attribute
    {
      get
      {
        return _attribute;
      }
      set
      {
        _attribute = value;
        RaisePropertyChanged(_xml_element_Attribute);
      }
    }
    public bool ModulateIntensity
    {
      get
      {
        return _modulateIntensity;
      }
      set
      {
        _modulateIntensity = value;
        RaisePropertyChanged(_xml_element_ModulateIntensity);
      }
    }
    public CIMLASPointSplatter PointSplatter
    {
      get
      {
        return _pointSplatter;
      }
      set
      {
        _pointSplatter = value;
        RaisePropertyChanged(_xml_element_PointSplatter);
      }
    }
    public bool UseSplat
    {
      get
      {
        return _useSplat;
      }
      set
      {
        _useSplat = value;
        RaisePropertyChanged(_xml_element_UseSplat);
      }
    }
    public CIMColorModulationInfo ColorModulation
    {
      get
      {
        return _colorModulation;
      }
      set
      {
        _colorModulation = value;
        RaisePropertyChanged(_xml_element_ColorModulation);
      }
    }
    internal static System.Guid CLSID { get; }
      = new System.Guid(2434768558U, (ushort) 12387, (ushort) 16507, (byte) 186, (byte) 134, (byte) 82, (byte) 134, (byte) 201, (byte) 215, (byte) 240, (byte) 77);
    #endregion Properties

    #region IO
    /// <summary>
    /// The base renderer gets the first claim on each element. Names not matched by either level
    /// return false.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Attribute)
      {
        _attribute = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_ModulateIntensity)
      {
        _modulateIntensity = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_PointSplatter)
      {
        _pointSplatter = reader.ReadCIMElement<CIMLASPointSplatter>();
        return true;
      }
      else if (reader.Name == _xml_element_UseSplat)
      {
        _useSplat = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_ColorModulation)
      {
        _colorModulation = reader.ReadCIMElement<CIMColorModulationInfo>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Written after all base elements, in the same sequence as the binary form.
      writer.WriteElement<int>(_xml_element_Attribute, _attribute);
      writer.WriteElement<bool>(_xml_element_ModulateIntensity, _modulateIntensity);
      writer.WriteElement<CIMLASPointSplatter>(_xml_element_PointSplatter, _pointSplatter);
      writer.WriteElement<bool>(_xml_element_UseSplat, _useSplat);
      writer.WriteElement<CIMColorModulationInfo>(_xml_element_ColorModulation, _colorModulation);
    }

    /// <summary>
    /// The defaults handed to AddValueProperty match the fields' initial values: 32 for attribute
    /// and false for both flags.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_attribute, _attribute, 32, settings);
      jObject.AddValueProperty(_json_property_modulateIntensity, _modulateIntensity, false, settings);
      jObject.AddCIMObjectProperty(_json_property_pointSplatter, _pointSplatter, settings);
      jObject.AddValueProperty(_json_property_useSplat, _useSplat, false, settings);
      jObject.AddCIMObjectProperty(_json_property_colorModulation, _colorModulation, settings);
    }

    /// <summary>
    /// The base class is read first. Then each field is passed by ref to a TrySet helper keyed by
    /// the same camel-case names written in Serialize.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<int>(_json_property_attribute, ref _attribute);
      jObject.TrySetSimpleMember<bool>(_json_property_modulateIntensity, ref _modulateIntensity);
      jObject.TrySetCIMObjectMember<CIMLASPointSplatter>(_json_property_pointSplatter, ref _pointSplatter, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_useSplat, ref _useSplat);
      jObject.TrySetCIMObjectMember<CIMColorModulationInfo>(_json_property_colorModulation, ref _colorModulation, settings);
    }

    public static CIMLASUniqueValueRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMLASUniqueValueRenderer>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    public CIMLASUniqueValueRenderer Clone()
    {
      return this.Clone<CIMLASUniqueValueRenderer>();
    }

    /// <summary>
    /// Reads in the same order Serialize writes: attribute as a raw Int32, then the intensity flag,
    /// the splatter, the splat flag and the color modulation. The CLSID is not read here.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _attribute = reader.ReadInt32();
      _modulateIntensity = reader.ReadVariantBool();
      _pointSplatter = reader.ReadCIMObject() as CIMLASPointSplatter;
      _useSplat = reader.ReadVariantBool();
      _colorModulation = reader.ReadCIMObject() as CIMColorModulationInfo;
    }

    /// <summary>
    /// The type identifier is written only when requested, and the base is told not to write its
    /// own. A stream therefore starts with this class's CLSID followed by the base payload.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(_attribute);
      BinaryUtil.WriteVariantBool(_modulateIntensity, writer);
      BinaryUtil.WriteCIMObject(_pointSplatter, writer);
      BinaryUtil.WriteVariantBool(_useSplat, writer);
      BinaryUtil.WriteCIMObject(_colorModulation, writer);
    }
    #endregion IO
  }
}
