using System.Xml;
using System.Linq;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Abstract base for the display settings held by an ENC layer; it adds no members, so every
  /// format defers entirely to CIMObject.
  /// </summary>
  public  abstract class CIMENCDisplaySettings : CIMObject
  {
    #region Constructors
    protected CIMENCDisplaySettings()
  	{
      // AbstractCoClass
    }
    #endregion
    #region ReadOnly

    #endregion
    #region XML Element Names

    #endregion
    #region JSON Property Names

    #endregion
    #region Protected/Internal Methods


    #region Xml
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // With no elements of its own, anything the base does not take is rejected.
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      
      return false;
    }
    
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion
    #region JSON
    /// <summary>
    /// Serializes the object to JSON
    /// </summary>
    /// <param name="jObject">The JObject to serialize the object to</param>
    /// <param name="settings">The serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }
    
    /// <summary>
    /// Deserializes the object from the JSON
    /// </summary>
    /// <param name="jObject">The JObject to deserialize the object from</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
    
    #endregion
    
    #region Internal Methods

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      
    }

    /// <summary>
    /// No identifier is written at this level even when writeCLSID is true; any identifier comes
    /// from a concrete subtype, and the base is always called with false.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
      
    }
    #endregion


    #endregion
    #endregion
  }
}
