using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;

namespace ArcGIS.Core.CIM
{  
   /// <summary>
   /// A base class for information about how a <see cref="CIMRenderer"/> ( <see cref="CIMUniqueValueRenderer"/>,<see cref="CIMClassBreaksRenderer"/>, <see cref="CIMProportionalRenderer"/> ) is \"authored\". 
   /// </summary>
  public abstract class CIMRendererAuthoringInfo : CIMObject
  {
    #region Constructors

    /// <summary>
    /// The constructor is protected because the class is abstract and only subclasses create
    /// instances.
    /// </summary>
    protected CIMRendererAuthoringInfo()
    {
    }
    #endregion

    #region IXmlIO implementation

    /// <summary>
    /// XmlReader extension method. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="reader">The XmlReader object.</param>
    /// <returns>bool. False if the reader is not at the right position to read the CIM Class,
    /// true otherwise.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // check the base class
      if (base.ReadXmlElement(reader))
        return true;

      // No authoring-level XML elements exist, so anything the base rejects is passed back to the
      // derived class.
      return false;
    }

    /// <summary>
    /// XmlWriter extension method. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="writer">The XmlWriter object</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // xml all our base class properties
      base.WriteXmlElements(writer);
    }

    #endregion

    #region IJSonIO implementation

    /// <summary>
    /// Json Serialization. Nested CIM Classes need to override the method if they contain
    /// Properties and their values must be stored as compatible CIM JSON.
    /// </summary>
    /// <param name="jObject">The JSON object representing the class</param>
    /// <param name="settings">The serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // serialize our base class properties
      base.Serialize(jObject, settings);
    }

    /// <summary>
    /// Json Deserialization. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="jObject">The JSON object representing the class</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // deserialize our base class
      base.Deserialize(jObject, settings);
    }
    #endregion

    #region IBinaryIO implementation

    /// <summary>
    /// Binary deserialization for this instance.
    /// </summary>
    /// <param name="reader"></param>
    internal override void Deserialize(BinaryReader reader)
    {
      // deserialize the base class
      base.Deserialize(reader);
    }

    /// <summary>
    /// Binary serialization for this instance.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="writeCLSID">(Optional) Indicates if the CLSID is to be written.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // write our base class
      base.Serialize(writer, false);
    }
    #endregion

  }
}
