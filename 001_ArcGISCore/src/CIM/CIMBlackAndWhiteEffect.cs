using System;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Xml; using System.IO;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a Black And White Effect for a symbol.
  /// </summary>
  /// <remarks>This effect will convert all symbols within the scope of this effect to either black or white.</remarks>
  public class CIMBlackAndWhiteEffect : CIMVisualEffect
  {
    #region XML Serialization
    /// <summary>
    /// Read an XML element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns><c>true</c> if the XML element was read; otherwise <c>false</c>.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The effect adds no elements of its own, so anything the base rejects is reported as
      // unread.
      if (base.ReadXmlElement(reader))
        return true;
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Write the XML elements
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion XML Serialization

    #region JSON Serialization
    /// <summary>
    /// Serializes the JSON.
    /// </summary>
    /// <param name="jObject">The j object.</param>
    /// <param name="settings">The settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    /// <summary>
    /// Deserialize the JSON.
    /// </summary>
    /// <param name="jObject">The j object.</param>
    /// <param name="settings">The deserialize settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Deserialize this object from JSON.
    /// </summary>
    /// <param name="json">The JSON.</param>
    /// <param name="settings">The deserialize settings.</param>
    /// <returns>The current <see cref="CIMBlackAndWhiteEffect"/>.</returns>
    public static CIMBlackAndWhiteEffect FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Omitted settings pass through as null, and JsonUtils decides how to handle that.
      return JsonUtils.FromJson<CIMBlackAndWhiteEffect>(json, settings);
    }

    /// <summary>
    /// Create a <see href="http://json.org">JSON</see> representation of the current state of this object.
    /// </summary>
    /// <param name="settings">The serialize settings.</param>
    /// <returns>A <see href="http://json.org">JSON</see> representation of the current state of this object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a new instance of the <see cref="CIMBlackAndWhiteEffect"/> class by deserializing the current object into the new instance.
    /// </summary>
    /// <returns>The new instance of the <see cref="CIMBlackAndWhiteEffect"/> class.</returns>
    public CIMBlackAndWhiteEffect Clone()
    {
      // The copy is made through a round trip to JSON, so it holds only the state that the JSON
      // serializers write.
      return ProJsonUtils.Clone<CIMBlackAndWhiteEffect>(this);
    }
    #endregion JSON Serialization

    #region Binary Serialization
    /// <summary>
    /// The CLSID
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0xFEE3A50E, 0xE002, 0x4941, 0x9C, 0x7C, 0x77, 0xCE, 0x77, 0x90, 0x2, 0xE6);

    /// <summary>
    /// Deserializes the specified <see cref="BinaryReader"/>.
    /// </summary>
    /// <param name="reader">The <see cref="BinaryReader"/>.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // The binary read expects no CLSID here, because whoever read the stream's CLSID already
      // chose this type.
      base.Deserialize(reader);

    }

    /// <summary>
    /// Serializes to the specified <see cref="BinaryWriter"/>.
    /// </summary>
    /// <param name="writer">The <see cref="BinaryWriter"/>.</param>
    /// <param name="writeCLSID">If <c>true</c>, write the CLSID to the <see cref="BinaryWriter"/>.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when this is the outermost call, before any base data, so the
      // reader can pick the type first.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false keeps every base class from writing its own CLSID, leaving exactly one type
      // marker for each object.
      base.Serialize(writer, false);
    }
    #endregion Binary Serialization
  }
}
