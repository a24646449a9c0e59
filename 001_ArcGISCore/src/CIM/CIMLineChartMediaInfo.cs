using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using SCG = System.Collections.Generic;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class representing the defintion of a Line Chart Media Info made available in a Popup Window.
  /// </summary>
  /// <remarks>
  ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
  ///</remarks>
  public class CIMLineChartMediaInfo : CIMChartMediaInfo
  {
    /// <summary>
    /// Type id written in front of this object's binary form; it is distinct from the other media
    /// types so a reader can pick the right class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("29439d05-f274-4c5b-b006-dab8e5fda7d7");

    #region Serialization
    /// <exclude />
    ///<summary>Reads a single XML element plus contents.</summary>
    ///<param name="reader">The XML reader.</param>
    ///<returns>true if the reader reads and handles the requested element; false if the element is not handled.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // give the base class a chance first
      if (base.ReadXmlElement(reader))
        return true;

      // This class adds no elements of its own, so everything beyond the base class is reported
      // unhandled.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    #endregion Serialization

    #region Json
    /// <exclude />
    /// <summary>
    /// Deserialize a Json encoded string containing a CIMLineChartMediaInfo instance.
    /// </summary>
    /// <param name="json">A string containing the Json encoded CIM object.</param>
    /// <param name="settings">Default deserialization settings to be used to deserialize a Json encoded string so that defaults are not deserialized. If null default settings used.</param>
    /// <returns>The deserialized CIM object or null.</returns>
    /// <remarks>
    /// It will use the default deserialization settings when not explicitly specified. 
    ///</remarks>
    public static CIMLineChartMediaInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMLineChartMediaInfo>(settings);
    }

    /// <exclude />
    public override string ToJson(JsonSerializationSettings settings = null)
         => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Creates a deep copy of this object.
    /// </summary>
    /// <returns>A deep clone of this object.</returns>
    /// <remarks>
    ///<para>[Supported in ArcGIS Pro 2.4 and later]</para>
    ///</remarks>
    public CIMLineChartMediaInfo Clone()
    {
      return ProJsonUtils.Clone<CIMLineChartMediaInfo>(this);
    }
    #endregion Json

    /// <exclude />
    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // Nothing is read beyond the base fields; this must mirror Serialize, which writes nothing
      // extra after the base.
      base.Deserialize(reader);

    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The id is written here and not in the base, because the base Serialize never writes one
      // and the chart base is given false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
    }
    #endregion Binary
  }
}
