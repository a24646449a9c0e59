/*
 * Holds a named network travel mode together with its source type and the URI of the layer it came
 * from, and moves these four values through XML, JSON and a binary stream. Each format has a
 * reader and a writer that first hand off to the base class and then handle the same four fields
 * in the same order: Name, SourceType, SourceLayerURI, TravelMode. Property setters raise change
 * notifications, while every reader assigns the backing fields directly, so loading raises none.
 * The binary reader and writer must keep the same field order, because values are read back by
 * position alone.
 */
namespace ArcGIS.Core.CIM
{
  public class CIMNetworkTravelModeDefinitionContext : CIMObject
  {
    #region fields
    //xml element names
    const string _xml_element_Name = "Name";
    const string _xml_element_SourceType = "SourceType";
    const string _xml_element_SourceLayerURI = "SourceLayerURI";
    const string _xml_element_TravelMode = "TravelMode";

    //json object property names
    const string _json_property_name = "name";
    const string _json_property_sourceType = "sourceType";
    const string _json_property_sourceLayerURI = "sourceLayerURI";
    const string _json_property_travelMode = "travelMode";

    private string _name;
    private NetworkTravelModeSourceType _sourceType;
    private string _sourceLayerURI;
    private CIMNetworkTravelModeDefinition _travelMode;

    /// <summary>
    /// Type identifier written ahead of the object's binary data when Serialize is called with
    /// writeCLSID true; because it ends up in stored output, it has to stay fixed.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1570027933u, 57320, 17136, 175, 177, 61, 165, 161, 33, 66, 88);

    #endregion

    #region properties

        /// <summary>
    /// The name of the travel mode.
    /// </summary>
    public string Name
    {
      get { return _name; }
      set { _name = value;
        RaisePropertyChanged(_xml_element_Name); }
    }

    /// <summary>
    /// The travel mode source type.
    /// </summary>
    public NetworkTravelModeSourceType SourceType
    {
      get { return _sourceType; }
      set { _sourceType = value;
        RaisePropertyChanged(_xml_element_SourceType); }
    }

    /// <summary>
    /// The URI to the network dataset layer source from where the travel mode was derived.
    /// </summary>
    public string SourceLayerURI
    {
      get { return _sourceLayerURI; }
      set { _sourceLayerURI = value;
        RaisePropertyChanged(_xml_element_SourceLayerURI); }
    }

    /// <summary>
    /// The network travel mode definition.
    /// </summary>
    public CIMNetworkTravelModeDefinition TravelMode
    {
      get { return _travelMode; }
      // Only assigning a different definition raises the change; edits made inside the existing
      // definition object do not pass through this setter.
      set { _travelMode = value;
        RaisePropertyChanged(_xml_element_TravelMode); }
    }
#endregion

    #region methods

#pragma warning disable 1591

  /// <summary>
  /// Called once per child element. It returns true when this class or the base consumed the
  /// element, and false so the caller can deal with an unrecognised name. Matching is an exact,
  /// case-sensitive comparison with reader.Name.
  /// </summary>
  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;

    if(reader.Name == _xml_element_Name)
    { 
      // Assigns the field rather than the property, so reading raises no property-changed events.
      _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
      return true;
    }
    if(reader.Name == _xml_element_SourceType)
    { 
      _sourceType = XmlReaderExtensions.ReadBasicElement<NetworkTravelModeSourceType>(reader);
      return true;
    }
    if(reader.Name == _xml_element_SourceLayerURI)
    { 
      _sourceLayerURI = XmlReaderExtensions.ReadBasicElement<string>(reader);
      return true;
    }
    if(reader.Name == _xml_element_TravelMode)
    { 
      // TravelMode is a nested CIM object, so it goes through ReadCIMElement rather than the
      // basic-value reader.
      _travelMode = XmlReaderExtensions.ReadCIMElement<CIMNetworkTravelModeDefinition>(reader);
      return true;
    }
    return false;
  }
		
  /// <summary>
  /// Writes the base elements first, then the four fields in a fixed order. ReadXmlElement matches
  /// by name, so order does not matter for reading, but it does shape the output.
  /// </summary>
  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);
    XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
    XmlWriterExtensions.WriteElement<NetworkTravelModeSourceType>(writer, _xml_element_SourceType, _sourceType, false);
    XmlWriterExtensions.WriteElement<string>(writer, _xml_element_SourceLayerURI, _sourceLayerURI, false);
    XmlWriterExtensions.WriteElement<CIMNetworkTravelModeDefinition>(writer, _xml_element_TravelMode, _travelMode, false);
  }

internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
{
  base.Serialize(jObject, settings);
  ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
  // The enum is stored as the string from ToString, which is the member name for a defined value
  // and the number for an undefined one.
  jObject[_json_property_sourceType] = _sourceType.ToString();
  ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_sourceLayerURI, _sourceLayerURI, true);
  ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_travelMode, _travelMode, settings);
}

/// <summary>
/// Each helper receives the field by ref so it can assign it in place, and the enum key is paired
/// with the string form written by Serialize.
/// </summary>
internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
{
  base.Deserialize(jObject, settings);
  ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
  ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<NetworkTravelModeSourceType>(jObject, _json_property_sourceType, ref _sourceType);
  ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_sourceLayerURI, ref _sourceLayerURI);
  ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMNetworkTravelModeDefinition>(jObject, _json_property_travelMode, ref _travelMode, settings);
}
/// <summary>Create an instance of this type from JSON.</summary>
    /// <param name="json">The JSON to deserialize.</param>
    /// <param name="settings">Specify how errors in CIM JSON deserialization should be handled.</param>
public static CIMNetworkTravelModeDefinitionContext FromJson(string json, JsonDeserializationSettings settings = null)
{
  return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMNetworkTravelModeDefinitionContext>(json, settings);
}
/// <summary>Serialize this instance to a JSON string.</summary>
    /// <param name="settings">Specify how errors in CIM serialization should be handled.</param>
public override string ToJson(JsonSerializationSettings settings = null)
{
  return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
}
/// <summary>
/// Returns a new instance from the shared clone helper, typed as this class so callers need no
/// cast.
/// </summary>
public CIMNetworkTravelModeDefinitionContext Clone()
{
  return ProJsonUtils.Clone<CIMNetworkTravelModeDefinitionContext>(this);
}
/// <summary>
/// Reads the fields in exactly the order Serialize writes them. The CLSID is not read here, so the
/// reader must already be past it when this runs.
/// </summary>
internal override void Deserialize(System.IO.BinaryReader reader)
{
  base.Deserialize(reader);
  _name = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
  // The stored Int32 is cast straight back to the enum without checking that it names a defined
  // member.
  _sourceType = (NetworkTravelModeSourceType)reader.ReadInt32();
  _sourceLayerURI = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
  // The as-cast yields null instead of throwing when the stored object is not a
  // CIMNetworkTravelModeDefinition.
  _travelMode = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMNetworkTravelModeDefinition;
}
internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
{
  // Only the outermost call writes the GUID; base.Serialize gets false so the base part adds no
  // second identifier.
  if (writeCLSID) ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
  base.Serialize(writer, false);
  ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_name, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
  // Convert.ToInt32 writes the enum's numeric value, which matches the ReadInt32 in Deserialize.
  writer.Write(System.Convert.ToInt32(_sourceType));
  ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_sourceLayerURI, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
  ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_travelMode, writer);
}
#pragma warning restore
    #endregion
}
}
