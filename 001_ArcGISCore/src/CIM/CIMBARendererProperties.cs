/*
 * An abstract renderer-properties base that adds no fields of its own: each XML, JSON and binary
 * override only forwards to the CIMObject base, so serialized data passes through unchanged.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>Renderer properties derived object for a diagram with BTAs.</summary>
  public abstract class CIMBARendererProperties : CIMObject
  {
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      // Returning false reports that the current element is not recognised at this level.
      return false;
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // False is passed whatever writeCLSID is, so this class never writes a CLSID itself.
      base.Serialize(writer, false);
    }
  }
}
