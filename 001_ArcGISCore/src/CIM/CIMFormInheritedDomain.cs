/*
 * Adds no data to its form-domain base, and every XML, JSON and binary method only forwards to the
 * base. The one thing that sets it apart in a binary stream is its own type GUID, which is written
 * ahead of the base data.
 */
namespace ArcGIS.Core.CIM
{
  public  class CIMFormInheritedDomain : CIMFormDomain
  {
    internal static System.Guid CLSID => new System.Guid(0x12BC120D, (ushort) 0x8131, (ushort) 0x4FDF, (byte) 0xB8, (byte) 0x0F, (byte) 0x5A, (byte) 0x7D, (byte) 0xCA, (byte) 0xE7, (byte) 0x86, (byte) 0x99);

    /// <summary>
    /// Equivalent to returning the base result directly, because no element name is claimed at this
    /// level.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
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

    public static CIMFormInheritedDomain FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormInheritedDomain>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    /// <returns></returns>
    public CIMFormInheritedDomain Clone()
    {
      return ProJsonUtils.Clone<CIMFormInheritedDomain>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// With writeCLSID true, this type's GUID is written and the base is told not to write one, so
    /// the stream holds this GUID followed only by base data.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
    }

    public CIMFormInheritedDomain()
    {
    }

  }

}
