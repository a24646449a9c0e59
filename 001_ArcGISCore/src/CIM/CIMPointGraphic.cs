using ArcGIS.Shared.Internal.CIM;
using System.Xml;

using ArcGIS.Core.Geometry;

using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a CIM object intended for rendering a point geometry on a map view or a <see cref="Graphic"/> overlay.
  /// </summary>
  public class CIMPointGraphic : CIMShapeGraphic
  {
    #region Private Constants
    /// <summary>
    /// The XML, JSON and binary forms all carry IsLightweight, and every one of them writes it
    /// before Location. That keeps the same field order across the three formats.
    /// </summary>
    private const string _xml_element_IsLightweight = "IsLightweight";
    private const string _xml_element_Location = "Location";
    private const string _xml_element_Leaders = "Leaders";
    private const string _json_property_isLightweight = "isLightweight";
    private const string _json_property_location = "location";
    private const string _json_property_leaders = "leaders";
    #endregion

    #region Private Fields
    private bool _isLightweight;
    private MapPoint _location;
    private CIMLeader[] _leaders;
    #endregion

    #region Public Properties
    /// <summary>
    /// The location of the point.
    /// </summary>
    public MapPoint Location
    {
      get { return _location; }
      set
      {
        _location = value;
        // Assigning a new location always clears the lightweight flag, even when the value is
        // unchanged or null. Reading from XML, JSON or binary sets the field directly, so a loaded
        // flag survives only until the setter runs.
        _isLightweight = false;
        RaisePropertyChanged(_xml_element_Location);
      }
    }

    /// <summary>
    /// The point leaders.
    /// </summary>
    public CIMLeader[] Leaders
    {
      get { return _leaders; }
      set
      {
        _leaders = value;
        // The array reference is stored as given, so later changes to its elements raise no
        // notification. Null is accepted.
        RaisePropertyChanged(_xml_element_Leaders);
      }
    }
    #endregion

    #region CIMObject Overrides
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Elements known to the base class are consumed first. Returning false hands an unknown
      // element back to the caller.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_IsLightweight)
      {
        _isLightweight = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Location)
      {
        _location = reader.ReadGeometryElement<MapPoint>();
        return true;
      }

      if (reader.Name == _xml_element_Leaders)
      {
        _leaders = reader.ReadCIMArrayElement<CIMLeader>();
        return true;
      }

      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // The binary Deserialize reads fields in exactly this order after the base fields.
      // Reordering any writer here or in Serialize breaks older data.
      writer.WriteElement<bool>(_xml_element_IsLightweight, _isLightweight, false);
      writer.WriteGeometryElement<MapPoint>(_xml_element_Location, _location, false);
      writer.WriteArrayElement<CIMLeader>(_xml_element_Leaders, _leaders, false);
    }

    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_isLightweight, _isLightweight, false, settings);
      // Location is written as an embedded geometry object instead of a value property.
      jObject.AddExternalObjectProperty(_json_property_location, _location, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_leaders, _leaders, settings);
    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing JSON member leaves the field at its current value, which is false for a new
      // instance.
      jObject.TrySetSimpleMember(_json_property_isLightweight, ref _isLightweight);
      jObject.TrySetExternalObjectMember(_json_property_location, ref _location);
      jObject.TrySetCIMObjectArrayMember(_json_property_leaders, ref _leaders, settings);
    }
    #endregion

    #region JSON (DE)SERIALIZATION
    /// <summary>
    /// Deserializes a JSON string into an instance of the class.
    /// </summary>
    /// <param name="json">A JSON string representing an instance of the class.</param>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>The instance of the class represented by the JSON string.</returns>
    public new static CIMPointGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPointGraphic>(json, settings);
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
    public new CIMPointGraphic Clone()
    {
      // The copy is produced by a JSON round trip, so only the persisted fields are carried over.
      return ProJsonUtils.Clone<CIMPointGraphic>(this);
    }

    #endregion

    #region Implement IPersistableInternal

    /// <summary>
    /// This identifier is written ahead of the object in binary form so a reader can choose the
    /// concrete type. Changing it makes stored data unreadable as this class.
    /// </summary>
    internal static new readonly System.Guid CLSID = new System.Guid("966EFD4B-AB35-4845-B9C3-2E02C9D7E7F8");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The read order must mirror Serialize: base fields, the flag, the location, then the
      // leaders.
      _isLightweight = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      Internal.CIM.BinaryUtil.ReadGeometry(ref _location, reader);
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _leaders, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      // The base class is always given false so that only the outermost concrete type writes an
      // identifier.
      base.Serialize(writer, false);
      Internal.CIM.BinaryUtil.WriteVariantBool(_isLightweight, writer);
      Internal.CIM.BinaryUtil.WriteGeometry(_location, writer);
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_leaders, writer);
    }
    #endregion Implement IPersistableInternal

  }
}
