using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Column chart pop-up media. It adds nothing, and all of its content comes from
  /// CIMChartMediaInfo.
  /// </summary>
  public class CIMColumnChartMediaInfo : CIMChartMediaInfo
  {
    #region XML
    // XML element names...

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Any element the chart base does not recognize is reported back as unread.
      if (base.ReadXmlElement(reader))
        return true;
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion

    #region JSON
    // JSON property names...

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      // The JSON holds only the chart base's properties.
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Create an instance of <see cref="CIMColumnChartMediaInfo"/> from a Json string.
    /// </summary>
    /// <param name="json">The JSON object as a <see cref="String"/>.</param>
    /// <param name="settings">Deserialization settings to use.</param>
    /// <returns>A new <see cref="CIMColumnChartMediaInfo"/> ready to use in ArcGIS Pro.</returns>
    /// <example> 
    /// Create an instance of <see cref="CIMColumnChartMediaInfo"/> from a Json string.
    /// <code>
    /// CIMColumnChartMediaInfo cIMColumnChartMediaInfo = CIMColumnChartMediaInfo.FromJson(json);
    /// </code>
    /// </example>
    public static CIMColumnChartMediaInfo FromJson(String json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMColumnChartMediaInfo>(json, settings);
    }

    /// <summary>
    /// Get a Json object representing the current <see cref="CIMColumnChartMediaInfo"/>.
    /// </summary>
    /// <returns>A <see cref="String"/> representing the <see cref="CIMColumnChartMediaInfo"/>.</returns>
    /// <param name="settings">Serialization settings to use.</param>
    /// <example> 
    /// Create a suitable <see cref="String"/> representation of a <see cref="CIMColumnChartMediaInfo"/>.
    /// <code>
    /// string json = CIMColumnChartMediaInfo.ToJson();
    /// </code>
    /// </example>
    public override String ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this <see cref="CIMColumnChartMediaInfo"/> as a deep copy.
    /// </summary>
    /// <returns>A copy of this <see cref="CIMColumnChartMediaInfo"/>.</returns>
    /// <example> 
    /// Create a copy of a <see cref="CIMColumnChartMediaInfo"/>.
    /// <code>
    /// CIMColumnChartMediaInfo cIMColumnChartMediaInfo2 = cIMColumnChartMediaInfo.Clone();
    /// </code>
    /// </example>
    public CIMColumnChartMediaInfo Clone()
    {
      // The deep copy is made through the JSON form.
      return ProJsonUtils.Clone<CIMColumnChartMediaInfo>(this);
    }
    #endregion

    #region Serialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id written here is what marks the data as a column rather than a bar chart.
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      // The base is always written without its own id.
      base.Serialize(writer, false);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Distinguishes column chart binary data from bar chart data.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{ca0b202e-4cfd-4654-8153-aa0c1f6a242e}");
    public CIMColumnChartMediaInfo() { }
    #endregion

    #region Members
    #endregion
  }
}
