/*
 * Holds the settings of a proportional-symbol renderer as private fields behind change-notifying
 * properties, and converts them to and from three formats: XML, JSON and a binary stream. Each
 * codec hands off to the CIMRenderer base first, so inherited state is handled before the fields
 * declared here. The XML and JSON paths name each field with a string constant. The binary path
 * relies only on position, so its reader and writer must visit the fields in the same order.
 * FromJson, ToJson and Clone are thin entry points that delegate to shared helpers, with this type
 * as the target.
 */
using System;
using System.Windows;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// this class can be used to access the properties of a proportional symbol size &#47; color renderer.
  /// </summary>
  public class CIMProportionalRenderer : CIMRenderer
  {
    /// <summary>
    /// Fixed identifier that Serialize writes ahead of the binary payload when writeCLSID is true.
    /// The static initializer creates it once for the type, so every instance writes the same
    /// value.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{0B1D13D9-DF44-4E36-8A3D-51F31D5ACF84}");

    /// <summary>
    /// Leaves every field at its initializer or language default. The field declarations below set
    /// the values that differ from the default, such as a sample size of 10000.
    /// </summary>
    public CIMProportionalRenderer() : base() { }

    #region XML codec

    /// <summary>
    /// Element names shared by ReadXmlElement and WriteXmlElements. A name must be identical on
    /// both sides; otherwise a written element finds no branch on read and falls through to the
    /// false return.
    /// </summary>
    private const string _xml_element_SampleSize = "SampleSize";
    private const string _xml_element_VisualVariables = "VisualVariables";
    private const string _xml_element_NormalizationField = "NormalizationField";
    private const string _xml_element_NormalizationTotal = "NormalizationTotal";
    private const string _xml_element_NormalizationType = "NormalizationType";
    private const string _xml_element_ExclusionClause = "ExclusionClause";
    private const string _xml_element_ExclusionDescription = "ExclusionDescription";
    private const string _xml_element_ExclusionLabel = "ExclusionLabel";
    private const string _xml_element_ExclusionSymbol = "ExclusionSymbol";
    private const string _xml_element_UseExclusionSymbol = "UseExclusionSymbol";
    private const string _xml_element_ExclusionSymbolPatch = "ExclusionSymbolPatch";
    private const string _xml_element_ExclusionSymbolCustomPatch = "ExclusionSymbolCustomPatch";
    private const string _xml_element_BackgroundSymbol = "BackgroundSymbol";
    private const string _xml_element_BarrierWeight = "BarrierWeight";
    private const string _xml_element_Field = "Field";
    private const string _xml_element_FlanneryCompensation = "FlanneryCompensation";
    private const string _xml_element_LegendSymbolCount = "LegendSymbolCount";
    private const string _xml_element_MaxDataValue = "MaxDataValue";
    private const string _xml_element_MinDataValue = "MinDataValue";
    private const string _xml_element_MinSymbol = "MinSymbol";
    private const string _xml_element_UnitSymbolization = "UnitSymbolization";
    private const string _xml_element_Heading = "Heading";
    private const string _xml_element_UseDefaultSymbol = "UseDefaultSymbol";
    private const string _xml_element_DefaultSymbol = "DefaultSymbol";
    private const string _xml_element_DefaultSymbolPatch = "DefaultSymbolPatch";
    private const string _xml_element_DefaultLabel = "DefaultLabel";
    private const string _xml_element_DefaultDescription = "DefaultDescription";
    private const string _xml_element_ShowInAscendingOrder = "ShowInAscendingOrder";
    private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";
    private const string _xml_element_DrawProportionalSymbolsAboveAllLayers = "DrawProportionalSymbolsAboveAllLayers";
    private const string _xml_element_DefaultSymbolCustomPatch = "DefaultSymbolCustomPatch";
    private const string _xml_element_AuthoringInfo = "AuthoringInfo";

    /// <summary>
    /// Examines the element the reader is on and returns true when it was consumed. It returns
    /// false so the caller can deal with a name this class does not know.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance, so an element name it recognizes never reaches the
      // checks below. Each name here is distinct, so the order of the remaining checks does not
      // change which branch runs.
      if (base.ReadXmlElement(reader))
        return true;

      // Example: for a SampleSize element, the base returns false and this branch matches. The int
      // read from the element then replaces the 10000 initializer.
      if (reader.Name == _xml_element_SampleSize)
      {
        _sampleSize = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_VisualVariables)
      {
        // The whole array is read at once and assigned, replacing any earlier value rather than
        // appending to it.
        _visualVariables = reader.ReadCIMArrayElement<CIMVisualVariable>();
        return true;
      }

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
        // Enum fields are read through the generic basic reader with the enum as the type
        // argument, as are the PatchShape and BarrierWeight fields further down.
        _normalizationType = reader.ReadBasicElement<DataNormalizationMethod>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionClause)
      {
        _exclusionClause = reader.ReadBasicElement<string>();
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

      if (reader.Name == _xml_element_ExclusionSymbol)
      {
        // Symbol-valued elements use ReadCIMElement with the expected CIM type, while scalar and
        // string fields use ReadBasicElement.
        _exclusionSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_UseExclusionSymbol)
      {
        _useExclusionSymbol = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionSymbolPatch)
      {
        _exclusionSymbolPatch = reader.ReadBasicElement<PatchShape>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionSymbolCustomPatch)
      {
        // The custom legend patch is an object kept alongside the PatchShape enum read just above.
        // Each has its own element, and reading one leaves the other untouched.
        _exclusionSymbolCustomPatch = reader.ReadCIMElement<CIMLegendPatch>();
        return true;
      }

      if (reader.Name == _xml_element_BackgroundSymbol)
      {
        _backgroundSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_BarrierWeight)
      {
        _barrierWeight = reader.ReadBasicElement<BarrierWeight>();
        return true;
      }

      if (reader.Name == _xml_element_Field)
      {
        _field = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_FlanneryCompensation)
      {
        _flanneryCompensation = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_LegendSymbolCount)
      {
        _legendSymbolCount = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_MaxDataValue)
      {
        _maxDataValue = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_MinDataValue)
      {
        _minDataValue = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_MinSymbol)
      {
        _minSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_UnitSymbolization)
      {
        // Unit symbolization is a nested CIM object, so it is read with ReadCIMElement rather than
        // as a scalar.
        _unitSymbolization = reader.ReadCIMElement<CIMUnitSymbolization>();
        return true;
      }

      if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_UseDefaultSymbol)
      {
        _useDefaultSymbol = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultSymbol)
      {
        _defaultSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultSymbolPatch)
      {
        _defaultSymbolPatch = reader.ReadBasicElement<PatchShape>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultLabel)
      {
        _defaultLabel = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultDescription)
      {
        _defaultDescription = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ShowInAscendingOrder)
      {
        _showInAscendingOrder = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ValueExpressionInfo)
      {
        // The value expression is read as a CIMExpressionInfo object, not as a plain string, so it
        // travels as a nested element.
        _valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
        return true;
      }

      if (reader.Name == _xml_element_DrawProportionalSymbolsAboveAllLayers)
      {
        _drawProportionalSymbolsAboveAllLayers = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultSymbolCustomPatch)
      {
        _defaultSymbolCustomPatch = reader.ReadCIMElement<CIMLegendPatch>();
        return true;
      }

      if (reader.Name == _xml_element_AuthoringInfo)
      {
        // Authoring info is the last name checked. Reaching this branch means no earlier branch
        // matched.
        _authoringInfo = reader.ReadCIMElement<CIMProportionalRendererAuthoringInfo>();
        return true;
      }

      // No branch matched. No field is changed and the element is left for the caller.
      return false;
    }

    /// <summary>
    /// Writes the base elements first, then one element per field in a fixed order. Each name
    /// written here has a matching branch in ReadXmlElement.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_SampleSize, _sampleSize);
      // The array goes through WriteArrayElement, the counterpart of ReadCIMArrayElement on the
      // read side. The other fields use the WriteElement overload chosen by their static type.
      writer.WriteArrayElement(_xml_element_VisualVariables, _visualVariables);
      writer.WriteElement(_xml_element_NormalizationField, _normalizationField);
      writer.WriteElement(_xml_element_NormalizationTotal, _normalizationTotal);
      writer.WriteElement(_xml_element_NormalizationType, _normalizationType);
      writer.WriteElement(_xml_element_ExclusionClause, _exclusionClause);
      writer.WriteElement(_xml_element_ExclusionDescription, _exclusionDescription);
      writer.WriteElement(_xml_element_ExclusionLabel, _exclusionLabel);
      writer.WriteElement(_xml_element_ExclusionSymbol, _exclusionSymbol);
      writer.WriteElement(_xml_element_UseExclusionSymbol, _useExclusionSymbol);
      writer.WriteElement(_xml_element_ExclusionSymbolPatch, _exclusionSymbolPatch);
      writer.WriteElement(_xml_element_ExclusionSymbolCustomPatch, _exclusionSymbolCustomPatch);
      writer.WriteElement(_xml_element_BackgroundSymbol, _backgroundSymbol);
      writer.WriteElement(_xml_element_BarrierWeight, _barrierWeight);
      writer.WriteElement(_xml_element_Field, _field);
      writer.WriteElement(_xml_element_FlanneryCompensation, _flanneryCompensation);
      writer.WriteElement(_xml_element_LegendSymbolCount, _legendSymbolCount);
      writer.WriteElement(_xml_element_MaxDataValue, _maxDataValue);
      writer.WriteElement(_xml_element_MinDataValue, _minDataValue);
      writer.WriteElement(_xml_element_MinSymbol, _minSymbol);
      writer.WriteElement(_xml_element_UnitSymbolization, _unitSymbolization);
      writer.WriteElement(_xml_element_Heading, _heading);
      writer.WriteElement(_xml_element_UseDefaultSymbol, _useDefaultSymbol);
      writer.WriteElement(_xml_element_DefaultSymbol, _defaultSymbol);
      writer.WriteElement(_xml_element_DefaultSymbolPatch, _defaultSymbolPatch);
      writer.WriteElement(_xml_element_DefaultLabel, _defaultLabel);
      writer.WriteElement(_xml_element_DefaultDescription, _defaultDescription);
      writer.WriteElement(_xml_element_ShowInAscendingOrder, _showInAscendingOrder);
      writer.WriteElement(_xml_element_ValueExpressionInfo, _valueExpressionInfo);
      writer.WriteElement(_xml_element_DrawProportionalSymbolsAboveAllLayers, _drawProportionalSymbolsAboveAllLayers);
      writer.WriteElement(_xml_element_DefaultSymbolCustomPatch, _defaultSymbolCustomPatch);
      writer.WriteElement(_xml_element_AuthoringInfo, _authoringInfo);
    }

    #endregion XML codec

    #region JSON codec

    /// <summary>
    /// Property names for the JSON codec, the camel-cased forms of the XML element names. Serialize
    /// and Deserialize must use the same constant for a field to round-trip.
    /// </summary>
    private const string _json_property_sampleSize = "sampleSize";
    private const string _json_property_visualVariables = "visualVariables";
    private const string _json_property_normalizationField = "normalizationField";
    private const string _json_property_normalizationTotal = "normalizationTotal";
    private const string _json_property_normalizationType = "normalizationType";
    private const string _json_property_exclusionClause = "exclusionClause";
    private const string _json_property_exclusionDescription = "exclusionDescription";
    private const string _json_property_exclusionLabel = "exclusionLabel";
    private const string _json_property_exclusionSymbol = "exclusionSymbol";
    private const string _json_property_useExclusionSymbol = "useExclusionSymbol";
    private const string _json_property_exclusionSymbolPatch = "exclusionSymbolPatch";
    private const string _json_property_exclusionSymbolCustomPatch = "exclusionSymbolCustomPatch";
    private const string _json_property_backgroundSymbol = "backgroundSymbol";
    private const string _json_property_barrierWeight = "barrierWeight";
    private const string _json_property_field = "field";
    private const string _json_property_flanneryCompensation = "flanneryCompensation";
    private const string _json_property_legendSymbolCount = "legendSymbolCount";
    private const string _json_property_maxDataValue = "maxDataValue";
    private const string _json_property_minDataValue = "minDataValue";
    private const string _json_property_minSymbol = "minSymbol";
    private const string _json_property_unitSymbolization = "unitSymbolization";
    private const string _json_property_heading = "heading";
    private const string _json_property_useDefaultSymbol = "useDefaultSymbol";
    private const string _json_property_defaultSymbol = "defaultSymbol";
    private const string _json_property_defaultSymbolPatch = "defaultSymbolPatch";
    private const string _json_property_defaultLabel = "defaultLabel";
    private const string _json_property_defaultDescription = "defaultDescription";
    private const string _json_property_showInAscendingOrder = "showInAscendingOrder";
    private const string _json_property_valueExpressionInfo = "valueExpressionInfo";
    private const string _json_property_drawProportionalSymbolsAboveAllLayers = "drawProportionalSymbolsAboveAllLayers";
    private const string _json_property_defaultSymbolCustomPatch = "defaultSymbolCustomPatch";
    private const string _json_property_authoringInfo = "authoringInfo";

    /// <summary>
    /// Fills jObject with the base properties, then one property per field. For scalar fields, the
    /// value after the field equals that field's initializer: 10000 for sampleSize, 3 for
    /// legendSymbolCount, and true for useExclusionSymbol and
    /// drawProportionalSymbolsAboveAllLayers. It is false or 0.0 for the remaining booleans and
    /// doubles.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_sampleSize, _sampleSize, 10000, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_visualVariables, _visualVariables, settings);
      // String fields use an overload that takes true and no settings. Every string field below is
      // written with this same call shape.
      jObject.AddValueProperty(_json_property_normalizationField, _normalizationField, true);
      jObject.AddValueProperty(_json_property_normalizationTotal, _normalizationTotal, 0.0, settings);
      // Enums are assigned unconditionally as the member name returned by ToString. A renderer
      // left at its defaults therefore writes normalizationType as "Nothing" and barrierWeight as
      // "High".
      jObject[_json_property_normalizationType] = _normalizationType.ToString();
      jObject.AddValueProperty(_json_property_exclusionClause, _exclusionClause, true);
      jObject.AddValueProperty(_json_property_exclusionDescription, _exclusionDescription, true);
      jObject.AddValueProperty(_json_property_exclusionLabel, _exclusionLabel, true);
      jObject.AddCIMObjectProperty(_json_property_exclusionSymbol, _exclusionSymbol, settings);
      jObject.AddValueProperty(_json_property_useExclusionSymbol, _useExclusionSymbol, true, settings);
      jObject[_json_property_exclusionSymbolPatch] = _exclusionSymbolPatch.ToString();
      jObject.AddCIMObjectProperty(_json_property_exclusionSymbolCustomPatch, _exclusionSymbolCustomPatch, settings);
      // CIM-object fields, including this background symbol, receive the serialization settings,
      // which the string properties do not.
      jObject.AddCIMObjectProperty(_json_property_backgroundSymbol, _backgroundSymbol, settings);
      jObject[_json_property_barrierWeight] = _barrierWeight.ToString();
      jObject.AddValueProperty(_json_property_field, _field, true);
      jObject.AddValueProperty(_json_property_flanneryCompensation, _flanneryCompensation, false, settings);
      jObject.AddValueProperty(_json_property_legendSymbolCount, _legendSymbolCount, 3, settings);
      jObject.AddValueProperty(_json_property_maxDataValue, _maxDataValue, 0.0, settings);
      jObject.AddValueProperty(_json_property_minDataValue, _minDataValue, 0.0, settings);
      jObject.AddCIMObjectProperty(_json_property_minSymbol, _minSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_unitSymbolization, _unitSymbolization, settings);
      jObject.AddValueProperty(_json_property_heading, _heading, true);
      jObject.AddValueProperty(_json_property_useDefaultSymbol, _useDefaultSymbol, false, settings);
      jObject.AddCIMObjectProperty(_json_property_defaultSymbol, _defaultSymbol, settings);
      jObject[_json_property_defaultSymbolPatch] = _defaultSymbolPatch.ToString();
      jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel, true);
      jObject.AddValueProperty(_json_property_defaultDescription, _defaultDescription, true);
      jObject.AddValueProperty(_json_property_showInAscendingOrder, _showInAscendingOrder, false, settings);
      jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);
      jObject.AddValueProperty(_json_property_drawProportionalSymbolsAboveAllLayers, _drawProportionalSymbolsAboveAllLayers, true, settings);
      jObject.AddCIMObjectProperty(_json_property_defaultSymbolCustomPatch, _defaultSymbolCustomPatch, settings);
      jObject.AddCIMObjectProperty(_json_property_authoringInfo, _authoringInfo, settings);
    }

    /// <summary>
    /// Reads the base properties first, then each field by its JSON name. Passing the field by ref
    /// lets the helper assign it in place. Settings is passed only to the CIM-object and array
    /// members.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_sampleSize, ref _sampleSize);
      jObject.TrySetCIMObjectArrayMember(_json_property_visualVariables, ref _visualVariables, settings);
      jObject.TrySetSimpleMember(_json_property_normalizationField, ref _normalizationField);
      jObject.TrySetSimpleMember(_json_property_normalizationTotal, ref _normalizationTotal);
      // Enum fields use TrySetEnumMember, the counterpart of the ToString name strings that
      // Serialize writes.
      jObject.TrySetEnumMember(_json_property_normalizationType, ref _normalizationType);
      jObject.TrySetSimpleMember(_json_property_exclusionClause, ref _exclusionClause);
      jObject.TrySetSimpleMember(_json_property_exclusionDescription, ref _exclusionDescription);
      jObject.TrySetSimpleMember(_json_property_exclusionLabel, ref _exclusionLabel);
      jObject.TrySetCIMObjectMember(_json_property_exclusionSymbol, ref _exclusionSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_useExclusionSymbol, ref _useExclusionSymbol);
      jObject.TrySetEnumMember(_json_property_exclusionSymbolPatch, ref _exclusionSymbolPatch);
      jObject.TrySetCIMObjectMember(_json_property_exclusionSymbolCustomPatch, ref _exclusionSymbolCustomPatch, settings);
      jObject.TrySetCIMObjectMember(_json_property_backgroundSymbol, ref _backgroundSymbol, settings);
      jObject.TrySetEnumMember(_json_property_barrierWeight, ref _barrierWeight);
      jObject.TrySetSimpleMember(_json_property_field, ref _field);
      jObject.TrySetSimpleMember(_json_property_flanneryCompensation, ref _flanneryCompensation);
      jObject.TrySetSimpleMember(_json_property_legendSymbolCount, ref _legendSymbolCount);
      jObject.TrySetSimpleMember(_json_property_maxDataValue, ref _maxDataValue);
      jObject.TrySetSimpleMember(_json_property_minDataValue, ref _minDataValue);
      jObject.TrySetCIMObjectMember(_json_property_minSymbol, ref _minSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_unitSymbolization, ref _unitSymbolization, settings);
      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
      jObject.TrySetSimpleMember(_json_property_useDefaultSymbol, ref _useDefaultSymbol);
      jObject.TrySetCIMObjectMember(_json_property_defaultSymbol, ref _defaultSymbol, settings);
      jObject.TrySetEnumMember(_json_property_defaultSymbolPatch, ref _defaultSymbolPatch);
      jObject.TrySetSimpleMember(_json_property_defaultLabel, ref _defaultLabel);
      jObject.TrySetSimpleMember(_json_property_defaultDescription, ref _defaultDescription);
      jObject.TrySetSimpleMember(_json_property_showInAscendingOrder, ref _showInAscendingOrder);
      jObject.TrySetCIMObjectMember(_json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);
      jObject.TrySetSimpleMember(_json_property_drawProportionalSymbolsAboveAllLayers, ref _drawProportionalSymbolsAboveAllLayers);
      jObject.TrySetCIMObjectMember(_json_property_defaultSymbolCustomPatch, ref _defaultSymbolCustomPatch, settings);
      jObject.TrySetCIMObjectMember(_json_property_authoringInfo, ref _authoringInfo, settings);
    }

    /// <summary>
    /// Static entry point that parses a JSON string into a new renderer through the generic
    /// FromJson extension. Settings may be left null.
    /// </summary>
    public static CIMProportionalRenderer FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMProportionalRenderer>(settings);
    }

    /// <summary>
    /// Delegates to JsonUtils with this instance. Because it overrides the base method, a caller
    /// holding only a CIMRenderer reference still reaches this type's JSON output.
    /// </summary>
    public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns a copy already typed as CIMProportionalRenderer through the generic Clone helper, so
    /// callers need no cast from the base type.
    /// </summary>
    public CIMProportionalRenderer Clone()
    {
      return this.Clone<CIMProportionalRenderer>();
    }

    #endregion JSON codec

    #region Binary codec

    /// <summary>
    /// Reads the fields in exactly the order Serialize writes them. This order differs from the XML
    /// and JSON order: the exclusion group comes first and the visual variables last. The stream
    /// carries no names, so a single field read out of place shifts every later value.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // No GUID is read here. The method starts with the base fields, which sit after any CLSID
      // that Serialize wrote at the front.
      base.Deserialize(reader);

      // Strings are read with the character-count size type, the same type Serialize uses for each
      // string field.
      _exclusionClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _exclusionDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _exclusionLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast leaves the field null, rather than throwing, when the object read is not a
      // CIMSymbolReference. The same holds for every object field below.
      _exclusionSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _useExclusionSymbol = BinaryUtil.ReadVariantBool(reader, true);
      // Enums are stored as 32-bit integers and cast back without a range check. An unexpected
      // number therefore yields an enum value with no named member.
      _exclusionSymbolPatch = (PatchShape)reader.ReadInt32();
      _exclusionSymbolCustomPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
      _normalizationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // A raw 8-byte double, paired with BinaryWriter.Write(double) for the same field in
      // Serialize.
      _normalizationTotal = reader.ReadDouble();
      _normalizationType = (DataNormalizationMethod)reader.ReadInt32();
      // Sample size comes after the normalization group here, although it is the first field in
      // the XML and JSON codecs.
      _sampleSize = reader.ReadInt32();
      _backgroundSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _barrierWeight = (BarrierWeight)reader.ReadInt32();
      _field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Booleans go through ReadVariantBool rather than BinaryReader.ReadBoolean. Serialize pairs
      // each one with WriteVariantBool.
      _flanneryCompensation = BinaryUtil.ReadVariantBool(reader, true);
      _legendSymbolCount = reader.ReadInt32();
      _maxDataValue = reader.ReadDouble();
      _minDataValue = reader.ReadDouble();
      _minSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _unitSymbolization = BinaryUtil.ReadCIMObject(reader) as CIMUnitSymbolization;
      _heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _useDefaultSymbol = BinaryUtil.ReadVariantBool(reader, true);
      _defaultSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _defaultSymbolPatch = (PatchShape)reader.ReadInt32();
      _defaultLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _showInAscendingOrder = BinaryUtil.ReadVariantBool(reader, true);
      _valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
      _drawProportionalSymbolsAboveAllLayers = BinaryUtil.ReadVariantBool(reader, true);
      _defaultSymbolCustomPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
      _authoringInfo = BinaryUtil.ReadCIMObject(reader) as CIMProportionalRendererAuthoringInfo;
      // The visual variables array is filled through a ref parameter. It is the final item of this
      // type's record.
      BinaryUtil.ReadCIMObjectArray(ref _visualVariables, reader);
    }

    /// <summary>
    /// Writes this type's GUID only when writeCLSID is true, then the base fields, then this
    /// class's fields in the order Deserialize reads them. Example with the default argument: GUID,
    /// base fields, _exclusionClause, _exclusionDescription and so on, ending with
    /// _visualVariables.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base is always called with false, so the only GUID this method can add is the one
      // written just above.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_exclusionClause, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_exclusionDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_exclusionLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_exclusionSymbol, writer);
      BinaryUtil.WriteVariantBool(_useExclusionSymbol, writer);
      // Convert.ToInt32 turns each enum into its underlying integer, which Deserialize reads back
      // with ReadInt32 and a cast.
      writer.Write(Convert.ToInt32(_exclusionSymbolPatch));
      BinaryUtil.WriteCIMObject(_exclusionSymbolCustomPatch, writer);
      BinaryUtil.WriteString(_normalizationField, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_normalizationTotal);
      writer.Write(Convert.ToInt32(_normalizationType));
      // Written as a 32-bit int to match reader.ReadInt32 for _sampleSize. Moving this line would
      // misalign every field after it.
      writer.Write(_sampleSize);
      BinaryUtil.WriteCIMObject(_backgroundSymbol, writer);
      writer.Write(Convert.ToInt32(_barrierWeight));
      BinaryUtil.WriteString(_field, writer, BinaryUtil.StringSizeType.CharacterCount);
      // WriteVariantBool is used for every boolean, matching ReadVariantBool on the read side.
      BinaryUtil.WriteVariantBool(_flanneryCompensation, writer);
      writer.Write(_legendSymbolCount);
      writer.Write(_maxDataValue);
      writer.Write(_minDataValue);
      BinaryUtil.WriteCIMObject(_minSymbol, writer);
      BinaryUtil.WriteCIMObject(_unitSymbolization, writer);
      BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_useDefaultSymbol, writer);
      BinaryUtil.WriteCIMObject(_defaultSymbol, writer);
      writer.Write(Convert.ToInt32(_defaultSymbolPatch));
      BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_defaultDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_showInAscendingOrder, writer);
      BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
      BinaryUtil.WriteVariantBool(_drawProportionalSymbolsAboveAllLayers, writer);
      BinaryUtil.WriteCIMObject(_defaultSymbolCustomPatch, writer);
      BinaryUtil.WriteCIMObject(_authoringInfo, writer);
      // The array is written last, matching the final ReadCIMObjectArray call in Deserialize.
      BinaryUtil.WriteCIMObjectArray(_visualVariables, writer);
    }

    #endregion Binary codec

    /// <summary>
    /// Initial sample size of 10000. The JSON Serialize call passes the same number with this
    /// field.
    /// </summary>
    private int _sampleSize = 10000;
    /// <summary>
    /// Null until assigned or read from a source. The binary codec stores it after all other
    /// fields.
    /// </summary>
    private CIMVisualVariable[] _visualVariables;
    private string _normalizationField;
    private double _normalizationTotal;
    /// <summary>
    /// Explicit starting value. In binary form it travels as the enum's integer, and in JSON as the
    /// name "Nothing".
    /// </summary>
    private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
    private string _exclusionClause;
    private string _exclusionDescription;
    private string _exclusionLabel;
    private CIMSymbolReference _exclusionSymbol;
    /// <summary>
    /// Starts true, while _useDefaultSymbol starts false.
    /// </summary>
    private bool _useExclusionSymbol = true;
    /// <summary>
    /// No initializer, so it holds the PatchShape value numbered 0. _defaultSymbolPatch starts the
    /// same way.
    /// </summary>
    private PatchShape _exclusionSymbolPatch;
    private CIMLegendPatch _exclusionSymbolCustomPatch;
    private CIMSymbolReference _backgroundSymbol;
    /// <summary>
    /// Starts at High. JSON Serialize writes its name string even when it is unchanged.
    /// </summary>
    private BarrierWeight _barrierWeight = BarrierWeight.High;
    private string _field;
    private bool _flanneryCompensation;
    /// <summary>
    /// Three legend symbols by default, the same number passed for this field in JSON Serialize.
    /// </summary>
    private int _legendSymbolCount = 3;
    /// <summary>
    /// Both data bounds start at 0.0. No code here relates the two bounds; each is read and written
    /// on its own.
    /// </summary>
    private double _maxDataValue;
    private double _minDataValue;
    private CIMSymbolReference _minSymbol;
    private CIMUnitSymbolization _unitSymbolization;
    private string _heading;
    private bool _useDefaultSymbol;
    private CIMSymbolReference _defaultSymbol;
    private PatchShape _defaultSymbolPatch;
    private string _defaultLabel;
    private string _defaultDescription;
    private bool _showInAscendingOrder;
    private CIMExpressionInfo _valueExpressionInfo;
    /// <summary>
    /// Starts true, and the JSON Serialize argument for this field is also true.
    /// </summary>
    private bool _drawProportionalSymbolsAboveAllLayers = true;
    private CIMLegendPatch _defaultSymbolCustomPatch;
    private CIMProportionalRendererAuthoringInfo _authoringInfo;

    /// <summary>
    /// Every setter in this class assigns and then raises PropertyChanged with the property's name,
    /// even when the new value equals the old one. No setter validates its input.
    /// </summary>
    public int SampleSize
    {
      get { return _sampleSize; }
      set { _sampleSize = value; RaisePropertyChanged(nameof(SampleSize)); }
    }

    /// <summary>
    /// The setter keeps the caller's array reference, so later edits to its elements show up here
    /// without any PropertyChanged event.
    /// </summary>
    public CIMVisualVariable[] VisualVariables
    {
      get { return _visualVariables; }
      set { _visualVariables = value; RaisePropertyChanged(nameof(VisualVariables)); }
    }

    public string NormalizationField
    {
      get { return _normalizationField; }
      set { _normalizationField = value; RaisePropertyChanged(nameof(NormalizationField)); }
    }

    /// <summary>
    /// Any double is stored as given, including zero or negative totals.
    /// </summary>
    public double NormalizationTotal
    {
      get { return _normalizationTotal; }
      set { _normalizationTotal = value; RaisePropertyChanged(nameof(NormalizationTotal)); }
    }

    public DataNormalizationMethod NormalizationType
    {
      get { return _normalizationType; }
      set { _normalizationType = value; RaisePropertyChanged(nameof(NormalizationType)); }
    }

    public string ExclusionClause
    {
      get { return _exclusionClause; }
      set { _exclusionClause = value; RaisePropertyChanged(nameof(ExclusionClause)); }
    }

    public string ExclusionDescription
    {
      get { return _exclusionDescription; }
      set { _exclusionDescription = value; RaisePropertyChanged(nameof(ExclusionDescription)); }
    }

    public string ExclusionLabel
    {
      get { return _exclusionLabel; }
      set { _exclusionLabel = value; RaisePropertyChanged(nameof(ExclusionLabel)); }
    }

    public CIMSymbolReference ExclusionSymbol
    {
      get { return _exclusionSymbol; }
      set { _exclusionSymbol = value; RaisePropertyChanged(nameof(ExclusionSymbol)); }
    }

    public bool UseExclusionSymbol
    {
      get { return _useExclusionSymbol; }
      set { _useExclusionSymbol = value; RaisePropertyChanged(nameof(UseExclusionSymbol)); }
    }

    public PatchShape ExclusionSymbolPatch
    {
      get { return _exclusionSymbolPatch; }
      set { _exclusionSymbolPatch = value; RaisePropertyChanged(nameof(ExclusionSymbolPatch)); }
    }

    public CIMLegendPatch ExclusionSymbolCustomPatch
    {
      get { return _exclusionSymbolCustomPatch; }
      set { _exclusionSymbolCustomPatch = value; RaisePropertyChanged(nameof(ExclusionSymbolCustomPatch)); }
    }

    public CIMSymbolReference BackgroundSymbol
    {
      get { return _backgroundSymbol; }
      set { _backgroundSymbol = value; RaisePropertyChanged(nameof(BackgroundSymbol)); }
    }

    /// <summary>
    /// The property shares its name with its enum type, which C# allows, and nameof yields
    /// "BarrierWeight" either way.
    /// </summary>
    public BarrierWeight BarrierWeight
    {
      get { return _barrierWeight; }
      set { _barrierWeight = value; RaisePropertyChanged(nameof(BarrierWeight)); }
    }

    public string Field
    {
      get { return _field; }
      set { _field = value; RaisePropertyChanged(nameof(Field)); }
    }

    public bool FlanneryCompensation
    {
      get { return _flanneryCompensation; }
      set { _flanneryCompensation = value; RaisePropertyChanged(nameof(FlanneryCompensation)); }
    }

    /// <summary>
    /// Any int is accepted, including zero or negative counts, and is serialized as is.
    /// </summary>
    public int LegendSymbolCount
    {
      get { return _legendSymbolCount; }
      set { _legendSymbolCount = value; RaisePropertyChanged(nameof(LegendSymbolCount)); }
    }

    /// <summary>
    /// Setting MaxDataValue does not adjust MinDataValue, nor the reverse.
    /// </summary>
    public double MaxDataValue
    {
      get { return _maxDataValue; }
      set { _maxDataValue = value; RaisePropertyChanged(nameof(MaxDataValue)); }
    }

    public double MinDataValue
    {
      get { return _minDataValue; }
      set { _minDataValue = value; RaisePropertyChanged(nameof(MinDataValue)); }
    }

    /// <summary>
    /// Holds the reference itself, so edits made to the referenced symbol change this renderer
    /// without a notification from this property.
    /// </summary>
    public CIMSymbolReference MinSymbol
    {
      get { return _minSymbol; }
      set { _minSymbol = value; RaisePropertyChanged(nameof(MinSymbol)); }
    }

    public CIMUnitSymbolization UnitSymbolization
    {
      get { return _unitSymbolization; }
      set { _unitSymbolization = value; RaisePropertyChanged(nameof(UnitSymbolization)); }
    }

    public string Heading
    {
      get { return _heading; }
      set { _heading = value; RaisePropertyChanged(nameof(Heading)); }
    }

    public bool UseDefaultSymbol
    {
      get { return _useDefaultSymbol; }
      set { _useDefaultSymbol = value; RaisePropertyChanged(nameof(UseDefaultSymbol)); }
    }

    public CIMSymbolReference DefaultSymbol
    {
      get { return _defaultSymbol; }
      set { _defaultSymbol = value; RaisePropertyChanged(nameof(DefaultSymbol)); }
    }

    public PatchShape DefaultSymbolPatch
    {
      get { return _defaultSymbolPatch; }
      set { _defaultSymbolPatch = value; RaisePropertyChanged(nameof(DefaultSymbolPatch)); }
    }

    public string DefaultLabel
    {
      get { return _defaultLabel; }
      set { _defaultLabel = value; RaisePropertyChanged(nameof(DefaultLabel)); }
    }

    public string DefaultDescription
    {
      get { return _defaultDescription; }
      set { _defaultDescription = value; RaisePropertyChanged(nameof(DefaultDescription)); }
    }

    public bool ShowInAscendingOrder
    {
      get { return _showInAscendingOrder; }
      set { _showInAscendingOrder = value; RaisePropertyChanged(nameof(ShowInAscendingOrder)); }
    }

    /// <summary>
    /// The value expression of the renderer.  For example an Arcade expression like "$feature.pop2008" and an associated return type.
    /// </summary>
    public CIMExpressionInfo ValueExpressionInfo
    {
      get { return _valueExpressionInfo; }
      set { _valueExpressionInfo = value; RaisePropertyChanged(nameof(ValueExpressionInfo)); }
    }

    /// <summary>
    /// Raises its change event like the other setters. The field behind it starts true.
    /// </summary>
    public bool DrawProportionalSymbolsAboveAllLayers
    {
      get { return _drawProportionalSymbolsAboveAllLayers; }
      set { _drawProportionalSymbolsAboveAllLayers = value; RaisePropertyChanged(nameof(DrawProportionalSymbolsAboveAllLayers)); }
    }

    public CIMLegendPatch DefaultSymbolCustomPatch
    {
      get { return _defaultSymbolCustomPatch; }
      set { _defaultSymbolCustomPatch = value; RaisePropertyChanged(nameof(DefaultSymbolCustomPatch)); }
    }

    /// <summary>
    /// Stored as given and written by all three codecs: last in XML and JSON, and just before the
    /// visual variables in binary.
    /// </summary>
    public CIMProportionalRendererAuthoringInfo AuthoringInfo
    {
      get { return _authoringInfo; }
      set { _authoringInfo = value; RaisePropertyChanged(nameof(AuthoringInfo)); }
    }

  }
}
