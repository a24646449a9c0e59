using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Abstract root for symbols. It adds no fields, and every override only forwards to CIMObject,
  /// so it leaves all three formats unchanged. A field added here needs code in each of the six
  /// methods, and it would come ahead of subclass data.
  /// </summary>
  public abstract class CIMSymbol : CIMObject
  {

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMSymbol"/> class.
    /// </summary>
    protected CIMSymbol()
    {
    }
    #endregion


    #region Xml Serialization

    /// <summary>
    /// Reads the CIMSymbol xml using a XMLReader.
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;

      return false;
    }
            
    /// <summary>
    /// Writes the contents of the CIMSymbol xml using an XMLWriter
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    #endregion

    #region Json Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize( JObject jObject,  JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    #endregion

    #region Binary Serialization

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // writeCLSID is ignored, and the base is told not to write a class id.
      base.Serialize(writer, false);
    }
    #endregion
  }
}
