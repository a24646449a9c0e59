/*
 * Abstract base for point cloud algorithm objects that adds no fields; every serialization
 * override only forwards to CIMObject.
 */
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMPointCloudAlgorithm : CIMObject
  {
    #region Fields
    #endregion Fields

    #region Properties
    #endregion Properties

    #region IO
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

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

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Passes false to the base and writes no CLSID itself, even when writeCLSID is true. A
    /// concrete subclass has to write its own identifier before calling this.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
    }
    #endregion IO
  }
}
