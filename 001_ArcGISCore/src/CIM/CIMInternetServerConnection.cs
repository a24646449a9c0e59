using System;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Connection type that adds no members of its own; all state and all three serialized forms come
  /// from CIMInternetServerConnectionBase and its bases.
  /// </summary>
  public class CIMInternetServerConnection : CIMInternetServerConnectionBase
  {
    #region XML serialization

    /// <summary>
    /// Class id written ahead of the binary payload when writeCLSID is true, so a reader can tell
    /// which type to build; changing it breaks reading of existing binary data.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("{3f923c2d-565e-4e94-a3fa-4b9aa93aebec}");

    /// <summary>
    /// Reads child element data from an XML element.
    /// </summary>
    /// <param name="reader">XML Reader.</param>
    /// <returns><c>True</c> if the child element was successfully read.<c>False</c> otherwise.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Every element is handled by the base chain; returning false for anything else lets the
      // caller deal with an element no level recognises.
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
    /// Serializes the CIMInternetServerConnection object to the specified <see cref="Newtonsoft.Json.Linq.JObject"/>.
    /// </summary>
    /// <param name="jObject"><see cref="Newtonsoft.Json.Linq.JObject"/> to write to.</param>
    /// <param name="settings">Settings when writing to Json.</param>
    /// <remarks>Internal Use Only.</remarks>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    /// <summary>
    /// Deserializes the specified <paramref name="jObject"/> to this instance of the <see cref="CIMInternetServerConnection"/>.
    /// </summary>
    /// <remarks>Internal Use Only.</remarks>
    /// <param name="jObject"><see cref="Newtonsoft.Json.Linq.JObject"/> to read from.</param>
    /// <param name="settings">Settings when reading from Json.</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Reads in a JSON string and returns a CIMInternetServerConnection object.
    /// </summary>
    /// <param name="json">The JSON string to be read.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/>.</param>
    /// <returns>A CIMInternetServerConnection object.</returns>
    public static CIMInternetServerConnection FromJson(String json, JsonDeserializationSettings settings = null)
    {
      // Null settings is passed through as it stands.
      return JsonUtils.FromJson<CIMInternetServerConnection>(json, settings);
    }

    /// <summary>
    /// Writes this CIMInternetServerConnection object as JSON.
    /// </summary>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/>.</param>
    /// <returns>The JSON of the CIMInternetServerConnection object.</returns>
    public override String ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion JSON serialization

    /// <summary>
    /// Deep clones the CIMInternetServerConnection object using the JSON serialization.
    /// </summary>
    /// <returns>A deep clone of the CIMInternetServerConnection object</returns>
    public CIMInternetServerConnection Clone()
    {
      // The clone is a JSON round trip, so only state written by Serialize and read back by
      // Deserialize survives into the copy.
      return ProJsonUtils.Clone(this);
    }

    #region Binary serialization

    /// <summary>
    /// Deserializes the specified <paramref name="reader"/> to this instance of the <see cref="CIMInternetServerConnection"/>.
    /// </summary>
    /// <remarks>Internal Use Only.</remarks>
    /// <param name="reader">Binary reader to read from.</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Serializes this instance of the <see cref="CIMInternetServerConnection"/> to the specified <paramref name="writer"/>.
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

      // The base writes its fields straight after the id; this type adds none, so the binary
      // layout is exactly the base layout.
      base.Serialize(writer, false);
    }
    #endregion Binary serialization
  }
}
