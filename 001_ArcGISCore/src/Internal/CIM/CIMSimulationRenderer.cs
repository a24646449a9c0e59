/*
 * Holds the settings of a simulation renderer: a color ramp, min and max labels, a data filter
 * range with an on/off flag, a size range with its own flag, a color range and a heading. Each
 * value sits in a private field behind a property whose setter raises a change notification. The
 * same twelve values travel through three formats: XML elements, JSON properties and a binary
 * blob. In each format the CIMObject base handles its inherited state first, and then this class
 * adds its own members. The binary reader and writer have no names to match on, so they must stay
 * in the same field order.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMSimulationRenderer : CIMObject
  {
    #region Constructors
    public CIMSimulationRenderer() : base() { }
    #endregion Constructors

    #region XML properties

    /// <summary>
    /// Each XML element name is also the name passed to RaisePropertyChanged by the matching
    /// setter. Renaming a constant therefore changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_MinLabel = "MinLabel";
    private const string _xml_element_MaxLabel = "MaxLabel";
    private const string _xml_element_IsDataFilterEnabled = "IsDataFilterEnabled";
    private const string _xml_element_DataFilterMin = "DataFilterMin";
    private const string _xml_element_DataFilterMax = "DataFilterMax";
    private const string _xml_element_IsSizeRangeEnabled = "IsSizeRangeEnabled";
    private const string _xml_element_SizeRangeMin = "SizeRangeMin";
    private const string _xml_element_SizeRangeMax = "SizeRangeMax";
    private const string _xml_element_ColorRangeMin = "ColorRangeMin";
    private const string _xml_element_ColorRangeMax = "ColorRangeMax";
    private const string _xml_element_Heading = "Heading";

    /// <summary>
    /// The setters below raise notifications, but every deserializer here assigns these fields
    /// directly, so loading from XML, JSON or binary raises no property-changed events.
    /// </summary>
    private CIMColorRamp _colorRamp;
    private string _minLabel;
    private string _maxLabel;
    /// <summary>
    /// Each enable flag and its Min/Max pair are independent values. No setter compares a Min
    /// against its Max or against the flag, so any combination is stored as given.
    /// </summary>
    private bool _isDataFilterEnabled;
    private double _dataFilterMin;
    private double _dataFilterMax;
    private bool _isSizeRangeEnabled;
    private double _sizeRangeMin;
    private double _sizeRangeMax;
    private double _colorRangeMin;
    private double _colorRangeMax;
    private string _heading;

    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set { _colorRamp = value; RaisePropertyChanged(_xml_element_ColorRamp); }
    }

    public string MinLabel
    {
      get { return _minLabel; }
      set { _minLabel = value; RaisePropertyChanged(_xml_element_MinLabel); }
    }

    public string MaxLabel
    {
      get { return _maxLabel; }
      set { _maxLabel = value; RaisePropertyChanged(_xml_element_MaxLabel); }
    }

    public bool IsDataFilterEnabled
    {
      get { return _isDataFilterEnabled; }
      set { _isDataFilterEnabled = value; RaisePropertyChanged(_xml_element_IsDataFilterEnabled); }
    }

    public double DataFilterMin
    {
      get { return _dataFilterMin; }
      set { _dataFilterMin = value; RaisePropertyChanged(_xml_element_DataFilterMin); }
    }

    public double DataFilterMax
    {
      get { return _dataFilterMax; }
      set { _dataFilterMax = value; RaisePropertyChanged(_xml_element_DataFilterMax); }
    }

    public bool IsSizeRangeEnabled
    {
      get { return _isSizeRangeEnabled; }
      set { _isSizeRangeEnabled = value; RaisePropertyChanged(_xml_element_IsSizeRangeEnabled); }
    }

    public double SizeRangeMin
    {
      get { return _sizeRangeMin; }
      set { _sizeRangeMin = value; RaisePropertyChanged(_xml_element_SizeRangeMin); }
    }

    public double SizeRangeMax
    {
      get { return _sizeRangeMax; }
      set { _sizeRangeMax = value; RaisePropertyChanged(_xml_element_SizeRangeMax); }
    }

    public double ColorRangeMin
    {
      get { return _colorRangeMin; }
      set { _colorRangeMin = value; RaisePropertyChanged(_xml_element_ColorRangeMin); }
    }

    public double ColorRangeMax
    {
      get { return _colorRangeMax; }
      set { _colorRangeMax = value; RaisePropertyChanged(_xml_element_ColorRangeMax); }
    }

    public string Heading
    {
      get { return _heading; }
      set { _heading = value; RaisePropertyChanged(_xml_element_Heading); }
    }

    /// <summary>
    /// Called once per element with the reader on that element. Returns true when the element was
    /// consumed and false when neither the base nor this class knows the name. The base gets the
    /// first try, so an inherited element with a clashing name would never reach the checks below.
    /// Because matching is by name, the order of elements in the input does not matter here.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ColorRamp)
      {
        // The nested color ramp is read as a whole CIM element, unlike the simple values below
        // that use ReadBasicElement.
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }
      if (reader.Name == _xml_element_MinLabel)
      {
        _minLabel = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_MaxLabel)
      {
        _maxLabel = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_IsDataFilterEnabled)
      {
        _isDataFilterEnabled = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DataFilterMin)
      {
        _dataFilterMin = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_DataFilterMax)
      {
        _dataFilterMax = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_IsSizeRangeEnabled)
      {
        _isSizeRangeEnabled = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_SizeRangeMin)
      {
        _sizeRangeMin = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_SizeRangeMax)
      {
        _sizeRangeMax = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRangeMin)
      {
        _colorRangeMin = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRangeMax)
      {
        _colorRangeMax = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements come first, then this class's elements in a fixed order that matches the
      // field declarations.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp, false);
      writer.WriteElement(_xml_element_MinLabel, _minLabel, false);
      writer.WriteElement(_xml_element_MaxLabel, _maxLabel, false);
      writer.WriteElement(_xml_element_IsDataFilterEnabled, _isDataFilterEnabled, false);
      writer.WriteElement(_xml_element_DataFilterMin, _dataFilterMin, false);
      writer.WriteElement(_xml_element_DataFilterMax, _dataFilterMax, false);
      writer.WriteElement(_xml_element_IsSizeRangeEnabled, _isSizeRangeEnabled, false);
      writer.WriteElement(_xml_element_SizeRangeMin, _sizeRangeMin, false);
      writer.WriteElement(_xml_element_SizeRangeMax, _sizeRangeMax, false);
      writer.WriteElement(_xml_element_ColorRangeMin, _colorRangeMin, false);
      writer.WriteElement(_xml_element_ColorRangeMax, _colorRangeMax, false);
      writer.WriteElement(_xml_element_Heading, _heading, false);
    }

    #endregion XML properties

    #region JSON Properties

    /// <summary>
    /// The JSON names are camel-case forms of the XML names. The trailing notes mark every member
    /// as optional and give its type.
    /// </summary>
    private const string _json_property_colorRamp = "colorRamp"; //optional:CIMColorRamp
    private const string _json_property_minLabel = "minLabel"; //optional:string
    private const string _json_property_maxLabel = "maxLabel"; //optional:string
    private const string _json_property_isDataFilterEnabled = "isDataFilterEnabled"; //optional:bool
    private const string _json_property_dataFilterMin = "dataFilterMin"; //optional:double
    private const string _json_property_dataFilterMax = "dataFilterMax"; //optional:double
    private const string _json_property_isSizeRangeEnabled = "isSizeRangeEnabled"; //optional:bool
    private const string _json_property_sizeRangeMin = "sizeRangeMin"; //optional:double
    private const string _json_property_sizeRangeMax = "sizeRangeMax"; //optional:double
    private const string _json_property_colorRangeMin = "colorRangeMin"; //optional:double
    private const string _json_property_colorRangeMax = "colorRangeMax"; //optional:double
    private const string _json_property_heading = "heading"; //optional:string

    /// <summary>
    /// Newtonsoft's JObject keeps properties in insertion order, so the JSON output lists base
    /// properties first, then these in call order.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      // The strings pass a flag, while the bool and double members pass their default value (false
      // or 0.0) together with the settings. The two kinds of member go through different
      // AddValueProperty overloads.
      jObject.AddValueProperty(_json_property_minLabel, _minLabel, true);
      jObject.AddValueProperty(_json_property_maxLabel, _maxLabel, true);
      jObject.AddValueProperty(_json_property_isDataFilterEnabled, _isDataFilterEnabled, false, settings);
      jObject.AddValueProperty(_json_property_dataFilterMin, _dataFilterMin, 0.0, settings);
      jObject.AddValueProperty(_json_property_dataFilterMax, _dataFilterMax, 0.0, settings);
      jObject.AddValueProperty(_json_property_isSizeRangeEnabled, _isSizeRangeEnabled, false, settings);
      jObject.AddValueProperty(_json_property_sizeRangeMin, _sizeRangeMin, 0.0, settings);
      jObject.AddValueProperty(_json_property_sizeRangeMax, _sizeRangeMax, 0.0, settings);
      jObject.AddValueProperty(_json_property_colorRangeMin, _colorRangeMin, 0.0, settings);
      jObject.AddValueProperty(_json_property_colorRangeMax, _colorRangeMax, 0.0, settings);
      jObject.AddValueProperty(_json_property_heading, _heading, true);
    }

    /// <summary>
    /// The ref arguments let each helper write straight into the backing field instead of going
    /// through a property setter. Whatever a helper does when a property is absent decides whether
    /// a field keeps its prior value.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The color ramp goes through the CIM-object helper with settings, because it is a nested
      // object rather than a simple value.
      jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
      jObject.TrySetSimpleMember(_json_property_minLabel, ref _minLabel);
      jObject.TrySetSimpleMember(_json_property_maxLabel, ref _maxLabel);
      jObject.TrySetSimpleMember(_json_property_isDataFilterEnabled, ref _isDataFilterEnabled);
      jObject.TrySetSimpleMember(_json_property_dataFilterMin, ref _dataFilterMin);
      jObject.TrySetSimpleMember(_json_property_dataFilterMax, ref _dataFilterMax);
      jObject.TrySetSimpleMember(_json_property_isSizeRangeEnabled, ref _isSizeRangeEnabled);
      jObject.TrySetSimpleMember(_json_property_sizeRangeMin, ref _sizeRangeMin);
      jObject.TrySetSimpleMember(_json_property_sizeRangeMax, ref _sizeRangeMax);
      jObject.TrySetSimpleMember(_json_property_colorRangeMin, ref _colorRangeMin);
      jObject.TrySetSimpleMember(_json_property_colorRangeMax, ref _colorRangeMax);
      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
    }

    #endregion JSON Properties

    #region CIMObject

    /// <summary>
    /// Settings default to null and are passed unchanged to JsonUtils.FromJson, which builds the
    /// instance typed as this class.
    /// </summary>
    public static CIMSimulationRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSimulationRenderer>(json, settings);
    }

    /// <summary>
    /// Overrides the base ToJson and passes this instance and the settings to JsonUtils.ToJson,
    /// which in turn relies on the Serialize override above.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMSimulationRenderer Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion CIMObject

    #region BLOB Persistence

    /// <summary>
    /// Guid that identifies this type at the head of a binary blob. Serialize writes it only when
    /// writeCLSID is true. Changing it changes the leading bytes of every blob this class writes.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{23b7dc0c-f315-4452-8b22-f9a63d691d9a}");

    /// <summary>
    /// Reads no CLSID, so the stream must already be past any Guid that Serialize wrote. Fields are
    /// read in exactly the order Serialize writes them. One step out of order would shift every
    /// later value, for example reading the first bytes of a double as a bool.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The cast uses as, so an object of another type read here leaves the ramp null instead of
      // throwing.
      _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _minLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _maxLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _isDataFilterEnabled = BinaryUtil.ReadVariantBool(reader, true);
      // BinaryReader.ReadDouble consumes 8 bytes, so the two filter bounds take 16 bytes between
      // the two variant bools.
      _dataFilterMin = reader.ReadDouble();
      _dataFilterMax = reader.ReadDouble();
      _isSizeRangeEnabled = BinaryUtil.ReadVariantBool(reader, true);
      _sizeRangeMin = reader.ReadDouble();
      _sizeRangeMax = reader.ReadDouble();
      _colorRangeMin = reader.ReadDouble();
      _colorRangeMax = reader.ReadDouble();
      _heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// The base is told not to write a CLSID, so exactly one Guid, this class's, leads the blob.
    /// With writeCLSID true the layout is: Guid, base state, color ramp, MinLabel, MaxLabel, filter
    /// flag, two filter doubles, size flag, four doubles (two size, then two color), Heading. The
    /// four doubles take 32 bytes.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_colorRamp, writer);
      // Strings are written with a character-count size type, and the reader uses the same
      // CharacterCount setting. The two sides must agree or the string lengths will be misread.
      BinaryUtil.WriteString(_minLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_maxLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_isDataFilterEnabled, writer);
      writer.Write(_dataFilterMin);
      writer.Write(_dataFilterMax);
      BinaryUtil.WriteVariantBool(_isSizeRangeEnabled, writer);
      writer.Write(_sizeRangeMin);
      writer.Write(_sizeRangeMax);
      writer.Write(_colorRangeMin);
      writer.Write(_colorRangeMax);
      // Heading is the last value in the blob, so any new field appended after it must also be
      // read after Heading in Deserialize.
      BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion BLOB Persistence
  }
}
