using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.CIM
{
  /// <summary>Info containing GeographyLevelId and item ids in UATable api for each candidate.</summary>
  public class CIMBANeighboringGeographyInfo : CIMObject
  {
    private const string _xml_element_GeographyLevelId = @"GeographyLevelId";
    private const string _xml_element_ItemIds = @"ItemIds";
    private const string _json_property_geographyLevelId = @"geographyLevelId";
    private const string _json_property_itemIds = @"itemIds";
    private string _geographyLevelId;
    private string[] _itemIds;
    /// <summary>Geography level id string</summary>
    public string GeographyLevelId
    {
      get { return _geographyLevelId; }
      set
      {
        _geographyLevelId = value;
        RaisePropertyChanged(_xml_element_GeographyLevelId);
      }
    }
    /// <summary>Ids of neighboring geographies</summary>
    public string[] ItemIds
    {
      get { return _itemIds; }
      // The setter keeps the caller's array reference. Later changes to that array's elements
      // alter this object without raising change notification.
      set
      {
        _itemIds = value;
        RaisePropertyChanged(_xml_element_ItemIds);
      }
    }
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_GeographyLevelId)
      {
        _geographyLevelId = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ItemIds)
      {
        // ItemIds is read as a simple string array element. WriteXmlElements pairs this with
        // WriteArrayElement, so both sides must use the same array format.
        _itemIds = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      return false;
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_GeographyLevelId, _geographyLevelId);
      writer.WriteArrayElement(_xml_element_ItemIds, _itemIds);
    }
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_geographyLevelId, _geographyLevelId, true);
      // The array goes through the simple-array helper, and TrySetSimpleArrayMember reads it back
      // in Deserialize. Changing one form means changing the other.
      jObject.AddSimpleArrayProperty(_json_property_itemIds, _itemIds);
    }
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_geographyLevelId, ref _geographyLevelId);
      jObject.TrySetSimpleArrayMember(_json_property_itemIds, ref _itemIds);
    }
    /// <summary>Initializes a new instance of the <see cref="CIMBANeighboringGeographyInfo"/> class from the given JSON string.</summary>
    /// <param name="json">
    /// The JSON representation of a CIMBANeighboringGeographyInfo instance.  This JSON must only be a single CIMBANeighboringGeographyInfo, and 
    /// not a base class or any other derived type.
    /// </param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <remarks>Throws ArgumentException if the JSON is "$type": CIMBANeighboringGeographyInfo</remarks>
    public static CIMBANeighboringGeographyInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBANeighboringGeographyInfo>(json, settings);
    }
    /// <summary>
    /// Serializes the current instance as a JSON string.  Any properties whose value is null or the default value will be omitted.
    /// </summary>
    /// <param name="settings">The JSON serialization settings.</param>
    /// <returns>A JSON string representation of the object.</returns>
    /// <remarks>
    /// WARNING: Care should be taken when passing the resulting string to any CIM SetDefinition (or similar) methods, as those methods may not
    /// correctly interpret the default values for any omitted properties.  For general serialization, however, it is often what is desired.
    /// If you prefer a serialized string to include default values, use the JsonSerializationSettings with <paramref name="settings"/>
    /// and set IncludeDefaultValues to true.
    /// </remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMBANeighboringGeographyInfo Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    /// <summary>
    /// Identifies this type in binary streams, and it must stay fixed for stored data to load.
    /// Serialize writes it, and Deserialize starts after it.
    /// </summary>
    internal static System.Guid CLSID { get; } = new Guid(324090846, (ushort)13162, (ushort)19455, 179, 139, 66, 146, 176, 53, 185, 216);
    /// <summary>
    /// The read order must match Serialize: the level id first, then the string array. Any change
    /// to the order shifts every following byte.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _geographyLevelId = reader.ReadString(ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _itemIds = reader.ReadStringArray();
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        CLSID.WriteGuid(writer);
      }
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_geographyLevelId, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // WriteSimpleArray is paired with ReadStringArray in Deserialize, so the two helpers must
      // share one array layout.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_itemIds, writer);
    }
  }
}
