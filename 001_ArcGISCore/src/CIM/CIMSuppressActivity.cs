using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using JsonReader = Newtonsoft.Json.JsonReader;
using JsonWriter = Newtonsoft.Json.JsonWriter;

namespace ArcGIS.Core.CIM
{
  ///<summary>Describes an activity to suppress input events after a specified time.</summary>
  public class CIMSuppressActivity : CIMActivity
  {
    /// <summary>
    /// Reads the XML elements of the CIM type.
    /// </summary>
    /// <param name="reader">The XmlReader instance.</param>
    /// <returns>
    ///   <c>true</c> if current CIM element is consumed; otherwise, <c>false</c>.
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element, so shared CIMActivity elements are
      // consumed there. This class adds no elements of its own.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      // Returning false hands an element this type does not recognize back to the caller.
      return false;
    }

    /// <summary>
    /// Specify the order of XML serialization
    /// </summary>
    /// <param name="writer">The XmlWriter instance.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Only the inherited elements are written. Any element added here later must also be read in
      // ReadXmlElement, or it will not survive a round trip.
      base.WriteXmlElements(writer);
    }

    /// <summary>
    /// Serializes the specified JSON object. (non-public method)
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <param name="settings">The JSON serialization settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    /// <summary>
    /// Deserializes the specified JSON object. (non-public method)
    /// </summary>
    /// <param name="jObject">The JSON object.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Reads the object from a serialized JSON string representation.
    /// </summary>
    /// <param name="json">The JSON string representation.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <returns>The de-serialized object of this type.</returns>
    public static CIMSuppressActivity FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMSuppressActivity>(json, settings);
    }

    /// <summary>
    /// Converts the object into its serialized JSON string representation.
    /// </summary>
    /// <param name="settings">The JSON serialization settings.</param>
    /// <returns>The serialized JSON string representation.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Makes a copy of the object.
    /// </summary>
    /// <returns>A deep copy of the object.</returns>
    public CIMSuppressActivity Clone()
    {
      // The copy is made through JSON, so only state written by Serialize(JObject) and read by
      // Deserialize(JObject) carries over to the clone.
      return ProJsonUtils.Clone<CIMSuppressActivity>(this);
    }

    /// <summary>
    /// Reads the byte stream of the CIM type.
    /// </summary>
    /// <param name="reader">The BinaryReader instance, which contains the content of the byte stream.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Writes the CIM type to a byte stream.
    /// </summary>
    /// <param name="writer">The destination BinaryWriter type that receives the byte stream.</param>
    /// <param name="writeCLSID">Specify if the class identifier (CLSID) values are to be written in the output byte stream.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written once, ahead of the payload, and only when the caller asks for it. The
      // base is called with false so no second identifier lands inside the same object.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // for for now, assume all CIM object properties are packed into
      // a single byte stream. Currently we do not have mixed combination
      // of byte stream and properties.
      base.Serialize(writer, false);
    }

    #region properties implementation

    #endregion properties implementation

    #region construtor implementations

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMSuppressActivity"/> class.
    /// </summary>
    public CIMSuppressActivity()
    {
    }

    #endregion construtor implementations

    /// <summary>
    /// The internal unique class identifier (CLSID) for byte stream read/write purpose
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("E35A5D8E-BFB5-4D59-9F6A-5106A61F5D11");
  }
}
