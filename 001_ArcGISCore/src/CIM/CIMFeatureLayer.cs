/*
 * Adds no members to CIMGeoFeatureLayerBase; each XML, JSON and binary override only delegates to
 * the base class, so all persisted state comes from there. What this type adds is its own static
 * CLSID, written ahead of the base fields in binary output, and typed FromJson and Clone entry
 * points.
 */
using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMFeatureLayer : 
    CIMGeoFeatureLayerBase
  {
    #region Xml
    /// <summary>
    /// The result is whatever the base class reports; this type consumes no elements of its own.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion

    #region Json

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    public static CIMFeatureLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFeatureLayer>(json, settings);
    }
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMFeatureLayer Clone()
    {
      return ProJsonUtils.Clone<CIMFeatureLayer>(this);
    }
    #endregion

/// <summary>CLSID used to persist an instance of this class.</summary>
    internal static Guid CLSID { get; } = new Guid(new byte[16] { 182, 111, 219, 37, 80, 225, 19, 78, 174, 206, 57, 48, 241, 245, 203, 193 });

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// The GUID marks the stream as this concrete type; passing false to the base keeps the base
    /// class from writing a second GUID.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
    }
    #endregion
  }
}
