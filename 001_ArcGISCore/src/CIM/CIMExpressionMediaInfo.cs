using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Pop-up media whose content comes from a single expression object.
  /// </summary>
  public class CIMExpressionMediaInfo : CIMMediaInfo
  {
    #region XML
    // XML element names...
    private const string _xml_element_Expression = @"Expression";

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // The expression is read as one nested CIM element.
      if (reader.Name == _xml_element_Expression) { _expression = reader.ReadCIMElement<CIMExpressionInfo>(); return true; }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Expression, _expression);
    }
    #endregion

    #region JSON
    // JSON property names...
    private const string _json_property_expression = @"expression";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // A null expression is handed to AddCIMObjectProperty just like any other value.
      jObject.AddCIMObjectProperty(_json_property_expression, _expression, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // If the property is missing, the expression already present is kept.
      JsonUtils.TrySetCIMObjectMember<CIMExpressionInfo>(jObject, _json_property_expression, ref _expression, settings);
    }

    /// <summary>
    /// Create an instance of <see cref="CIMExpressionMediaInfo"/> from a Json string.
    /// </summary>
    /// <param name="json">The JSON object as a <see cref="String"/>.</param>
    /// <param name="settings">Deserialization settings to use.</param>
    /// <returns>A new <see cref="CIMExpressionMediaInfo"/> ready to use in ArcGIS Pro.</returns>
    /// <example> 
    /// Create an instance of <see cref="CIMExpressionMediaInfo"/> from a Json string.
    /// <code>
    /// CIMExpressionMediaInfo cIMExpressionMediaInfo = CIMExpressionMediaInfo.FromJson(json);
    /// </code>
    /// </example>
    public static CIMExpressionMediaInfo FromJson(String json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMExpressionMediaInfo>(json, settings);
    }

    /// <summary>
    /// Get a Json object representing the current <see cref="CIMExpressionMediaInfo"/>.
    /// </summary>
    /// <returns>A <see cref="String"/> representing the <see cref="CIMExpressionMediaInfo"/>.</returns>
    /// <param name="settings">Serialization settings to use.</param>
    /// <example> 
    /// Create a suitable <see cref="String"/> representation of a <see cref="CIMExpressionMediaInfo"/>.
    /// <code>
    /// string json = CIMExpressionMediaInfo.ToJson();
    /// </code>
    /// </example>
    public override String ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this <see cref="CIMExpressionMediaInfo"/> as a deep copy.
    /// </summary>
    /// <returns>A copy of this <see cref="CIMExpressionMediaInfo"/>.</returns>
    /// <example> 
    /// Create a copy of a <see cref="CIMExpressionMediaInfo"/>.
    /// <code>
    /// CIMExpressionMediaInfo cIMExpressionMediaInfo2 = cIMExpressionMediaInfo.Clone();
    /// </code>
    /// </example>
    public CIMExpressionMediaInfo Clone()
    {
      // The clone gets its own copy of the expression through JSON.
      return ProJsonUtils.Clone<CIMExpressionMediaInfo>(this);
    }
    #endregion

    #region Serialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // A stored object of another type turns into null because of the 'as' cast.
      _expression = reader.ReadCIMObject() as CIMExpressionInfo;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written only when this object is the outermost one being written.
      if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);
      // The nested object writes its own type data so that ReadCIMObject can rebuild it.
      BinaryUtil.WriteCIMObject(_expression, writer);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Stable identifier for this type in the binary format.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{54b4269b-00d9-4a10-a602-e57d32384179}");
    public CIMExpressionMediaInfo() { }
    #endregion

    #region Members

    /// <summary>
    /// (ArcadeMediaTag) Contains information about the expression, evaluation mode, and return type of an expression. This object also contains a list of profiles used to evaluate the expression.
    /// </summary>
    public CIMExpressionInfo Expression
    {
      get { return _expression; }
      set { _expression = value; RaisePropertyChanged(nameof(Expression)); }
    }
    private CIMExpressionInfo _expression;

    #endregion
  }
}
