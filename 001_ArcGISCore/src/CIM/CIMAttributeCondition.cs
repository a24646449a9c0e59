/*
 * Describes a condition given by a single where-clause string, layered on CIMCondition. The string
 * moves through XML, JSON and binary forms after the base's own data. The property setter raises a
 * change notification named after the XML element, while every loader writes the field directly
 * and raises none.
 */
#nullable disable

using System;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Realtime;
using Path = ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.Path;
using Polygon = ArcGIS.Core.Geometry.Polygon;

namespace ArcGIS.Core.CIM
{ 
public class CIMAttributeCondition : CIMCondition
{
  #region CIM to CLR XML serialization and deserialization

  private const string _xml_element_WhereClause = "WhereClause";

  // Simple Properties
  private string _whereClause;

  /// <summary>
  /// Stored as given; this class does not check the text, so an empty or null clause is kept as it
  /// is.
  /// </summary>
  public string WhereClause
  {
    get => _whereClause;
set
    {
      _whereClause = value;
      RaisePropertyChanged(_xml_element_WhereClause);
    } 
  }

  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;

    if (reader.Name == _xml_element_WhereClause)
    {
      _whereClause =  reader.ReadBasicElement<string>();
      return true;
    }
    return false;
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);

    writer.WriteElement(_xml_element_WhereClause, _whereClause, false);
  }
  #endregion


  #region CIM to CLR JSON serialization and deserialization

  private const string _json_property_whereClause = "whereClause";


  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);
    // Unlike the other members of these classes, the string goes through AddValueProperty with
    // true and no settings argument.
    jObject.AddValueProperty(_json_property_whereClause, _whereClause, true);
  }

  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);
    jObject.TrySetSimpleMember(_json_property_whereClause, ref _whereClause);
  }

  public static CIMAttributeCondition FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMAttributeCondition>(json, settings);

  public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
  #endregion

  public CIMAttributeCondition Clone()
  {
    return ProJsonUtils.Clone<CIMAttributeCondition>(this);
  }

  #region CIM to CLR Binary Data serialization and deserialization

  /// <summary>
  /// Hides the base's CLSID so that binary data can name this condition type.
  /// </summary>
  internal new static System.Guid CLSID { get; } = new System.Guid(2240468889U, 54847, 18330, 183, 151, 237, 46, 66, 27, 91, 31);

  internal override void Deserialize(System.IO.BinaryReader reader)
  {
    base.Deserialize(reader);
    // Deserialize and Serialize must name the same StringSizeType, CharacterCount here. Otherwise
    // the size is read in different units from the ones it was written in.
    _whereClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
  }

  internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
  {
    if (writeCLSID)
      BinaryUtil.WriteGuid(CLSID, writer);

    base.Serialize(writer, false);
    BinaryUtil.WriteString(_whereClause, writer, BinaryUtil.StringSizeType.CharacterCount);
  }
  #endregion

}

}
