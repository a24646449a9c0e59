using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
#region CIMMultiPatchGraphic
  /// <summary>
  /// A multipatch graphic for display.
  /// </summary>
  public class CIMMultiPatchGraphic : CIMShapeGraphic
  {
    #region Member Variables
    #region Constants
    /// <summary>
    /// Also used as the property-change name raised by the MultiPatch setter.
    /// </summary>
    private const string _xml_element_MultiPatch = "MultiPatch";
    private const string _json_property_multiPatch = "multiPatch";
    #endregion

    #region Fields
    /// <summary>
    /// Nothing else is stored here. All three formats carry only this geometry beyond the base
    /// data.
    /// </summary>
    private ArcGIS.Core.Geometry.Multipatch _multiPatch;
    #endregion
    #endregion

    #region Properties
    /// <summary>
    /// The multipatch
    /// </summary>
    public ArcGIS.Core.Geometry.Multipatch MultiPatch
    {
      get { return _multiPatch; }
      // Raises a change notice on every assignment, including a null or an unchanged value.
      set { _multiPatch = value; RaisePropertyChanged(_xml_element_MultiPatch); }
    }

    internal static System.Guid CLSID { get; } = new System.Guid("74FCFD3E-AB0D-4423-A29D-002E2A33C7AB");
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
      // The base type is offered each element first, so a base element with the same name would
      // never reach this type's check.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_MultiPatch)
      {
        _multiPatch = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Multipatch>();
        return true;
      }

      // Unrecognised elements are reported back as not handled rather than rejected.
      return false;
    }

    /// <summary>
    /// Writes all of the objects member elements into XML.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteGeometryElement(_xml_element_MultiPatch, _multiPatch);
    }
    #endregion

    #region JSON

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddExternalObjectProperty(_json_property_multiPatch, _multiPatch, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetExternalObjectMember(_json_property_multiPatch, ref _multiPatch);
    }

    #region Convenience methods created from templates

    /// <summary>
    /// Deserializes a JSON string into a CIMMultiPatchGraphic.
    /// </summary>
    /// <param name="json">The source JSON to deserialize from.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A <see cref="CIMMultiPatchGraphic"/> or null if the creation failed (for example the json's type was not CIMMultiPatchGraphic).</returns>
    public static CIMMultiPatchGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMultiPatchGraphic>(json, settings);
    }

    /// <summary>
    /// Serializes this instance to a JSON string.
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string representation of this <see cref="CIMMultiPatchGraphic"/> instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Return a deep clone of the current <see cref="CIMMultiPatchGraphic"/> instance.
    /// </summary>
    /// <returns>A clone of this <see cref="CIMMultiPatchGraphic"/> instance. </returns>
    /// <remarks>The Clone method returns a new instance that is equivalent to the current instance.
    /// Use the Clone method for a deep copy of this instance.</remarks>
    public CIMMultiPatchGraphic Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion
    #endregion

    #region BinaryStream
    /// <summary>
    /// The read order must mirror Serialize: base data first, then the geometry.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      BinaryUtil.ReadGeometry(ref _multiPatch, reader);
    }
    /// <summary>
    /// With writeCLSID true, the GUID precedes the whole object. Base data follows, and the base is
    /// always told not to write its own GUID.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {

      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteGeometry(_multiPatch, writer);
    }
    #endregion
    #endregion
  }
#endregion
}
