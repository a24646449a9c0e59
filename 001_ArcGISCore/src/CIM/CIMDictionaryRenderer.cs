/*
 * Holds a symbol dictionary name, an array of string maps and a scaling expression for a renderer,
 * and moves them through XML, JSON and binary forms. Every form lets the base class handle its own
 * members first, then handles the three local fields in one fixed order: name, field map, scaling
 * expression. Property setters raise a change notification keyed by the matching XML element name,
 * while the readers assign the backing fields directly and raise none. Cloning is handed to
 * ProJsonUtils.Clone.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Dictionary renderer class.
  /// </summary>
  /// <remarks>
  /// Inherits from: <see cref="CIMRenderer"/>
  /// </remarks>
  public class CIMDictionaryRenderer : CIMRenderer
  {
    /// <summary>
    /// These XML element names serve both as serialized tags and as the names passed to
    /// RaisePropertyChanged by the setters.
    /// </summary>
    private const string _xml_element_DictionaryName = @"DictionaryName";
    private const string _xml_element_FieldMap = @"FieldMap";
    private const string _xml_element_ScalingExpressionInfo = @"ScalingExpressionInfo";

    /// <summary>
    /// The camelCase JSON keys pair one-to-one with the XML element names above.
    /// </summary>
    private const string _json_property_dictionaryName = @"dictionaryName";
    private const string _json_property_fieldMap = @"fieldMap";
    private const string _json_property_scalingExpressionInfo = @"scalingExpressionInfo";


    private string _dictionaryName;
    private CIMStringMap[] _fieldMap;
    private CIMExpressionInfo _scalingExpressionInfo;


    /// <summary>
    /// Name of the symbol dictionary.
    /// </summary>
    public string DictionaryName
    {
      get { return _dictionaryName; }
      set { _dictionaryName = value; RaisePropertyChanged(_xml_element_DictionaryName); }
    }

    /// <summary>
    /// Field mappings for symbol properties.
    /// </summary>
    /// <remarks>
    /// Starting in Pro 3.0, field mappings were moved to the 
    /// <see cref="ArcGIS.Core.CIM.CIMExpressionInfo.ReturnType"/> and 
    /// <see cref="ArcGIS.Core.CIM.CIMExpressionInfo.Expression"/> properties of the <see cref="ArcGIS.Core.CIM.CIMExpressionInfo"/> class.
    /// </remarks>
    public CIMStringMap[] FieldMap
    {
      get { return _fieldMap; }
      set { _fieldMap = value; RaisePropertyChanged(_xml_element_FieldMap); }
    }

    /// <summary>
    /// Expression used to calculate symbol size.
    /// </summary>
    public CIMExpressionInfo ScalingExpressionInfo
    {
      get { return _scalingExpressionInfo; }
      set { _scalingExpressionInfo = value; RaisePropertyChanged(_xml_element_ScalingExpressionInfo); }
    }

    /// <summary>
    /// This GUID is written ahead of the binary payload when writeCLSID is true, so the stored
    /// object's type can be identified.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("8FA61E3B-148A-46BB-8EEF-01A0EC049D9F");

    #region Xml Overrides
    /// <summary>
    /// The base class gets the first chance to consume the current element. True means the element
    /// was consumed here; false hands an unrecognized element back to the caller. Elements are
    /// matched by name, so their order in the XML does not matter when reading.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_DictionaryName)
      {
        _dictionaryName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_FieldMap)
      {
        _fieldMap = reader.ReadCIMArrayElement<CIMStringMap>();
        return true;
      }

      if (reader.Name == _xml_element_ScalingExpressionInfo)
      {
        _scalingExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Base elements are written before this class's own elements, matching the split of work in
    /// ReadXmlElement.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_DictionaryName, _dictionaryName);
      writer.WriteArrayElement(_xml_element_FieldMap, _fieldMap);
      writer.WriteElement(_xml_element_ScalingExpressionInfo, _scalingExpressionInfo);
    }
    #endregion

    #region JsonSerialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_dictionaryName, _dictionaryName);
      // The field map goes through the array helper, unlike the two single-valued members around
      // it.
      jObject.AddCIMObjectArrayProperty(_json_property_fieldMap, _fieldMap, settings);
      jObject.AddCIMObjectProperty(_json_property_scalingExpressionInfo, _scalingExpressionInfo, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_dictionaryName, ref _dictionaryName);
      jObject.TrySetCIMObjectArrayMember(_json_property_fieldMap, ref _fieldMap, settings);
      jObject.TrySetCIMObjectMember(_json_property_scalingExpressionInfo, ref _scalingExpressionInfo, settings);
    }

    /// <summary>
    /// Creates an instance of <see cref="CIMDictionaryRenderer"/> from a specified Json string.
    /// </summary>
    /// <param name="json">The json string.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/>.</param>
    /// <returns>The <see cref="CIMDictionaryRenderer"/> instance.</returns>
    public static CIMDictionaryRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMDictionaryRenderer>(json, settings);
    }

    /// <summary>
    /// Converts this instance of <see cref="CIMDictionaryRenderer"/> to a Json string.
    /// </summary>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/>.</param>
    /// <returns>The json string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMDictionaryRenderer Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Binary Serialization

    /// <summary>
    /// Binary fields carry no tags, so the read order must match Serialize exactly: base data,
    /// name, field map, then scaling expression. Reordering either side shifts every later read.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _dictionaryName = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _fieldMap, reader);
      // The as cast leaves the field null when the object read is not a CIMExpressionInfo.
      _scalingExpressionInfo = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      // Passing writeCLSID false keeps the base from writing its own GUID, so only this type's
      // CLSID precedes the payload.
      base.Serialize(writer, writeCLSID: false);

      Internal.CIM.BinaryUtil.WriteString(_dictionaryName, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_fieldMap, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_scalingExpressionInfo, writer);
    }

    #endregion
  }
}
