/*
 * Holds the settings of a classified raster colorizer: class breaks, the color ramp, excluded
 * values and ranges with their color and label, normalization, and number format and heading for
 * labels. Each setting lives in a private field and can be read and written in XML, JSON and a
 * binary stream. XML and JSON are matched by element or property name, so their order is free.
 * Binary matches by position, so Serialize and Deserialize must handle the fields in exactly the
 * same order. Every routine calls its base version first, so the base colorizer's data always come
 * before this class's data.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Adds classification settings to the base raster colorizer. A new setting needs a field, a
  /// public property, an XML name, a JSON name and a matching step in all six serialization
  /// routines. If the binary reader and writer are not kept in step, every later field is misread.
  /// </summary>
  public class CIMRasterClassifyColorizer : CIMRasterColorizer
  {
    #region Constructors

    /// <summary>
    /// Does nothing itself; a new instance gets its non-null defaults only from the field
    /// initializers below.
    /// </summary>
    public CIMRasterClassifyColorizer()
    {
    }

    #endregion

    #region XML strings

    /// <summary>
    /// These names are used as XML element names and also passed to RaisePropertyChanged by the
    /// setters. Renaming one changes both the stored XML and the name reported for that property.
    /// </summary>
    private const string _xml_element_NormalizationField = "NormalizationField";
    private const string _xml_element_NormalizationTotal = "NormalizationTotal";
    private const string _xml_element_NormalizationType = "NormalizationType";
    private const string _xml_element_ClassBreaks = "ClassBreaks";
    private const string _xml_element_ClassificationMethod = "ClassificationMethod";
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_ExclusionColor = "ExclusionColor";
    private const string _xml_element_ExclusionDescription = "ExclusionDescription";
    private const string _xml_element_ExclusionLabel = "ExclusionLabel";
    private const string _xml_element_ExclusionRanges = "ExclusionRanges";
    private const string _xml_element_ExclusionValues = "ExclusionValues";
    private const string _xml_element_Field = "Field";
    private const string _xml_element_MinimumBreak = "MinimumBreak";
    private const string _xml_element_ShowClassGaps = "ShowClassGaps";
    private const string _xml_element_ShowInAscendingOrder = "ShowInAscendingOrder";
    private const string _xml_element_UseExclusionColor = "UseExclusionColor";
    private const string _xml_element_NumberFormat = "NumberFormat";
    private const string _xml_element_Heading = "Heading";
    private const string _xml_element_AlwaysUpdateClassLabels = "AlwaysUpdateClassLabels";

    #endregion

    #region JSON strings

    /// <summary>
    /// JSON property names are camelCase forms of the XML names. Deserialize looks each one up by
    /// exact name, so a rename would stop existing JSON from loading that value.
    /// </summary>
    private const string _json_property_normalizationField = "normalizationField";
    private const string _json_property_normalizationTotal = "normalizationTotal";
    private const string _json_property_normalizationType = "normalizationType";
    private const string _json_property_classBreaks = "classBreaks";
    private const string _json_property_classificationMethod = "classificationMethod";
    private const string _json_property_colorRamp = "colorRamp";
    private const string _json_property_exclusionColor = "exclusionColor";
    private const string _json_property_exclusionDescription = "exclusionDescription";
    private const string _json_property_exclusionLabel = "exclusionLabel";
    private const string _json_property_exclusionRanges = "exclusionRanges";
    private const string _json_property_exclusionValues = "exclusionValues";
    private const string _json_property_field = "field";
    private const string _json_property_minimumBreak = "minimumBreak";
    private const string _json_property_showClassGaps = "showClassGaps";
    private const string _json_property_showInAscendingOrder = "showInAscendingOrder";
    private const string _json_property_useExclusionColor = "useExclusionColor";
    private const string _json_property_numberFormat = "numberFormat";
    private const string _json_property_heading = "heading";
    private const string _json_property_alwaysUpdateClassLabels = "alwaysUpdateClassLabels";

    #endregion

    #region Fields

    /// <summary>
    /// Fields without an initializer start as null, 0, 0.0 or false. An object read from binary
    /// always gets a value for every field, whatever it was created with.
    /// </summary>
    private string _normalizationField;
    private double _normalizationTotal;
    /// <summary>
    /// Starts as Nothing rather than the enum's zero member. It is only replaced when a stored
    /// value is read.
    /// </summary>
    private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
    private CIMRasterClassBreak[] _classBreaks;
    /// <summary>
    /// Starts as NaturalBreaks, and the JSON writer always emits it, even when unchanged.
    /// </summary>
    private ClassificationMethod _classificationMethod = ArcGIS.Core.CIM.ClassificationMethod.NaturalBreaks;
    private CIMColorRamp _colorRamp;
    private CIMColor _exclusionColor;
    private string _exclusionDescription;
    private string _exclusionLabel;
    private double[] _exclusionRanges;
    private double[] _exclusionValues;
    private string _field;
    private double _minimumBreak;
    private bool _showClassGaps;
    /// <summary>
    /// Defaults to true. The JSON writer passes true as its default for this flag, so the two
    /// defaults must change together.
    /// </summary>
    private bool _showInAscendingOrder = true;
    private bool _useExclusionColor;
    private CIMNumberFormat _numberFormat;
    private string _heading;
    /// <summary>
    /// Defaults to true, matching the defaultValue passed for this flag in the JSON Serialize.
    /// </summary>
    private bool _alwaysUpdateClassLabels = true;

    #endregion

    #region Static CLSID

    /// <summary>
    /// Written at the front of the binary form when Serialize is asked to write a class id. The
    /// reader does not read it back, so whoever reads the stream must consume this GUID before
    /// calling Deserialize.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("955210B4-D133-4DE5-98A9-45271A18EE08");

    #endregion

    #region Public properties

    /// <summary>
    /// Each setter stores the value and then raises the change notification, with no equality
    /// check, so assigning the same value again still raises it. The serialization routines write
    /// the fields directly and raise no notification.
    /// </summary>
    public string NormalizationField
    {
      get { return _normalizationField; }
      set
      {
        _normalizationField = value;
        RaisePropertyChanged(_xml_element_NormalizationField);
      }
    }

    public double NormalizationTotal
    {
      get { return _normalizationTotal; }
      set
      {
        _normalizationTotal = value;
        RaisePropertyChanged(_xml_element_NormalizationTotal);
      }
    }

    public DataNormalizationMethod NormalizationType
    {
      get { return _normalizationType; }
      set
      {
        _normalizationType = value;
        RaisePropertyChanged(_xml_element_NormalizationType);
      }
    }

    /// <summary>
    /// The array reference is stored as given, not copied. Changing its elements afterwards changes
    /// this colorizer without any change notification.
    /// </summary>
    public CIMRasterClassBreak[] ClassBreaks
    {
      get { return _classBreaks; }
      set
      {
        _classBreaks = value;
        RaisePropertyChanged(_xml_element_ClassBreaks);
      }
    }

    public ClassificationMethod ClassificationMethod
    {
      get { return _classificationMethod; }
      set
      {
        _classificationMethod = value;
        RaisePropertyChanged(_xml_element_ClassificationMethod);
      }
    }

    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }

    public CIMColor ExclusionColor
    {
      get { return _exclusionColor; }
      set
      {
        _exclusionColor = value;
        RaisePropertyChanged(_xml_element_ExclusionColor);
      }
    }

    public string ExclusionDescription
    {
      get { return _exclusionDescription; }
      set
      {
        _exclusionDescription = value;
        RaisePropertyChanged(_xml_element_ExclusionDescription);
      }
    }

    public string ExclusionLabel
    {
      get { return _exclusionLabel; }
      set
      {
        _exclusionLabel = value;
        RaisePropertyChanged(_xml_element_ExclusionLabel);
      }
    }

    /// <summary>
    /// Like ClassBreaks, the array is kept by reference, so the caller's array and this field are
    /// the same object.
    /// </summary>
    public double[] ExclusionRanges
    {
      get { return _exclusionRanges; }
      set
      {
        _exclusionRanges = value;
        RaisePropertyChanged(_xml_element_ExclusionRanges);
      }
    }

    public double[] ExclusionValues
    {
      get { return _exclusionValues; }
      set
      {
        _exclusionValues = value;
        RaisePropertyChanged(_xml_element_ExclusionValues);
      }
    }

    public string Field
    {
      get { return _field; }
      set
      {
        _field = value;
        RaisePropertyChanged(_xml_element_Field);
      }
    }

    public double MinimumBreak
    {
      get { return _minimumBreak; }
      set
      {
        _minimumBreak = value;
        RaisePropertyChanged(_xml_element_MinimumBreak);
      }
    }

    public bool ShowClassGaps
    {
      get { return _showClassGaps; }
      set
      {
        _showClassGaps = value;
        RaisePropertyChanged(_xml_element_ShowClassGaps);
      }
    }

    public bool ShowInAscendingOrder
    {
      get { return _showInAscendingOrder; }
      set
      {
        _showInAscendingOrder = value;
        RaisePropertyChanged(_xml_element_ShowInAscendingOrder);
      }
    }

    public bool UseExclusionColor
    {
      get { return _useExclusionColor; }
      set
      {
        _useExclusionColor = value;
        RaisePropertyChanged(_xml_element_UseExclusionColor);
      }
    }

    public CIMNumberFormat NumberFormat
    {
      get { return _numberFormat; }
      set
      {
        _numberFormat = value;
        RaisePropertyChanged(_xml_element_NumberFormat);
      }
    }

    public string Heading
    {
      get { return _heading; }
      set
      {
        _heading = value;
        RaisePropertyChanged(_xml_element_Heading);
      }
    }

    public bool AlwaysUpdateClassLabels
    {
      get { return _alwaysUpdateClassLabels; }
      set
      {
        _alwaysUpdateClassLabels = value;
        RaisePropertyChanged(_xml_element_AlwaysUpdateClassLabels);
      }
    }

    #endregion

    #region XML serialization

    /// <summary>
    /// Called for each XML element. It returns true when the element was consumed and false when
    /// neither this class nor its base knows the name, so the caller can deal with it. Elements are
    /// matched by name, so they may come in any order.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class reads first, so a name it handles never reaches the checks below.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_NormalizationField)
      {
        _normalizationField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_NormalizationTotal)
      {
        _normalizationTotal = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_NormalizationType)
      {
        _normalizationType = reader.ReadBasicElement<DataNormalizationMethod>();
        return true;
      }
      if (reader.Name == _xml_element_ClassBreaks)
      {
        // Class breaks are CIM objects and use the CIM array reader. The exclusion arrays below
        // hold plain doubles and use the simple array reader.
        _classBreaks = reader.ReadCIMArrayElement<CIMRasterClassBreak>();
        return true;
      }
      if (reader.Name == _xml_element_ClassificationMethod)
      {
        _classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionColor)
      {
        _exclusionColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionDescription)
      {
        _exclusionDescription = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionLabel)
      {
        _exclusionLabel = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionRanges)
      {
        _exclusionRanges = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionValues)
      {
        _exclusionValues = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Field)
      {
        _field = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_MinimumBreak)
      {
        _minimumBreak = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_ShowClassGaps)
      {
        _showClassGaps = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowInAscendingOrder)
      {
        _showInAscendingOrder = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_UseExclusionColor)
      {
        _useExclusionColor = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_NumberFormat)
      {
        _numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
        return true;
      }
      if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_AlwaysUpdateClassLabels)
      {
        _alwaysUpdateClassLabels = reader.ReadBasicElement<bool>();
        return true;
      }

      // An unknown element leaves every field unchanged.
      return false;
    }

    /// <summary>
    /// Writes the base elements, then one element per field in a fixed order. The reader matches by
    /// name, so this order only matters for how the XML looks. Every call passes
    /// writeEmptyCollection: false.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<string>(_xml_element_NormalizationField, _normalizationField, writeEmptyCollection: false);
      writer.WriteElement<double>(_xml_element_NormalizationTotal, _normalizationTotal, writeEmptyCollection: false);
      writer.WriteElement<DataNormalizationMethod>(_xml_element_NormalizationType, _normalizationType, writeEmptyCollection: false);
      writer.WriteArrayElement<CIMRasterClassBreak>(_xml_element_ClassBreaks, _classBreaks, writeEmptyCollection: false);
      writer.WriteElement<ClassificationMethod>(_xml_element_ClassificationMethod, _classificationMethod, writeEmptyCollection: false);
      writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, _colorRamp, writeEmptyCollection: false);
      writer.WriteElement<CIMColor>(_xml_element_ExclusionColor, _exclusionColor, writeEmptyCollection: false);
      writer.WriteElement<string>(_xml_element_ExclusionDescription, _exclusionDescription, writeEmptyCollection: false);
      writer.WriteElement<string>(_xml_element_ExclusionLabel, _exclusionLabel, writeEmptyCollection: false);
      writer.WriteArrayElement<double>(_xml_element_ExclusionRanges, _exclusionRanges, writeEmptyCollection: false);
      writer.WriteArrayElement<double>(_xml_element_ExclusionValues, _exclusionValues, writeEmptyCollection: false);
      writer.WriteElement<string>(_xml_element_Field, _field, writeEmptyCollection: false);
      writer.WriteElement<double>(_xml_element_MinimumBreak, _minimumBreak, writeEmptyCollection: false);
      writer.WriteElement<bool>(_xml_element_ShowClassGaps, _showClassGaps, writeEmptyCollection: false);
      writer.WriteElement<bool>(_xml_element_ShowInAscendingOrder, _showInAscendingOrder, writeEmptyCollection: false);
      writer.WriteElement<bool>(_xml_element_UseExclusionColor, _useExclusionColor, writeEmptyCollection: false);
      writer.WriteElement<CIMNumberFormat>(_xml_element_NumberFormat, _numberFormat, writeEmptyCollection: false);
      writer.WriteElement<string>(_xml_element_Heading, _heading, writeEmptyCollection: false);
      writer.WriteElement<bool>(_xml_element_AlwaysUpdateClassLabels, _alwaysUpdateClassLabels, writeEmptyCollection: false);
    }

    #endregion

    #region JSON serialization

    /// <summary>
    /// Adds this class's properties to a JObject the base has already filled. Strings pass
    /// skipNullOrEmptyValue: false. Numbers and flags pass a default value along with the settings.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_normalizationField, _normalizationField, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_normalizationTotal, _normalizationTotal, defaultValue: 0.0, settings);
      // Enums are stored by member name, not number. Renaming a member of DataNormalizationMethod
      // or ClassificationMethod would make older JSON unreadable for this property, though
      // reordering the members would not.
      jObject[_json_property_normalizationType] = _normalizationType.ToString();
      jObject.AddCIMObjectArrayProperty(_json_property_classBreaks, _classBreaks, settings);
      jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      jObject.AddCIMObjectProperty(_json_property_exclusionColor, _exclusionColor, settings);
      jObject.AddValueProperty(_json_property_exclusionDescription, _exclusionDescription, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_exclusionLabel, _exclusionLabel, skipNullOrEmptyValue: false);
      jObject.AddSimpleArrayProperty(_json_property_exclusionRanges, _exclusionRanges);
      jObject.AddSimpleArrayProperty(_json_property_exclusionValues, _exclusionValues);
      jObject.AddValueProperty(_json_property_field, _field, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_minimumBreak, _minimumBreak, defaultValue: 0.0, settings);
      jObject.AddValueProperty(_json_property_showClassGaps, _showClassGaps, defaultValue: false, settings);
      // The true here must match the initializer of _showInAscendingOrder, so a missing property
      // and the default mean the same thing.
      jObject.AddValueProperty(_json_property_showInAscendingOrder, _showInAscendingOrder, defaultValue: true, settings);
      jObject.AddValueProperty(_json_property_useExclusionColor, _useExclusionColor, defaultValue: false, settings);
      jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
      jObject.AddValueProperty(_json_property_heading, _heading, skipNullOrEmptyValue: false);
      // The true here must stay equal to the initializer of _alwaysUpdateClassLabels, for the same
      // reason as above.
      jObject.AddValueProperty(_json_property_alwaysUpdateClassLabels, _alwaysUpdateClassLabels, defaultValue: true, settings);
    }

    /// <summary>
    /// Reads each property by name after the base has read its own. Most members go through TrySet
    /// helpers that take the field by ref.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_normalizationField, ref _normalizationField);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_normalizationTotal, ref _normalizationTotal);
      JsonUtils.TrySetEnumMember(jObject, _json_property_normalizationType, ref _normalizationType);
      JsonUtils.TrySetCIMObjectArrayMember<CIMRasterClassBreak>(jObject, _json_property_classBreaks, ref _classBreaks, settings);
      JsonUtils.TrySetEnumMember(jObject, _json_property_classificationMethod, ref _classificationMethod);
      JsonUtils.TrySetCIMObjectMember<CIMColorRamp>(jObject, _json_property_colorRamp, ref _colorRamp, settings);
      // Unlike the other members, the exclusion color is set from the helper's return value. The
      // field is always overwritten, whatever it held before this call.
      _exclusionColor = jObject.TryGetCIMColorMember(_json_property_exclusionColor, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_exclusionDescription, ref _exclusionDescription);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_exclusionLabel, ref _exclusionLabel);
      JsonUtils.TrySetSimpleArrayMember<double>(jObject, _json_property_exclusionRanges, ref _exclusionRanges);
      JsonUtils.TrySetSimpleArrayMember<double>(jObject, _json_property_exclusionValues, ref _exclusionValues);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_field, ref _field);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_minimumBreak, ref _minimumBreak);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showClassGaps, ref _showClassGaps);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showInAscendingOrder, ref _showInAscendingOrder);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_useExclusionColor, ref _useExclusionColor);
      JsonUtils.TrySetCIMObjectMember<CIMNumberFormat>(jObject, _json_property_numberFormat, ref _numberFormat, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_heading, ref _heading);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_alwaysUpdateClassLabels, ref _alwaysUpdateClassLabels);
    }

    /// <summary>
    /// Typed entry point for building a colorizer from JSON text. A null settings argument is
    /// passed straight on to JsonUtils.
    /// </summary>
    public static CIMRasterClassifyColorizer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRasterClassifyColorizer>(json, settings);
    }

    /// <summary>
    /// Sends this instance to JsonUtils, which produces the text through the Serialize override
    /// above.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// The copy comes from ProJsonUtils, not from copying fields here, so it reflects whatever the
    /// serializers handle. A field left out of them would not reach the clone.
    /// </summary>
    public CIMRasterClassifyColorizer Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary serialization

    /// <summary>
    /// Reads the fields by position, in the exact order Serialize writes them. It does not read the
    /// class GUID, which Serialize may place before the base data.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Strings are read with a character-count size prefix, the same StringSizeType that
      // Serialize writes with.
      _normalizationField = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _normalizationTotal = reader.ReadDouble();
      // Enums are stored as Int32 and cast back. Reordering enum members or changing their numbers
      // would silently change what stored streams mean. An out-of-range number is not rejected by
      // the cast.
      _normalizationType = (DataNormalizationMethod)reader.ReadInt32();
      // The class-break array is filled through a ref argument, while nested single objects are
      // read as generic CIM objects and narrowed with as.
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMRasterClassBreak>(ref _classBreaks, reader);
      _classificationMethod = (ClassificationMethod)reader.ReadInt32();
      // With as, a stored object of another type becomes null here instead of throwing.
      _colorRamp = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _exclusionColor = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _exclusionDescription = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _exclusionLabel = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _exclusionRanges = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadDoubleArray(reader);
      _exclusionValues = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadDoubleArray(reader);
      _field = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _minimumBreak = reader.ReadDouble();
      // Flags use the variant bool encoding, which must match WriteVariantBool in Serialize.
      _showClassGaps = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
      _showInAscendingOrder = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
      _useExclusionColor = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
      _numberFormat = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
      _heading = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _alwaysUpdateClassLabels = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
    }

    /// <summary>
    /// Writes the class GUID only when writeCLSID is true, then the base data and this class's
    /// fields in a fixed order. Deserialize reads the fields back in the same order.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Writing the id first lets a reader tell which CIM type follows before it builds the
      // object. Callers that already know the type can pass false to leave it out.
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      // The base is told not to write its own id, so the stream holds one GUID, this class's, and
      // not one per inheritance level.
      base.Serialize(writer, writeCLSID: false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_normalizationField, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_normalizationTotal);
      // Convert.ToInt32 turns the enum into its underlying number. That number is what Deserialize
      // casts back, so enum numbers are part of the stored format.
      writer.Write(Convert.ToInt32(_normalizationType));
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMRasterClassBreak>(_classBreaks, writer);
      writer.Write(Convert.ToInt32(_classificationMethod));
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_colorRamp, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_exclusionColor, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_exclusionDescription, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_exclusionLabel, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // Both exclusion arrays are written with the same simple-array helper and read back with
      // ReadDoubleArray, in this order: ranges, then values.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_exclusionRanges, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_exclusionValues, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_field, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_minimumBreak);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showClassGaps, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showInAscendingOrder, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useExclusionColor, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_numberFormat, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_heading, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The last field written, matching the last read in Deserialize. A new field must be added
      // at the same position in both methods.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_alwaysUpdateClassLabels, writer);
    }

    #endregion
  }
}
