/*
 * A concrete relate-info type with no members of its own. Each override only forwards to
 * CIMRelateInfoBase, so its XML, JSON and binary content is exactly the base data. What sets it
 * apart is its type: FromJson and Clone return CIMRelateInfo, and in binary its own GUID is
 * written ahead of the base data.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMRelateInfo : CIMRelateInfoBase
  {
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Nothing is handled here, so any element the base class rejects is reported as not handled.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    public static CIMRelateInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRelateInfo>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMRelateInfo Clone()
    {
      return ProJsonUtils.Clone<CIMRelateInfo>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// base.Serialize gets false, so the base class adds no GUID after this one.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
    }

    internal static System.Guid CLSID { get; } = new System.Guid(2753673652U, (ushort)33641, (ushort)17739, (byte)134, (byte)153, (byte)168, (byte)109, (byte)109, (byte)232, (byte)192, (byte)108);
  }
}
