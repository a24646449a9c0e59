/*
 * Abstract base for callout leaders that adds no fields: every XML, JSON and binary override only
 * forwards to CIMObject, so a leader subclass serializes the shared base state and then its own
 * geometry.
 */
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Specifies a callout leader.
  /// </summary>
  public abstract class CIMLeader : CIMObject
  {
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

    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
    #endregion

    #region BinarySerialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Ignores writeCLSID and always passes false, so no identifier is written at this level; a
    /// concrete subclass writes its own CLSID before calling here.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
    }
    #endregion

   }
}
