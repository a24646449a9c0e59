using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared.Internal.CIM;//JsonSerializationSettings,JsonDeserializationSettings
using ArcGIS.Core.Internal.CIM;//JsonContainer

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Web map service layer with no fields of its own; all content comes from
  /// CIMDynamicServiceLayer, and this class only supplies its own class id and factory methods.
  /// </summary>
  public class CIMWMSLayer : ArcGIS.Core.CIM.CIMDynamicServiceLayer
  {
    #region Constructor
    public CIMWMSLayer() : base()
    {
    }
    #endregion

    #region ReadWriteObject
    /// <summary>
    /// Only base-class elements are recognised; every other element name returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) // loop up the inheritance chain
        return true;

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer); 

    }
    #endregion

    #region ReadWriteJson
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

    }

    /// <summary>
		/// Create an instance of this class from a JSON string and optionally specify deserialization settings
		/// </summary>
		/// <returns> A <see cref="CIMWMSLayer"/></returns>
    static public CIMWMSLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMWMSLayer>(json, settings);
    }

    /// <summary>
		/// Convert this object to a JSON string and optionally specify serialization settings
		/// </summary>
		/// <returns> JSON representation of this <see cref="CIMWMSLayer"/> </returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone
    /// <summary>
		/// Deep clone operation for this object
		/// </summary>

		/// <returns> A deep copy of this <see cref="CIMWMSLayer"/> </returns>
    public CIMWMSLayer Clone()
    {
      return ProJsonUtils.Clone<CIMWMSLayer>(this);
    }
    #endregion

    #region ReadWriteBinary
    /// <summary>
    /// Distinguishes this layer from its base in binary form even though no extra fields follow.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2249102374u, 58488, 17104, 133, 194, 128, 42, 17, 82, 149, 116);

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// Writes this class's id and then the base fields without the base id, so the stream reads
    /// back as this type.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
    }
    #endregion

    #region Properties
    #endregion
  }
}
