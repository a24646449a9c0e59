/*
 * Adds no fields to its feature layer base. Every XML, JSON and binary handler only calls the base
 * class, so the stored data is the base layer's data. The differences are the binary class
 * identifier written ahead of it and the concrete type that FromJson and Clone return.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMNitfFeatureSubLayer : CIMFeatureLayer
  {
    #region Object XML Serialization

    /// <summary>
    /// Passes on only what the base reports, so any element the base does not know comes back as
    /// false to the caller.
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
    #endregion  Object XML Serialization

    #region Object JSON Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Parsing through this method yields this subclass even though the JSON content is the same as
    /// the base layer's.
    /// </summary>
    public static CIMNitfFeatureSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMNitfFeatureSubLayer>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMNitfFeatureSubLayer Clone()
    {
      return ProJsonUtils.Clone<CIMNitfFeatureSubLayer>(this);
    }

    #endregion  Object JSON Serialization

    #region Object Internal Binary Serialization

    internal static Guid CLSID { get; } = new Guid("769066AB-E2A9-4686-B588-A6C01E80806F");

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// The only binary difference from the base is this class's CLSID, written first when
    /// writeCLSID is true; the base gets false so only one identifier appears.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);
    }
    #endregion  Object Internal Binary Serialization

  }
}
