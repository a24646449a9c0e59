/*
 * Holds the settings of a LAS stretch renderer, a terrain attribute renderer, and moves them
 * between the object and three forms: XML elements, JSON properties and a binary stream. Every
 * property setter stores its field and then raises a change notification named after the matching
 * XML element. Each read and write pair handles the base class's data first and then this class's
 * ten fields. The binary pair must also keep the same field order on both sides. Clone, ToJson and
 * FromJson delegate to shared generic helpers.
 */
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMLASStretchRenderer : CIMTerrainAttributeRenderer
  {
    #region Fields
    /// <summary>
    /// The XML element names are also passed to RaisePropertyChanged by the setters. Renaming one
    /// of these constants therefore changes both the XML tag and the name carried by the change
    /// notification.
    /// </summary>
    private const string _xml_element_ModulationInput = "ModulationInput";
    private const string _xml_element_ModulationWeight = "ModulationWeight";
    private const string _xml_element_PointSplatter = "PointSplatter";
    private const string _xml_element_StretchDrawingType = "StretchDrawingType";
    private const string _xml_element_StretchSourceInput = "StretchSourceInput";
    private const string _xml_element_TintSymbol = "TintSymbol";
    private const string _xml_element_UseModulation = "UseModulation";
    private const string _xml_element_UseSplat = "UseSplat";
    private const string _xml_element_ColorModulation = "ColorModulation";
    private const string _xml_element_Heading = "Heading";
    /// <summary>
    /// These camel-case keys are the names Serialize(JObject) writes and Deserialize(JObject) looks
    /// up. A key renamed in one place but not the other stops that field from round-tripping.
    /// </summary>
    private const string _json_property_modulationInput = "modulationInput";
    private const string _json_property_modulationWeight = "modulationWeight";
    private const string _json_property_pointSplatter = "pointSplatter";
    private const string _json_property_stretchDrawingType = "stretchDrawingType";
    private const string _json_property_stretchSourceInput = "stretchSourceInput";
    private const string _json_property_tintSymbol = "tintSymbol";
    private const string _json_property_useModulation = "useModulation";
    private const string _json_property_useSplat = "useSplat";
    private const string _json_property_colorModulation = "colorModulation";
    private const string _json_property_heading = "heading";
    /// <summary>
    /// The readers assign these backing fields directly, so loading from XML, JSON or binary raises
    /// no change notifications. Only the property setters raise them.
    /// </summary>
    private CIMLASStretchInput _modulationInput;
    private double _modulationWeight;
    private CIMLASPointSplatter _pointSplatter;
    private LASStretchDrawingType _stretchDrawingType;
    private CIMLASStretchInput _stretchSourceInput;
    private CIMSymbolReference _tintSymbol;
    private bool _useModulation;
    private bool _useSplat;
    private CIMColorModulationInfo _colorModulation;
    private string _heading;
    #endregion Fields

    #region Properties
    /// <summary>
    /// The setter stores the given reference as is and then notifies. Changing the returned
    /// CIMLASStretchInput's own members alters this renderer without any notification from it.
    /// </summary>
    public CIMLASStretchInput ModulationInput
    {
      get
      {
        return _modulationInput;
      }
      set
      {
        _modulationInput = value;
        RaisePropertyChanged(_xml_element_ModulationInput);
      }
    }
    public double ModulationWeight
    {
      get
      {
        return _modulationWeight;
      }
      set
      {
        _modulationWeight = value;
        RaisePropertyChanged(_xml_element_ModulationWeight);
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
    public LASStretchDrawingType StretchDrawingType
    {
      get
      {
        return _stretchDrawingType;
      }
      set
      {
        _stretchDrawingType = value;
        RaisePropertyChanged(_xml_element_StretchDrawingType);
      }
    }
    public CIMLASStretchInput StretchSourceInput
    {
      get
      {
        return _stretchSourceInput;
      }
      set
      {
        _stretchSourceInput = value;
        RaisePropertyChanged(_xml_element_StretchSourceInput);
      }
    }
    public CIMSymbolReference TintSymbol
    {
      get
      {
        return _tintSymbol;
      }
      set
      {
        _tintSymbol = value;
        RaisePropertyChanged(_xml_element_TintSymbol);
      }
    }
    public bool UseModulation
    {
      get
      {
        return _useModulation;
      }
      set
      {
        _useModulation = value;
        RaisePropertyChanged(_xml_element_UseModulation);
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
    public string Heading
    {
      get
      {
        return _heading;
      }
      set
      {
        _heading = value;
        RaisePropertyChanged(_xml_element_Heading);
      }
    }
    /// <summary>
    /// Type identifier for the binary form. Serialize writes it in front of the payload when
    /// writeCLSID is true; the Deserialize overload here does not read it.
    /// </summary>
    internal static System.Guid CLSID { get; }
      = new System.Guid(987386221U, (ushort) 50103, (ushort) 19163, (byte) 149, (byte) 17, (byte) 87, (byte) 123, (byte) 206, (byte) 104, (byte) 228, (byte) 104);
    #endregion Properties

    #region IO
    /// <summary>
    /// The base class gets the first claim on the current element, and true means the element was
    /// consumed. Names matched neither there nor in this chain fall through to false, telling the
    /// caller this class did not handle the element.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ModulationInput)
      {
        _modulationInput = reader.ReadCIMElement<CIMLASStretchInput>();
        return true;
      }
      else if (reader.Name == _xml_element_ModulationWeight)
      {
        _modulationWeight = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_PointSplatter)
      {
        _pointSplatter = reader.ReadCIMElement<CIMLASPointSplatter>();
        return true;
      }
      else if (reader.Name == _xml_element_StretchDrawingType)
      {
        // The enum is read through the same generic basic-element reader used for the double, bool
        // and string fields.
        _stretchDrawingType = reader.ReadBasicElement<LASStretchDrawingType>();
        return true;
      }
      else if (reader.Name == _xml_element_StretchSourceInput)
      {
        _stretchSourceInput = reader.ReadCIMElement<CIMLASStretchInput>();
        return true;
      }
      else if (reader.Name == _xml_element_TintSymbol)
      {
        _tintSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      else if (reader.Name == _xml_element_UseModulation)
      {
        _useModulation = reader.ReadBasicElement<bool>();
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
      else if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Base elements are written before this class's elements, in a fixed order. ReadXmlElement
    /// matches by element name, so reading does not depend on this order.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<CIMLASStretchInput>(_xml_element_ModulationInput, _modulationInput);
      writer.WriteElement<double>(_xml_element_ModulationWeight, _modulationWeight);
      writer.WriteElement<CIMLASPointSplatter>(_xml_element_PointSplatter, _pointSplatter);
      writer.WriteElement<LASStretchDrawingType>(_xml_element_StretchDrawingType, _stretchDrawingType);
      writer.WriteElement<CIMLASStretchInput>(_xml_element_StretchSourceInput, _stretchSourceInput);
      writer.WriteElement<CIMSymbolReference>(_xml_element_TintSymbol, _tintSymbol);
      writer.WriteElement<bool>(_xml_element_UseModulation, _useModulation);
      writer.WriteElement<bool>(_xml_element_UseSplat, _useSplat);
      writer.WriteElement<CIMColorModulationInfo>(_xml_element_ColorModulation, _colorModulation);
      writer.WriteElement<string>(_xml_element_Heading, _heading);
    }

    /// <summary>
    /// The base properties come first. Default values go to AddValueProperty: 0 for the weight and
    /// false for both flags. CIM object fields go through AddCIMObjectProperty with the same
    /// settings.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_modulationInput, _modulationInput, settings);
      jObject.AddValueProperty(_json_property_modulationWeight, _modulationWeight, 0d, settings);
      jObject.AddCIMObjectProperty(_json_property_pointSplatter, _pointSplatter, settings);
      // This is assigned through the indexer, not a helper, so it is written on every call. It is
      // stored as the enum member's name rather than its number, and Deserialize reads it back
      // through TrySetEnumMember.
      jObject[_json_property_stretchDrawingType] = _stretchDrawingType.ToString();
      jObject.AddCIMObjectProperty(_json_property_stretchSourceInput, _stretchSourceInput, settings);
      jObject.AddCIMObjectProperty(_json_property_tintSymbol, _tintSymbol, settings);
      jObject.AddValueProperty(_json_property_useModulation, _useModulation, false, settings);
      jObject.AddValueProperty(_json_property_useSplat, _useSplat, false, settings);
      jObject.AddCIMObjectProperty(_json_property_colorModulation, _colorModulation, settings);
      // Unlike the other value properties, heading uses an overload that takes true and no
      // settings object.
      jObject.AddValueProperty(_json_property_heading, _heading, true);
    }

    /// <summary>
    /// The base class is read first. Each field is then passed by ref to a TrySet helper with the
    /// same camel-case key used when serializing, so the helper can overwrite it in place.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember<CIMLASStretchInput>(_json_property_modulationInput, ref _modulationInput, settings);
      jObject.TrySetSimpleMember<double>(_json_property_modulationWeight, ref _modulationWeight);
      jObject.TrySetCIMObjectMember<CIMLASPointSplatter>(_json_property_pointSplatter, ref _pointSplatter, settings);
      jObject.TrySetEnumMember<LASStretchDrawingType>(_json_property_stretchDrawingType, ref _stretchDrawingType);
      jObject.TrySetCIMObjectMember<CIMLASStretchInput>(_json_property_stretchSourceInput, ref _stretchSourceInput, settings);
      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_tintSymbol, ref _tintSymbol, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_useModulation, ref _useModulation);
      jObject.TrySetSimpleMember<bool>(_json_property_useSplat, ref _useSplat);
      jObject.TrySetCIMObjectMember<CIMColorModulationInfo>(_json_property_colorModulation, ref _colorModulation, settings);
      jObject.TrySetSimpleMember<string>(_json_property_heading, ref _heading);
    }

    /// <summary>
    /// Parses JSON text into a new renderer through the generic string extension; settings may be
    /// left null.
    /// </summary>
    public static CIMLASStretchRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMLASStretchRenderer>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns a new instance produced by the generic Clone helper rather than this same reference.
    /// </summary>
    public CIMLASStretchRenderer Clone()
    {
      return this.Clone<CIMLASStretchRenderer>();
    }

    /// <summary>
    /// The stream carries no names or tags, so fields must be read in exactly the order
    /// Serialize(BinaryWriter) writes them. A change in order or type on one side must be mirrored
    /// on the other.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The as cast yields null, not an exception, when the decoded object is not a
      // CIMLASStretchInput. The same holds for the other ReadCIMObject calls below.
      _modulationInput = reader.ReadCIMObject() as CIMLASStretchInput;
      _modulationWeight = reader.ReadDouble();
      _pointSplatter = reader.ReadCIMObject() as CIMLASPointSplatter;
      // The enum travels as its underlying Int32: Convert.ToInt32 writes it and a cast reads it
      // back. Renumbering enum members therefore changes what stored data means.
      _stretchDrawingType = (LASStretchDrawingType) reader.ReadInt32();
      _stretchSourceInput = reader.ReadCIMObject() as CIMLASStretchInput;
      _tintSymbol = reader.ReadCIMObject() as CIMSymbolReference;
      _useModulation = reader.ReadVariantBool();
      _useSplat = reader.ReadVariantBool();
      _colorModulation = reader.ReadCIMObject() as CIMColorModulationInfo;
      // The length prefix counts characters, matching StringSizeType.CharacterCount in WriteString
      // below.
      _heading = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Only the outermost call writes a CLSID. The base receives false, so the stream holds one
    /// type identifier, then the base payload, then this class's fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_modulationInput, writer);
      writer.Write(_modulationWeight);
      BinaryUtil.WriteCIMObject(_pointSplatter, writer);
      writer.Write(System.Convert.ToInt32(_stretchDrawingType));
      BinaryUtil.WriteCIMObject(_stretchSourceInput, writer);
      BinaryUtil.WriteCIMObject(_tintSymbol, writer);
      BinaryUtil.WriteVariantBool(_useModulation, writer);
      BinaryUtil.WriteVariantBool(_useSplat, writer);
      BinaryUtil.WriteCIMObject(_colorModulation, writer);
      BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion IO
  }
}
