/*
 * Concrete legend patch that adds no fields of its own. Every format method defers to
 * CIMLegendPatch, and the only extra data is its CLSID, written in binary form ahead of the base
 * fields. It also provides typed FromJson and Clone entry points for this class.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System;

namespace ArcGIS.Core.CIM
{
  public class CIMLineLegendPatch : CIMLegendPatch
  {
    public CIMLineLegendPatch()
    {
    }

    #region CIMObject

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {

      // The GUID must be written here because CIMLegendPatch writes none. The binary form is then
      // this marker, the CIMObject fields and the geometry URI, in that order.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
    }

    #endregion

    #region Xml

    /// <summary>
    /// Returns the base result, since this type has no XML elements of its own.
    /// </summary>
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

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    public static CIMLineLegendPatch FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLineLegendPatch>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMLineLegendPatch Clone()
    {
      return ProJsonUtils.Clone<CIMLineLegendPatch>(this);
    }

    #endregion
    #region Internal

    /// <summary>
    /// This marker identifies this concrete type at the start of its binary data.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("516CEF0C-2EFE-4BB8-884D-7F205DD894F8");

    #endregion
  }
}
