/*
 * Holds three settings of a profile obstacle (a flag for showing penetrating parts, an obstacle
 * layer name and a symbol substitution mode) and moves them between XML, JSON and a binary stream.
 * Each format path first hands off to the CIMObject base and then handles these three fields, so
 * base data comes before them in every format. The binary reader and writer must agree on field
 * order: bool, character-counted string, then the enum as a 32-bit integer. Property setters raise
 * change notifications named after the XML element constants.
 */
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Profile obstacle
  /// </summary>
  public class CIMProfileObstacle : CIMObject
  {
    #region XML Element Names
    /// <summary>
    /// These XML names also serve as the property-change names in the setters, so renaming one
    /// changes both the XML tag and the notification.
    /// </summary>
    private const string _xml_element_ShowPenetrating = "ShowPenetrating";
    private const string _xml_element_ObstacleLayerName = "ObstacleLayerName";
    private const string _xml_element_SymbolSubstitutionType = "SymbolSubstitutionType";
    #endregion XML Element Names

    #region XML Elements De/Serialization
    // Auto-generated method to read xml element(s) and set the corresponding properties of a CIMProfileObstacle
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, and only when it declines are this
      // class's three names tried; returning false tells the caller the element was not recognized
      // here.
      if (base.ReadXmlElement(reader)) { return true; }
      if (reader.Name == _xml_element_ShowPenetrating) { _showPenetrating = reader.ReadBasicElement<bool>(); return true; }
      if (reader.Name == _xml_element_ObstacleLayerName) { _obstacleLayerName = reader.ReadBasicElement<string>(); return true; }
      if (reader.Name == _xml_element_SymbolSubstitutionType) { _symbolSubstitutionType = reader.ReadBasicElement<ProfileObstacleSymbolSubstitutionType>(); return true; }
      return false;
    }

    // Auto-generated method to write the xml element(s) of a CIMProfileObstacle
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first and these three follow in a fixed order.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ShowPenetrating, _showPenetrating, false);
      writer.WriteElement(_xml_element_ObstacleLayerName, _obstacleLayerName, false);
      writer.WriteElement(_xml_element_SymbolSubstitutionType, _symbolSubstitutionType, false);
    }
    #endregion XML Elements De/Serialization

    #region JSON Property Names
    /// <summary>
    /// The JSON names are the camelCase forms of the XML element names.
    /// </summary>
    private const string _json_property_showPenetrating = "showPenetrating";
    private const string _json_property_obstacleLayerName = "obstacleLayerName";
    private const string _json_property_symbolSubstitutionType = "symbolSubstitutionType";
    #endregion JSON Property Names

    #region JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The nullable true passed here equals the field's initial value of true.
      jObject.AddValueProperty(_json_property_showPenetrating, _showPenetrating, new bool?(true), settings);
      jObject.AddValueProperty(_json_property_obstacleLayerName, _obstacleLayerName, true);
      // The enum is always written by calling ToString, so JSON holds the member name rather than
      // its number.
      jObject[_json_property_symbolSubstitutionType] = _symbolSubstitutionType.ToString();
    }
    #endregion JSON Serialization

    #region JSON Deserialization
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each member is written straight into its field through ref, bypassing the property
      // setters, so loading raises no change notifications.
      jObject.TrySetSimpleMember(_json_property_showPenetrating, ref _showPenetrating);
      jObject.TrySetSimpleMember(_json_property_obstacleLayerName, ref _obstacleLayerName);
      jObject.TrySetEnumMember<ProfileObstacleSymbolSubstitutionType>(_json_property_symbolSubstitutionType, ref _symbolSubstitutionType);
    }

    /// <summary>
    /// Deserialize a CIM object from its JSON string representation.
    /// </summary>
    /// <param name="json">JSON to deserialize from.</param>
    /// <param name="settings">Settings to tailor the deserialization.</param>
    /// <returns/>
    public static CIMProfileObstacle FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMProfileObstacle>(json, settings);
    }
    #endregion JSON Deserialization

    #region ToJson
    /// <summary>
    /// Serializes a CIM object to its JSON string representation.
    /// </summary>
    /// <param name="settings">Settings to tailor the serialization.</param>
    /// <returns>Returns the JSON string representation of the CIM object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion ToJson

    #region Clone
    /// <summary>
    /// Create a deep copy of this CIMProfileObstacle
    /// </summary>
    /// <returns></returns>
    public CIMProfileObstacle Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion Clone

    #region Binary Deserialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The read order must mirror the binary Serialize method exactly: base data, then the bool,
      // then the character-counted string, then the enum.
      _showPenetrating = BinaryUtil.ReadVariantBool(reader, true);
      _obstacleLayerName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The cast does no range check, so any stored Int32 becomes the enum value as is.
      _symbolSubstitutionType = (ProfileObstacleSymbolSubstitutionType)reader.ReadInt32();
    }
    #endregion Binary Deserialization

    #region Binary Serialization
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the type GUID; base.Serialize gets false so no second GUID
      // is placed ahead of the base fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteVariantBool(_showPenetrating, writer);
      BinaryUtil.WriteString(_obstacleLayerName, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 yields the enum's underlying integer, which matches the ReadInt32 used
      // when loading.
      writer.Write(System.Convert.ToInt32(_symbolSubstitutionType));
    }
    #endregion Binary Serialization

    #region Private Members
    private string _obstacleLayerName;
    /// <summary>
    /// Starts as true, so a new obstacle shows penetrating parts until it is set otherwise.
    /// </summary>
    private bool _showPenetrating = true;
    /// <summary>
    /// Identifies this type in the binary stream and is written ahead of the fields when writeCLSID
    /// is true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(3122597803, 37160, 17182, 165, 46, 22, 42, 2, 190, 67, 201);
    /// <summary>
    /// Left unassigned, so it starts at the enum's zero value.
    /// </summary>
    private ProfileObstacleSymbolSubstitutionType _symbolSubstitutionType;
    #endregion Private Members

    public bool ShowPenetrating
    {
      get { return _showPenetrating; }
      set { _showPenetrating = value; RaisePropertyChanged(_xml_element_ShowPenetrating); }
    }

    public string ObstacleLayerName
    {
      get { return _obstacleLayerName; }
      set { _obstacleLayerName = value; RaisePropertyChanged(_xml_element_ObstacleLayerName); }
    }

    public ProfileObstacleSymbolSubstitutionType SymbolSubstitutionType
    {
      get { return _symbolSubstitutionType; }
      set { _symbolSubstitutionType = value; RaisePropertyChanged(_xml_element_SymbolSubstitutionType); }
    }
  }
}
