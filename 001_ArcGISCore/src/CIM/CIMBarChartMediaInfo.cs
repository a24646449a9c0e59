using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Bar chart pop-up media. It adds no settings of its own, and every field comes from
  /// CIMChartMediaInfo.
  /// </summary>
  public class CIMBarChartMediaInfo : CIMChartMediaInfo
  {
    #region XML
    // XML element names...

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // All elements belong to the base chart class, so this method only passes the element on and
      // reports whether the base took it.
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
      // There are no JSON properties of its own. The output is exactly the chart base's.
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Create an instance of <see cref="CIMBarChartMediaInfo"/> from a Json string.
    /// </summary>
    /// <param name="json">The JSON object as a <see cref="String"/>.</param>
    /// <param name="settings">Deserialization settings to use.</param>
    /// <returns>A new <see cref="CIMBarChartMediaInfo"/> ready to use in ArcGIS Pro.</returns>
    /// <example> 
    /// Create an instance of <see cref="CIMBarChartMediaInfo"/> from a Json string.
    /// <code>
    /// CIMBarChartMediaInfo cIMBarChartMediaInfo = CIMBarChartMediaInfo.FromJson(json);
    /// </code>
    /// </example>
    public static CIMBarChartMediaInfo FromJson(String json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBarChartMediaInfo>(json, settings);
    }

    /// <summary>
    /// Get a Json object representing the current <see cref="CIMBarChartMediaInfo"/>.
    /// </summary>
    /// <returns>A <see cref="String"/> representing the <see cref="CIMBarChartMediaInfo"/>.</returns>
    /// <param name="settings">Serialization settings to use.</param>
    /// <example> 
    /// Create a suitable <see cref="String"/> representation of a <see cref="CIMBarChartMediaInfo"/>.
    /// <code>
    /// string json = CIMBarChartMediaInfo.ToJson();
    /// </code>
    /// </example>
    public override String ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this <see cref="CIMBarChartMediaInfo"/> as a deep copy.
    /// </summary>
    /// <returns>A copy of this <see cref="CIMBarChartMediaInfo"/>.</returns>
    /// <example> 
    /// Create a copy of a <see cref="CIMBarChartMediaInfo"/>.
    /// <code>
    /// CIMBarChartMediaInfo cIMBarChartMediaInfo2 = cIMBarChartMediaInfo.Clone();
    /// </code>
    /// </example>
    public CIMBarChartMediaInfo Clone()
    {
      // The copy goes through JSON, so it holds just the base chart members.
      return ProJsonUtils.Clone<CIMBarChartMediaInfo>(this);
    }
    #endregion

    #region Serialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id that marks the data as a bar chart is written only here. The shared chart
      // base writes none.
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      // False keeps the base classes from writing a second class id.
      base.Serialize(writer, false);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Tells bar chart data apart from column chart data, whose layout is otherwise identical.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{a244543b-d948-49a9-897a-5ed6e108d47e}");
    public CIMBarChartMediaInfo() { }
    #endregion

    #region Members
    #endregion
  }
}
