/*
 * Defines a graphic element type that adds no data of its own: every XML, JSON and binary override
 * hands straight to CIMGraphicElement, so its persisted content is exactly the base element's. In
 * binary form the only addition is this type's own CLSID, written ahead of the base fields.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Define a geometry shape with an attached video player that synchronizes playback and time with the map.
  /// </summary>
  public class CIMVideoGraphicElement : CIMGraphicElement
  {
    #region XML Declarations
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion
    #region Json Declarations
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Hides the base FromJson so callers get this type back instead of the base type; JsonUtils
    /// builds the instance from the JSON text.
    /// </summary>
    public new static CIMVideoGraphicElement FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVideoGraphicElement>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMVideoGraphicElement Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion
    #region Core Declarations
    internal new static System.Guid CLSID { get; } = new Guid(3728276548U, 11565, 16517, 158, 190, 34, 11, 30, 29, 113, 219);

    /// <summary>
    /// Parameterless constructor.
    /// </summary>
    public CIMVideoGraphicElement() { }

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Writes this type's GUID once, then passes false so the base class does not write its own
    /// GUID as well. Deserialize reads no GUID, so a reader must already be positioned past it when
    /// it calls in.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
    }
    #endregion

  }
}
