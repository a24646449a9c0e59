using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
#region CIMLineGraphic
  /// <summary>
  /// A line graphic for display.
  /// </summary>
  public class CIMLineGraphic : CIMShapeGraphic
  {
    #region Member Variables
    #region Constants
    /// <summary>
    /// XML element names double as the property-change names raised by the setters, so renaming one
    /// changes both the stored format and the notice.
    /// </summary>
    private const string _xml_element_Line = "Line";
    private const string _xml_element_IsLightweight = "IsLightweight";
    private const string _json_property_line = "line";
    private const string _json_property_isLightweight = "isLightweight";
    #endregion

    #region Fields
    /// <summary>
    /// Read and written in the XML, JSON and binary formats.
    /// </summary>
    private ArcGIS.Core.Geometry.Polyline _line;
    /// <summary>
    /// Cleared whenever Line is assigned. Only the readers below can leave it true.
    /// </summary>
    private bool _isLightweight = false;
    #endregion
    #endregion

    #region Properties
    ///<summary>
    /// The line polyline
    ///</summary>
    public ArcGIS.Core.Geometry.Polyline Line
    {
      get { return _line; }
      // Assigning a new line always clears the lightweight flag, even when the same polyline is
      // assigned again.
      set
      {
        _line = value;
        _isLightweight = false;
        RaisePropertyChanged(_xml_element_Line);
      }
    }

    internal static System.Guid CLSID { get; } = new System.Guid("23D092ED-25EF-4E20-9C0E-DFC2972A1189");
    #endregion

    #region File I/O
    #region XML
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    /// <returns>True if handled, else false if not and base should handle.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base type gets first claim on each element. Only names it declines reach the checks
      // below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Line)
      {
        _line = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polyline>();
        return true;
      }

      if (reader.Name == _xml_element_IsLightweight)
      {
        _isLightweight = reader.ReadBasicElement<bool>();
        return true;
      }

      // False means the element is not recognised here. An unknown name is not treated as an error
      // at this level.
      return false;
    }

    /// <summary>
    /// Writes all of the objects member elements into XML.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteGeometryElement(_xml_element_Line, _line);
      writer.WriteElement(_xml_element_IsLightweight, _isLightweight);
    }
    #endregion

    #region JSON

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddExternalObjectProperty(_json_property_line, _line, settings);
      // The false passed here matches the field's initial value.
      jObject.AddValueProperty(_json_property_isLightweight, _isLightweight, false, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetExternalObjectMember(_json_property_line, ref _line);
      jObject.TrySetSimpleMember(_json_property_isLightweight, ref _isLightweight);
    }

    #region Convenience methods created from templates

    /// <summary>
    /// Deserializes a JSON string into a CIMLineGraphic.
    /// </summary>
    /// <param name="json">The source JSON to deserialize from.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A <see cref="CIMLineGraphic"/> or null if the creation failed (for example the json's type was not CIMLineGraphic).</returns>
    public static CIMLineGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLineGraphic>(json, settings);
    }

    /// <summary>
    /// Serializes this instance to a JSON string.
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string representation of this <see cref="CIMLineGraphic"/> instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Return a deep clone of the current <see cref="CIMLineGraphic"/> instance.
    /// </summary>
    /// <returns>A clone of this <see cref="CIMLineGraphic"/> instance. </returns>
    /// <remarks>The Clone method returns a new instance that is equivalent to the current instance.
    /// Use the Clone method for a deep copy of this instance.</remarks>
    public CIMLineGraphic Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion
    #endregion

    #region BinaryStream
    /// <summary>
    /// Fields must be read in exactly the order Serialize writes them: the flag first, then the
    /// geometry. This is the reverse of the XML order.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _isLightweight = BinaryUtil.ReadVariantBool(reader);
      BinaryUtil.ReadGeometry(ref _line, reader);
    }
    /// <summary>
    /// The CLSID is written only by the outermost call. The base is always called with false so no
    /// second GUID lands in the stream.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {

      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Base data precedes this type's fields, matching the base-first read in Deserialize.
      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_isLightweight, writer);
      BinaryUtil.WriteGeometry(_line, writer);
    }
    #endregion
    #endregion
  }
#endregion
}
