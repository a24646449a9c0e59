/*
 * Abstract base for grid label templates that adds no values of its own; each XML, JSON and binary
 * method only forwards to CIMObject.
 */
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMGridLabelTemplate : CIMObject
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      return base.ReadXmlElement(reader);
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    #endregion

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Passes writeCLSID false to the base whatever the argument and writes no identifier itself,
    /// so any identifier in the stream must come from a derived class's Serialize.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, writeCLSID: false);
    }

    #endregion
  }

}
