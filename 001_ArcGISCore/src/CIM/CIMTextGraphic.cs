using System.Xml;

using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a CIM object that renders text on a map view or a <see cref="Graphic"/> overlay.
  /// </summary>
  public class CIMTextGraphic : CIMTextGraphicBase
  {
    #region CIMObject Overrides
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Returning false means the element is unknown to the whole chain and is left to the caller.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
    #endregion

    #region JSON (DE)SERIALIZATION
    /// <summary>
    /// Deserializes a JSON string into an instance of the class.
    /// </summary>
    /// <param name="json">A JSON string representing an instance of the class.</param>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>The instance of the class represented by the JSON string.</returns>
    public new static CIMTextGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTextGraphic>(json, settings);
    }

    /// <summary>
    /// Serializes the instance of the class into a JSON string.
    /// </summary>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>A JSON string representing the instance of the class.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone

    /// <summary>
    /// Returns a copy of itself.
    /// </summary>
    public new CIMTextGraphic Clone()
    {
      return ProJsonUtils.Clone<CIMTextGraphic>(this);
    }

    #endregion

    #region Implement IPersistableInternal

    /// <summary>
    /// Only this identifier tells the binary form apart from other text graphics with the same
    /// layout.
    /// </summary>
    internal static new readonly System.Guid CLSID = new System.Guid("C5F66B77-63E3-4856-8E75-B1306DDEB732");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only by the outermost call. The base receives false so it is not
      // written twice.
      if (writeCLSID)
      {
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
    }
    #endregion Implement IPersistableInternal

  }
}
