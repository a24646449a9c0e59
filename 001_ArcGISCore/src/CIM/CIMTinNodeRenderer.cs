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
  /// Renderer that draws terrain nodes with the single symbol of its base; it adds no fields, so
  /// all formats carry only the inherited members.
  /// </summary>
  public class CIMTinNodeRenderer : CIMTinSimpleRenderer
  {
    public CIMTinNodeRenderer()
    {
    }

	/// <summary>
	/// Type identifier written ahead of the binary data; it must stay fixed for existing binary
	/// data to load as this type.
	/// </summary>
	internal new static Guid CLSID { get; } = new Guid( 473387191, 16544, 20385, 156, 122, 121, 183, 51, 205, 4, 96 );
	#region XML Serialization
	/// <summary>
	/// All elements belong to the bases; false tells the caller the element was not recognised.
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
	/// Deserialize a CIMTinNodeRenderer object from its JSON string representation.
	/// </summary>
	/// <param name="json">A string containing the JSON representation of a CIMTinNodeRenderer instance.</param>
	/// <param name="settings">Optional <see cref="JsonDeserializationSettings"/>.</param>
	/// <returns>The deserialized <see cref="CIMTinNodeRenderer"/> instance.</returns>
	public static new CIMTinNodeRenderer FromJson(string json, JsonDeserializationSettings settings = null)
	{
	  return JsonUtils.FromJson<CIMTinNodeRenderer>(json, settings);
	}

	/// <summary>
	/// Serialize this CIMTinNodeRenderer instance to a JSON string.
	/// </summary>
	/// <param name="settings">Optional <see cref="JsonSerializationSettings"/>.</param>
	/// <returns>A JSON string representation of this Object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
	  return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a clone of this <see cref="CIMTinNodeRenderer"/> instance.
    /// </summary>
    public new CIMTinNodeRenderer Clone()
	{
      return ProJsonUtils.Clone<CIMTinNodeRenderer>(this);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// Assumes the caller already read the identifier that selected this type.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Writes the identifier once, then passes false so no base class writes a second one before
    /// the field data.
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
