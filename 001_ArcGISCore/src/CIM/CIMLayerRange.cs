/*
 * Describes a range applied to a layer: the layer's URI, a range name, the current CIMRange, its
 * RangeRelation and an exclusion flag. These five values, after the base CIMObject fields, are
 * mapped to XML elements, JSON properties and a binary stream. Each setter raises a change
 * notification keyed by its XML element name. The enum travels as its member name in JSON but as
 * an Int32 in binary, and the binary reader relies on the field order of Serialize.
 */
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMLayerRange class.
  /// </summary>
  public class CIMLayerRange : CIMObject
  {
    #region Constructors
    public CIMLayerRange()
    {
    }
    #endregion

    #region Internal Members
    /// <summary>
    /// Identifier that Serialize writes ahead of the fields when writeCLSID is true. Deserialize
    /// does not read it back.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1040225641U, 39086, 20252, 187, 77, 176, 86, 230, 19, 254, 132);
    #endregion

    #region Private Members
    private const string _xml_element_LayerURI = @"LayerURI";
    private const string _xml_element_RangeName = @"RangeName";
    private const string _xml_element_CurrentRange = @"CurrentRange";
    private const string _xml_element_CurrentRangeRelation = @"CurrentRangeRelation";
    private const string _xml_element_IsExclusion = @"IsExclusion";

    private const string _json_property_layerURI = @"layerURI";
    private const string _json_property_rangeName = @"rangeName";
    private const string _json_property_currentRange = @"currentRange";
    private const string _json_property_currentRangeRelation = @"currentRangeRelation";
    private const string _json_property_isExclusion = @"isExclusion";

    private string _layerURI;
    private string _rangeName;
    private CIMRange _currentRange;
    /// <summary>
    /// Holds the enum's zero value until it is set or read in, because the field has no
    /// initialiser.
    /// </summary>
    private RangeRelation _currentRangeRelation;
    /// <summary>
    /// Starts false, which the property's doc comment describes as the including case.
    /// </summary>
    private bool _isExclusion;
    #endregion

    /// <summary>
    /// LayerURI property.
    /// </summary>
    public string LayerURI
    {
      get { return _layerURI; }
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    /// <summary>
    /// RangeName property.
    /// </summary>
    public string RangeName
    {
      get { return _rangeName; }
      set
      {
        _rangeName = value;
        // As in every setter here, the notification uses the XML element constant, which happens
        // to equal the property name.
        RaisePropertyChanged(_xml_element_RangeName);
      }
    }

    /// <summary>
    /// CurrentRange property.
    /// </summary>
    public CIMRange CurrentRange
    {
      get { return _currentRange; }
      set
      {
        _currentRange = value;
        RaisePropertyChanged(_xml_element_CurrentRange);
      }
    }

    /// <summary>
    /// CurrentRangeRelation property.
    /// </summary>
    public RangeRelation CurrentRangeRelation
    {
      get { return _currentRangeRelation; }
      set
      {
        _currentRangeRelation = value;
        RaisePropertyChanged(_xml_element_CurrentRangeRelation);
      }
    }

    /// <summary>
    /// IsExclusion property.  Indicates relevance of the range definition defined by the layer Range and RangeRelation properties. Default is false, indicating the layer range definition will include the included range.
      /// Setting this value to true will exclude the reach from the layer range definition by indicating the included range property of the new layer becomes the inverse of the included range of this layer.
    /// </summary>
    public bool IsExclusion
    {
      get { return _isExclusion; }
      set
      {
        _isExclusion = value;
        RaisePropertyChanged(_xml_element_IsExclusion);
      }
    }

    #region XML

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      var localName = reader.Name;
      // Elements are matched by name, not position, so XML input may list these in any order. A
      // false return leaves the element to the caller.
      if (localName == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }
      else if (localName == _xml_element_RangeName)
      {
        _rangeName = reader.ReadBasicElement<string>();
        return true;
      }
      else if (localName == _xml_element_CurrentRange)
      {
        _currentRange = reader.ReadCIMElement<CIMRange>();
        return true;
      }
      else if (localName == _xml_element_CurrentRangeRelation)
      {
        _currentRangeRelation = reader.ReadBasicElement<RangeRelation>();
        return true;
      }
      else if (localName == _xml_element_IsExclusion)
      {
        _isExclusion = reader.ReadBasicElement<bool>();
        return true;
      }
      else
        return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_LayerURI, _layerURI);
      writer.WriteElement(_xml_element_RangeName, _rangeName);
      writer.WriteElement(_xml_element_CurrentRange, _currentRange);
      writer.WriteElement(_xml_element_CurrentRangeRelation, _currentRangeRelation);
      writer.WriteElement(_xml_element_IsExclusion, _isExclusion);
    }

    #endregion XML

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_layerURI, _layerURI, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_rangeName, _rangeName, skipNullOrEmptyValue: false);
      jObject.AddCIMObjectProperty(_json_property_currentRange, _currentRange, settings);
      // Written as the member name via ToString and read back by TrySetEnumMember. Renaming a
      // RangeRelation member changes the JSON, while the binary form keeps the number. A value
      // with no named member is written as its digits.
      jObject[_json_property_currentRangeRelation] = _currentRangeRelation.ToString();
      jObject.AddValueProperty(_json_property_isExclusion, _isExclusion, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
      jObject.TrySetSimpleMember(_json_property_rangeName, ref _rangeName);
      jObject.TrySetCIMObjectMember(_json_property_currentRange, ref _currentRange, settings);
      jObject.TrySetEnumMember(_json_property_currentRangeRelation, ref _currentRangeRelation);
      jObject.TrySetSimpleMember(_json_property_isExclusion, ref _isExclusion);
    }

    //Returning a concrete type here because we don't want to expose the JObject outside of CIM
    public static CIMLayerRange FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMLayerRange>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMLayerRange Clone() { return ProJsonUtils.Clone<CIMLayerRange>(this); }
    #endregion JSON

    #region Binary
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _layerURI = (string)BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _rangeName = (string)BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast yields null instead of throwing when the stored object is not a CIMRange.
      _currentRange = BinaryUtil.ReadCIMObject(reader) as CIMRange;
      // The enum is stored as its underlying Int32, matching Convert.ToInt32 in Serialize.
      // Renumbering RangeRelation members changes what existing data decodes to. The cast accepts
      // any integer without checking that it names a member.
      _currentRangeRelation = (RangeRelation)reader.ReadInt32();
      _isExclusion = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // The GUID goes out only at the outermost level, and base gets false so it adds none of its
      // own before its fields.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_rangeName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_currentRange, writer);
      // Convert.ToInt32 yields the enum's underlying number, which BinaryWriter writes as four
      // little-endian bytes.
      writer.Write(System.Convert.ToInt32(_currentRangeRelation));
      BinaryUtil.WriteVariantBool(_isExclusion, writer);
    }
    #endregion
  }
}
