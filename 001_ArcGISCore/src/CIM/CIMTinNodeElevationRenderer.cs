using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Renderer that draws terrain nodes through the color ramp handling of its base; it adds no
  /// fields of its own, so every format carries only the inherited members.
  /// </summary>
  public class CIMTinNodeElevationRenderer : CIMTinColorRampRenderer
  {
    public CIMTinNodeElevationRenderer()
    {
    }

	/// <summary>
	/// Identifies this type in the binary form; a reader relies on it to pick the class, so
	/// changing it makes existing binary data unreadable as this type.
	/// </summary>
	internal new static Guid CLSID { get; } = new Guid( 597034355, 47530, 16694, 167, 44, 113, 186, 123, 91, 243, 8 );
	#region XML Serialization
	/// <summary>
	/// Every element is handled by the base; returning false passes unknown elements back to the
	/// caller.
	/// </summary>
	protected override bool ReadXmlElement(XmlReader reader)
	{
	  if (base.ReadXmlElement(reader))
	    return true;
 
      return false;
    }

	protected override void WriteXmlElements(XmlWriter writer)
	{
	  base.WriteXmlElements(writer);

	}
    #endregion

    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
      base.Serialize(jObject, settings);

    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
      base.Deserialize(jObject, settings);

    }
    #endregion
    #region Convenience Methods
    /// <summary>
	/// Deserialize a CIMTinNodeElevationRenderer object from its JSON string representation.
	/// </summary>
	/// <param name="json">A string containing the JSON representation of a CIMTinNodeElevationRenderer instance.</param>
	/// <param name="settings">Optional <see cref="JsonDeserializationSettings"/>.</param>
	/// <returns>The deserialized <see cref="CIMTinNodeElevationRenderer"/> instance.</returns>
	public static new CIMTinNodeElevationRenderer FromJson(string json, JsonDeserializationSettings settings = null)
	{
	  return JsonUtils.FromJson<CIMTinNodeElevationRenderer>(json, settings);
	}

	/// <summary>
	/// Serialize this CIMTinNodeElevationRenderer instance to a JSON string.
	/// </summary>
	/// <param name="settings">Optional <see cref="JsonSerializationSettings"/>.</param>
	/// <returns>A JSON string representation of this Object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
	  return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a clone of this <see cref="CIMTinNodeElevationRenderer"/> instance.
    /// </summary>
    public new CIMTinNodeElevationRenderer Clone()
	{
      return ProJsonUtils.Clone<CIMTinNodeElevationRenderer>(this);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// No identifier is read here; the caller has already consumed it to choose this type.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// The identifier goes first and the base is told not to write its own, so the stream holds
    /// exactly one leading identifier followed by the inherited fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);

    }
    #endregion
  }
}
