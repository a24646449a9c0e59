/*
 * Represents an annotation sub-layer that adds no state to CIMSubLayerBase. Every XML, JSON and
 * binary override only calls the base. What the class adds is its typed FromJson, ToJson and Clone
 * entry points and its own CLSID, so binary data written from it carries this type's identifier
 * rather than the base's.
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
public class CIMAnnotationSubLayer : CIMSubLayerBase
{
  #region CIM to CLR XML serialization and deserialization

  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;

    // Returns false for any element the base did not claim, because this class has no elements of
    // its own.
    return false;
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);
  }
  #endregion


  #region CIM to CLR JSON serialization and deserialization


  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);
  }

  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);
  }

  public static CIMAnnotationSubLayer FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMAnnotationSubLayer>(json, settings);

  public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
  #endregion

  public CIMAnnotationSubLayer Clone()
  {
    return ProJsonUtils.Clone<CIMAnnotationSubLayer>(this);
  }

  #region CIM to CLR Binary Data serialization and deserialization

  /// <summary>
  /// Written ahead of the base data only when Serialize gets writeCLSID true. Deserialize reads no
  /// identifier.
  /// </summary>
  internal new static System.Guid CLSID { get; } = new System.Guid(2680332352U, 705, 17062, 131, 229, 42, 244, 10, 197, 81, 201);

  internal override void Deserialize(System.IO.BinaryReader reader)
  {
    base.Deserialize(reader);
  }

  internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
  {
    if (writeCLSID)
      BinaryUtil.WriteGuid(CLSID, writer);

    base.Serialize(writer, false);
  }
  #endregion

}

}
