using ArcGIS.Shared.Internal.CIM;
using System.Xml;

using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a CIM object intended for rendering a polygon geometry on a map view or a <see cref="Graphic"/> overlay.
  /// </summary>
  public class CIMPolygonGraphic : CIMShapeGraphic
  {
    #region Private Constants
    private const string _xml_element_IsLightweight = "IsLightweight";
    /// <summary>
    /// The element and property names are also passed as the change notification name.
    /// </summary>
    private const string _xml_element_Polygon = "Polygon";
    private const string _json_property_isLightweight = "isLightweight";
    private const string _json_property_polygon = "polygon";
    #endregion

    #region Private Fields
    private bool _isLightweight;
    private ArcGIS.Core.Geometry.Polygon _polygon;
    #endregion

    #region Public Properties
    /// <summary>
    /// The geometry of the polygon.
    /// </summary>
    public ArcGIS.Core.Geometry.Polygon Polygon
    {
      get { return _polygon; }
      set
      {
        _polygon = value;
        // Any new polygon clears the lightweight flag, and this happens even for null.
        // Deserialization bypasses the setter, so it keeps the stored flag.
        _isLightweight = false;
        RaisePropertyChanged(_xml_element_Polygon);
      }
    }
    #endregion

    #region CIMObject Overrides
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_IsLightweight)
      {
        _isLightweight = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Polygon)
      {
        _polygon = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polygon>();
        return true;
      }

      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Field order is the same here as in JSON and binary: base fields, the flag, then the
      // polygon.
      writer.WriteElement<bool>(_xml_element_IsLightweight, _isLightweight, false);
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.Polygon>(_xml_element_Polygon, _polygon, false);
    }

    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_isLightweight, _isLightweight, false, settings);
      jObject.AddExternalObjectProperty(_json_property_polygon, _polygon, settings);
    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_isLightweight, ref _isLightweight);
      jObject.TrySetExternalObjectMember(_json_property_polygon, ref _polygon);
    }
    #endregion

    #region JSON (DE)SERIALIZATION
    /// <summary>
    /// Deserializes a JSON string into an instance of the class.
    /// </summary>
    /// <param name="json">A JSON string representing an instance of the class.</param>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>The instance of the class represented by the JSON string.</returns>
    public new static CIMPolygonGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPolygonGraphic>(json, settings);
    }

    /// <summary>
    /// Serializes the instance of the class into a JSON string.
    /// </summary>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>A JSON string representing the instance of the class.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Clone

    /// <summary>
    /// Returns a copy of itself.
    /// </summary>
    public new CIMPolygonGraphic Clone()
    {
      // The clone is a full JSON round trip of the persisted state.
      return ProJsonUtils.Clone<CIMPolygonGraphic>(this);
    }

    #endregion

    #region Implement IPersistableInternal

    /// <summary>
    /// This type identifier precedes the binary payload whenever writeCLSID is true. It must stay
    /// stable for stored data to load.
    /// </summary>
    internal static new readonly System.Guid CLSID = new System.Guid("0238D8CD-0A7C-4FB8-BBBB-2942E97B6C1F");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // This must stay in step with Serialize: the flag comes before the polygon.
      _isLightweight = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      Internal.CIM.BinaryUtil.ReadGeometry(ref _polygon, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      // Base fields follow the identifier, and the base never writes one of its own.
      base.Serialize(writer, false);
      Internal.CIM.BinaryUtil.WriteVariantBool(_isLightweight, writer);
      Internal.CIM.BinaryUtil.WriteGeometry(_polygon, writer);
    }
    #endregion Implement IPersistableInternal

  }
}
