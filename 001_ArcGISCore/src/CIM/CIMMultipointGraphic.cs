using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
#region CIMMultipointGraphic
  /// <summary>
  /// A multipoint graphic for display.
  /// </summary>
  public class CIMMultipointGraphic : CIMShapeGraphic
  {
    #region Member Variables
    #region Constants
    /// <summary>
    /// The element names also serve as the property-change names, so any change affects both the
    /// stored format and listeners.
    /// </summary>
    private const string _xml_element_IsLightweight = "IsLightweight";
    private const string _xml_element_Multipoint = "Multipoint";
    private const string _json_property_isLightweight = "isLightweight";
    private const string _json_property_multipoint = "multipoint";
    #endregion

    #region Fields

    /// <summary>
    /// No public setter is shown, so only the readers below change this flag after construction.
    /// </summary>
    private bool _isLightweight = false;
    private ArcGIS.Core.Geometry.Multipoint _multipoint;
    #endregion
    #endregion

    #region Properties

    /// <summary>
    /// The multipoint.
    /// </summary>
    public ArcGIS.Core.Geometry.Multipoint Multipoint
    {
      get { return _multipoint; }
      // Unlike the line graphic's setter, this one leaves the lightweight flag untouched when the
      // geometry is replaced.
      set { _multipoint = value; RaisePropertyChanged(_xml_element_Multipoint); }
    }

    internal static System.Guid CLSID { get; } = new System.Guid("31ECF5AD-239D-41FD-B6E9-0DE4C44639CE");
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
      // Base elements are matched first. Only names the base declines are tested here.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_IsLightweight)
      {
        _isLightweight = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Multipoint)
      {
        _multipoint = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Multipoint>();
        return true;
      }

      // Returning false leaves an unrecognised element to the caller.
      return false;
    }

    /// <summary>
    /// Writes all of the objects member elements into XML.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_IsLightweight, _isLightweight);
      writer.WriteGeometryElement(_xml_element_Multipoint, _multipoint);
    }
    #endregion

    #region JSON

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The false passed here matches the flag's initial value.
      jObject.AddValueProperty(_json_property_isLightweight, _isLightweight, false, settings);
      jObject.AddExternalObjectProperty(_json_property_multipoint, _multipoint, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_isLightweight, ref _isLightweight);
      jObject.TrySetExternalObjectMember(_json_property_multipoint, ref _multipoint);
    }

    #region Convenience methods created from templates

    /// <summary>
    /// Deserializes a JSON string into a CIMMultipointGraphic.
    /// </summary>
    /// <param name="json">The source JSON to deserialize from.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A <see cref="CIMMultipointGraphic"/> or null if the creation failed (for example the json's type was not CIMMultipointGraphic).</returns>
    public static CIMMultipointGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMultipointGraphic>(json, settings);
    }

    /// <summary>
    /// Serializes this instance to a JSON string.
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string representation of this <see cref="CIMMultipointGraphic"/> instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Return a deep clone of the current <see cref="CIMMultipointGraphic"/> instance.
    /// </summary>
    /// <returns>A clone of this <see cref="CIMMultipointGraphic"/> instance. </returns>
    /// <remarks>The Clone method returns a new instance that is equivalent to the current instance.
    /// Use the Clone method for a deep copy of this instance.</remarks>
    public CIMMultipointGraphic Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion
    #endregion

    #region BinaryStream
    /// <summary>
    /// The binary layout has no field names, so this order (flag, then geometry) must stay
    /// identical to Serialize's. Otherwise every later byte is misread.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _isLightweight = BinaryUtil.ReadVariantBool(reader);
      BinaryUtil.ReadGeometry(ref _multipoint, reader);
    }
    /// <summary>
    /// The GUID is written only when this is the outermost call. The base is passed false so the
    /// stream holds a single GUID.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {

      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_isLightweight, writer);
      BinaryUtil.WriteGeometry(_multipoint, writer);
    }
    #endregion
    #endregion
  }
#endregion
}
