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
  /// Renderer that draws terrain nodes by unique value through its base; it adds no fields, so all
  /// formats carry only the inherited members.
  /// </summary>
  public class CIMTinNodeValueRenderer : CIMTinUniqueValueRenderer
  {
    public CIMTinNodeValueRenderer()
    {
    }

	/// <summary>
	/// Type identifier in the binary form; changing it stops existing binary data from loading as
	/// this type.
	/// </summary>
	internal new static Guid CLSID { get; } = new Guid( 3048352896, 34026, 17059, 128, 140, 68, 12, 246, 127, 150, 95 );
	#region XML Serialization
	/// <summary>
	/// Elements are all read by the bases; false signals an unrecognised element.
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
	/// Deserialize a CIMTinNodeValueRenderer object from its JSON string representation.
	/// </summary>
	/// <param name="json">A string containing the JSON representation of a CIMTinNodeValueRenderer instance.</param>
	/// <param name="settings">Optional <see cref="JsonDeserializationSettings"/>.</param>
	/// <returns>The deserialized <see cref="CIMTinNodeValueRenderer"/> instance.</returns>
	public static new CIMTinNodeValueRenderer FromJson(string json, JsonDeserializationSettings settings = null)
	{
	  return JsonUtils.FromJson<CIMTinNodeValueRenderer>(json, settings);
	}

	/// <summary>
	/// Serialize this CIMTinNodeValueRenderer instance to a JSON string.
	/// </summary>
	/// <param name="settings">Optional <see cref="JsonSerializationSettings"/>.</param>
	/// <returns>A JSON string representation of this Object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
	  return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a clone of this <see cref="CIMTinNodeValueRenderer"/> instance.
    /// </summary>
    public new CIMTinNodeValueRenderer Clone()
	{
      return ProJsonUtils.Clone<CIMTinNodeValueRenderer>(this);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// The identifier was consumed by whoever chose this type, so reading starts at the inherited
    /// fields.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Only this concrete class writes an identifier; the base receives false so the stream starts
    /// with one identifier followed by the fields.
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
