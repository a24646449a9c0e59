using System;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM class for Graticule
  /// </summary>
  public class CIMGraticule : CIMMapGrid
  {
    //Class Declarations


    private const string _xml_element_CustomOrigin = "CustomOrigin";
    /// <summary>
    /// Every _xml_element_ name is also the property name passed to RaisePropertyChanged, so
    /// renaming one changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_GeographicCoordinateSystem = "GeographicCoordinateSystem";
    private const string _xml_element_GridLines = "GridLines";
    private const string _xml_element_IsAutoScaled = "IsAutoScaled";
    private const string _xml_element_UseMapClipShape = "UseMapClipShape";
    private const string _json_property_customOrigin = "customOrigin";
    private const string _json_property_geographicCoordinateSystem = "geographicCoordinateSystem";
    private const string _json_property_gridLines = "gridLines";
    private const string _json_property_isAutoScaled = "isAutoScaled";
    private const string _json_property_useMapClipShape = "useMapClipShape";
    private MapPoint _customOrigin;
    private GeographicCoordinateSystem _geographicCoordinateSystem;
    private CIMGridLine[] _gridLines;
    private Boolean _isAutoScaled;
    /// <summary>
    /// Defaults to true, and the JSON writer treats true as this member's default value, so the two
    /// must change together.
    /// </summary>
    private Boolean _useMapClipShape = true;

    /// <summary>
    /// Set the GeographicCoordinateSystem from the given SpatialReference object.
    /// </summary>
    ///<param name="sr">
    /// The spatialReference to initialize GeographicCoordinateSystem from its geographic coordinate system.
    /// </param>
    public void SetGeographicCoordinateSystem(ArcGIS.Core.Geometry.SpatialReference sr)
    {
      // A null reference returns early and leaves the current coordinate system as it was, rather
      // than clearing it.
      if (sr == null)
        return;
      //turn the CoordinateSystem into the struct expected by CIMGridGraticule.
      GeographicCoordinateSystem gcs = XmlUtil.DeserializeXML<GeographicCoordinateSystem>(sr.Gcs.ToXml());
      // Assigned through the property rather than the field so that a change notification is
      // raised.
      GeographicCoordinateSystem = gcs;
    }

    /// <summary>
    /// Create a new SpatialReference from the GeographicCoordinateSystem property
    /// </summary>
    /// <returns>
    /// A spatial reference
    /// </returns>
    public ArcGIS.Core.Geometry.SpatialReference GetGeographicCoordinateSystem()
    {
      // Returns null when no coordinate system is set, instead of building an empty spatial
      // reference.
      if (GeographicCoordinateSystem == null)
        return null;
      // Rebuilds a new SpatialReference from the stored XML each call, so each call returns a
      // separate object.
      return SpatialReferenceBuilder.FromXml(XmlUtil.SerializeCartoXObject(GeographicCoordinateSystem));
    }

    /// <summary>
    /// Custom origin of the graticule reference system.
    /// </summary>
    public MapPoint CustomOrigin
    {
      get { return _customOrigin; }
      set
      {
        _customOrigin = value;
        RaisePropertyChanged(_xml_element_CustomOrigin);
      }
    }

    /// <summary>
    /// Geographic coordinate system of the graticule. 
    /// </summary>
    public GeographicCoordinateSystem GeographicCoordinateSystem
    {
      get { return _geographicCoordinateSystem; }
      set
      {
        _geographicCoordinateSystem = value;
        RaisePropertyChanged(_xml_element_GeographicCoordinateSystem);
      }
    }

    /// <summary>
    /// The grid lines contained in the graticule.
    /// </summary>
    public CIMGridLine[] GridLines
    {
      get { return _gridLines; }
      set
      {
        _gridLines = value;
        RaisePropertyChanged(_xml_element_GridLines);
      }
    }

    /// <summary>
    /// True if the grid line spacing is adjusted based on the current map view scale.  
    /// </summary>
    public Boolean IsAutoScaled
    {
      get { return _isAutoScaled; }
      set
      {
        _isAutoScaled = value;
        RaisePropertyChanged(_xml_element_IsAutoScaled);
      }
    }   

    /// <summary>
    /// If true, this clip shape will be combined with the map clip shape.
    /// </summary>
	public Boolean UseMapClipShape
    {
      get { return _useMapClipShape; }
      set
      {
        _useMapClipShape = value;
        RaisePropertyChanged(_xml_element_UseMapClipShape);
      }
    }

    //Methods

    #region XmlIO
    ///<summary>Deserializes an element of this object from the specified XmlReader.</summary>
    ///<param name="reader">an XmlReader instance to read from</param>
    ///<returns>True is the element was successfully deserialized</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, so its members are matched before
      // the ones here.
      if (base.ReadXmlElement(reader))
        return true;
      // Returns true only for a recognised element name. False tells the caller that the element
      // belongs to neither this class nor its base.
      if (reader.Name == _xml_element_CustomOrigin)
      {
        _customOrigin = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      if (reader.Name == _xml_element_GeographicCoordinateSystem)
      {
        _geographicCoordinateSystem = reader.ReadExternalElement<GeographicCoordinateSystem>();
        return true;
      }
      if (reader.Name == _xml_element_GridLines)
      {
        _gridLines = reader.ReadCIMArrayElement<CIMGridLine>();
        return true;
      }
      if (reader.Name == _xml_element_IsAutoScaled)
      {
        _isAutoScaled = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_UseMapClipShape)
      {
        _useMapClipShape = reader.ReadBasicElement<Boolean>();
        return true;
      }
      return false;
    }

    ///<summary>Serializes this object to the specified XmlWriter.</summary>
    ///<param name="writer">an XmlWriter instance to write to</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, and the elements here follow in a fixed order after them.
      base.WriteXmlElements(writer);
      writer.WriteGeometryElement<MapPoint>(_xml_element_CustomOrigin, _customOrigin);
      writer.WriteElement<GeographicCoordinateSystem>(_xml_element_GeographicCoordinateSystem, _geographicCoordinateSystem);
      writer.WriteArrayElement(_xml_element_GridLines, _gridLines);
      writer.WriteElement<Boolean>(_xml_element_IsAutoScaled, _isAutoScaled);
      writer.WriteElement<Boolean>(_xml_element_UseMapClipShape, _useMapClipShape);
    }
    #endregion

    #region JSON
    ///<summary>Serializes this object to the specified JObject.</summary>
    ///<param name="jObject">a JSON serialization component</param>
    ///<param name="settings"> serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddExternalObjectProperty(_json_property_customOrigin, _customOrigin, settings);
      jObject.AddExternalObjectProperty(_json_property_geographicCoordinateSystem, _geographicCoordinateSystem, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_gridLines, _gridLines, settings);
      // The third argument is the member's default value. It matches the field initializer: false
      // here and true for UseMapClipShape.
      jObject.AddValueProperty(_json_property_isAutoScaled, _isAutoScaled, false, settings);
      jObject.AddValueProperty(_json_property_useMapClipShape, _useMapClipShape, true, settings);
    }

    ///<summary>Deserializes this object from the specified JObject.</summary>
    ///<param name="jObject">a JSON serialization component</param>
    ///<param name="settings"> deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each TrySet call works by ref on the field, so no change notifications are raised while
      // reading.
      jObject.TrySetExternalObjectMember<MapPoint>(_json_property_customOrigin, ref _customOrigin);
      jObject.TrySetExternalObjectMember<GeographicCoordinateSystem>(_json_property_geographicCoordinateSystem, ref _geographicCoordinateSystem);
      jObject.TrySetCIMObjectArrayMember(_json_property_gridLines, ref _gridLines, settings);
      jObject.TrySetSimpleMember(_json_property_isAutoScaled, ref _isAutoScaled);
      jObject.TrySetSimpleMember(_json_property_useMapClipShape, ref _useMapClipShape);
    }

    ///<summary>Creates a CIM object from a JSON serialization.</summary>
    ///<param name="json"> serialized JSON</param>
    ///<param name="settings"> deserialization settings</param>
    ///<returns>CIMObject</returns>
    public static CIMGraticule FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGraticule>(json, settings);
    }

    /// <summary>
    /// JSON serialization of a CIMGraticule object.
    /// <paramref name="settings"/>.
    /// </summary>
    /// <param name="settings"> serialization settings</param>
    /// <exception cref="CoreException">If serialization fails.</exception>
    /// <returns>Serialized object</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clones a CIMGraticule object
    /// </summary>
    /// <returns>A clone of a CIMGraticule object</returns>
    public CIMGraticule Clone()
    {
      return ProJsonUtils.Clone<CIMGraticule>(this);
    }
    #endregion

    #region BinaryIO
    /// <summary>Reads the CIM object from the given BinaryReader.</summary>
    /// <param name="reader">a BinaryReader instance to read from</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // Fields must be read in exactly the order Serialize writes them. Reordering either side
      // breaks existing binary data.
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry(ref _customOrigin, reader);
      BinaryUtil.ReadSpatialReference(ref _geographicCoordinateSystem, reader);
      BinaryUtil.ReadCIMObjectArray(ref _gridLines, reader);
      _isAutoScaled = BinaryUtil.ReadVariantBool(reader, true);
      _useMapClipShape = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>Writes the CIM object to the given BinaryWriter.</summary>
    /// <param name="writer">a BinaryWriter instance to serialize to</param>
    /// <param name="writeCLSID">true to write GUID</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID. The base is called with false so one record never
      // carries two GUIDs.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry(_customOrigin, writer);
      BinaryUtil.WriteSpatialReference(_geographicCoordinateSystem, writer);
      BinaryUtil.WriteCIMObjectArray(_gridLines, writer);
      BinaryUtil.WriteVariantBool(_isAutoScaled, writer);
      BinaryUtil.WriteVariantBool(_useMapClipShape, writer);
    }

    /// <summary>Constant GUID for serializing members of this class.</summary>
    internal static Guid CLSID { get; } = new Guid("762bd084-326f-4edd-81d2-882d0cec6170");
    #endregion
  }
}
