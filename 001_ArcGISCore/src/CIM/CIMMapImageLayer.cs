using System;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Map image service layer that adds no members of its own; all state and serialization come from
  /// CIMDynamicServiceLayer.
  /// </summary>
  public class CIMMapImageLayer : CIMDynamicServiceLayer
  {
    #region XML serialization

    /// <summary>
    /// Class id written ahead of the binary payload when writeCLSID is true; changing it breaks
    /// reading of existing binary data.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("{8f9395c2-3935-41f6-9930-78a492916444}");

    /// <summary>
    /// Reads child element data from an XML element.
    /// </summary>
    /// <param name="reader">XML Reader.</param>
    /// <returns><c>True</c> if the child element was successfully read.<c>False</c> otherwise.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Every element is handled by the base chain; false marks an element that no level
      // recognises.
      if (base.ReadXmlElement(reader))
        return true;
      return false;
    }

    /// <summary>
    /// Writes child element data to an XML writer.
    /// </summary>
    /// <param name="writer">XML Writer.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion XML serialization

    #region JSON serialization

    /// <summary>
    /// Serializes the CIMMapImageLayer object to the specified <see cref="Newtonsoft.Json.Linq.JObject"/>.
    /// </summary>
    /// <param name="jObject"><see cref="Newtonsoft.Json.Linq.JObject"/> to write to.</param>
    /// <param name="settings">Settings when writing to Json.</param>
    /// <remarks>Internal Use Only.</remarks>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    /// <summary>
    /// Deserializes the specified <paramref name="jObject"/> to this instance of the <see cref="CIMMapImageLayer"/>.
    /// </summary>
    /// <remarks>Internal Use Only.</remarks>
    /// <param name="jObject"><see cref="Newtonsoft.Json.Linq.JObject"/> to read from.</param>
    /// <param name="settings">Settings when reading from Json.</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Reads in a JSON string and returns a CIMMapImageLayer object.
    /// </summary>
    /// <param name="json">The JSON string to be read.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/>.</param>
    /// <returns>A CIMMapImageLayer object.</returns>
    public static CIMMapImageLayer FromJson(String json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMapImageLayer>(json, settings);
    }

    /// <summary>
    /// Writes this CIMMapImageLayer object as JSON.
    /// </summary>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/>.</param>
    /// <returns>The JSON of the CIMMapImageLayer object.</returns>
    public override String ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion JSON serialization

    /// <summary>
    /// Deep clones the CIMMapImageLayer object using the JSON serialization.
    /// </summary>
    /// <returns>A deep clone of the CIMMapImageLayer object</returns>
    public CIMMapImageLayer Clone()
    {
      // Deep copy through a JSON round trip; state the JSON path does not carry is lost in the
      // copy.
      return ProJsonUtils.Clone(this);
    }

    #region Binary serialization

    /// <summary>
    /// Deserializes the specified <paramref name="reader"/> to this instance of the <see cref="CIMMapImageLayer"/>.
    /// </summary>
    /// <remarks>Internal Use Only.</remarks>
    /// <param name="reader">Binary reader to read from.</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Serializes this instance of the <see cref="CIMMapImageLayer"/> to the specified <paramref name="writer"/>.
    /// </summary>
    /// <param name="writer">Binary writer to write to.</param>
    /// <param name="writeCLSID">Option for external class id writing.</param>
    /// <remarks>Internal Use Only.</remarks>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes a class id; passing false to the base keeps the stream to a
      // single id per object.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
    }
    #endregion Binary serialization
  }
}
