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
  /// CIM class for MeasuredGrid
  /// </summary>
  public class CIMMeasuredGrid : CIMMapGrid
  {
    //Class Declarations


    private const string _xml_element_CustomOrigin = "CustomOrigin";
    /// <summary>
    /// Element names are shared with RaisePropertyChanged, so a rename changes the serialized XML
    /// tag as well.
    /// </summary>
    private const string _xml_element_ProjectedCoordinateSystem = "ProjectedCoordinateSystem";
    private const string _xml_element_GridLines = "GridLines";
    private const string _xml_element_IsAutoScaled = "IsAutoScaled";
    private const string _xml_element_ClipUTMZone = "ClipUTMZone";
    private const string _xml_element_UseMapClipShape = "UseMapClipShape";
    private const string _json_property_customOrigin = "customOrigin";
    private const string _json_property_projectedCoordinateSystem = "projectedCoordinateSystem";
    private const string _json_property_gridLines = "gridLines";
    private const string _json_property_isAutoScaled = "isAutoScaled";
    private const string _json_property_clipUTMZone = "clipUTMZone";
    private const string _json_property_useMapClipShape = "useMapClipShape";
    private MapPoint _customOrigin;
    private ProjectedCoordinateSystem _projectedCoordinateSystem;
    private CIMGridLine[] _gridLines;
    private Boolean _isAutoScaled;
    private Boolean _clipUTMZone;
    /// <summary>
    /// Defaults to true, matching the true default given to the JSON writer for useMapClipShape.
    /// </summary>
    private Boolean _useMapClipShape = true;

    /// <summary>
    /// Set the ProjectedCoordinateSystem from the given SpatialReference object.
    /// </summary>
    ///<param name="sr">
    /// The SpatialReference to initialize ProjectedCoordinateSystem. If the input is not projected, this does nothing.
    /// </param>
    public void SetProjectedCoordinateSystem(ArcGIS.Core.Geometry.SpatialReference sr)
    {
      // A null or non-projected reference returns early. The current projected system is kept, not
      // cleared.
      if (sr == null || !sr.IsProjected)
        return;
      //turn the CoordinateSystem into the struct expected by CIMGridGraticule.
      ProjectedCoordinateSystem pcs = XmlUtil.DeserializeXML<ProjectedCoordinateSystem>(sr.ToXml());
      // Set through the property so listeners get a change notification.
      ProjectedCoordinateSystem = pcs;
    }

    /// <summary>
    /// Create a new SpatialReference from the ProjectedCoordinateSystem property
    /// </summary>
    /// <returns>
    /// A spatial reference
    /// </returns>
    public ArcGIS.Core.Geometry.SpatialReference GetProjectedCoordinateSystem()
    {
      // Returns null when nothing is set. Each non-null call builds a fresh SpatialReference from
      // XML.
      if (ProjectedCoordinateSystem == null)
        return null;
      return SpatialReferenceBuilder.FromXml(XmlUtil.SerializeCartoXObject(ProjectedCoordinateSystem));
    }

    /// <summary>
    /// Custom origin of the measured grid reference system.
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
    /// Projected coordinate system of the measured grid.
    /// </summary>
    public ProjectedCoordinateSystem ProjectedCoordinateSystem
    {
      get { return _projectedCoordinateSystem; }
      set
      {
        _projectedCoordinateSystem = value;
        RaisePropertyChanged(_xml_element_ProjectedCoordinateSystem);
      }
    }

    /// <summary>
    /// The grid lines contained in the measured grid.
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
    /// True if grids should be clipped to the UTM zone boundary. 
    /// </summary>
    public Boolean ClipUTMZone
    {
      get { return _clipUTMZone; }
      set
      {
        _clipUTMZone = value;
        RaisePropertyChanged(_xml_element_ClipUTMZone);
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
      // The base class reads its elements first. Return false for any name not matched here.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_CustomOrigin)
      {
        _customOrigin = reader.ReadGeometryElement<MapPoint>();
        return true;
      }
      if (reader.Name == _xml_element_ProjectedCoordinateSystem)
      {
        _projectedCoordinateSystem = reader.ReadExternalElement<ProjectedCoordinateSystem>();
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
      if (reader.Name == _xml_element_ClipUTMZone)
      {
        _clipUTMZone = reader.ReadBasicElement<Boolean>();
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
      // XML element order: base members, then origin, coordinate system, lines and the three
      // flags.
      base.WriteXmlElements(writer);
      writer.WriteGeometryElement<MapPoint>(_xml_element_CustomOrigin, _customOrigin);
      writer.WriteElement<ProjectedCoordinateSystem>(_xml_element_ProjectedCoordinateSystem, _projectedCoordinateSystem);
      writer.WriteArrayElement(_xml_element_GridLines, _gridLines);
      writer.WriteElement<Boolean>(_xml_element_IsAutoScaled, _isAutoScaled);
      writer.WriteElement<Boolean>(_xml_element_ClipUTMZone, _clipUTMZone);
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
      jObject.AddExternalObjectProperty(_json_property_projectedCoordinateSystem, _projectedCoordinateSystem, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_gridLines, _gridLines, settings);
      // The defaults passed here (false, false, true) match the field initial values.
      jObject.AddValueProperty(_json_property_isAutoScaled, _isAutoScaled, false, settings);
      jObject.AddValueProperty(_json_property_clipUTMZone, _clipUTMZone, false, settings);
      jObject.AddValueProperty(_json_property_useMapClipShape, _useMapClipShape, true, settings);
    }

    ///<summary>Deserializes this object from the specified JObject.</summary>
    ///<param name="jObject">a JSON serialization component</param>
    ///<param name="settings"> deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // TrySet works on the fields directly, so deserializing raises no property notifications.
      jObject.TrySetExternalObjectMember<MapPoint>(_json_property_customOrigin, ref _customOrigin);
      jObject.TrySetExternalObjectMember<ProjectedCoordinateSystem>(_json_property_projectedCoordinateSystem, ref _projectedCoordinateSystem);
      jObject.TrySetCIMObjectArrayMember(_json_property_gridLines, ref _gridLines, settings);
      jObject.TrySetSimpleMember(_json_property_isAutoScaled, ref _isAutoScaled);
      jObject.TrySetSimpleMember(_json_property_clipUTMZone, ref _clipUTMZone);
      jObject.TrySetSimpleMember(_json_property_useMapClipShape, ref _useMapClipShape);
    }

    ///<summary>Creates a CIM object from a JSON serialization.</summary>
    ///<param name="json"> serialized JSON</param>
    ///<param name="settings"> deserialization settings</param>
    ///<returns>CIMObject</returns>
    public static CIMMeasuredGrid FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMeasuredGrid>(json, settings);
    }

    /// <summary>
    /// JSON serialization of a CIMMeasuredGrid object.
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
    /// Clones a CIMMeasuredGrid object
    /// </summary>
    /// <returns>A clone of a CIMMeasuredGrid object</returns>
    public CIMMeasuredGrid Clone()
    {
      return ProJsonUtils.Clone<CIMMeasuredGrid>(this);
    }
    #endregion

    #region BinaryIO
    /// <summary>Reads the CIM object from the given BinaryReader.</summary>
    /// <param name="reader">a BinaryReader instance to read from</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // Read order must match Serialize exactly. ClipUTMZone sits between IsAutoScaled and
      // UseMapClipShape in the stream.
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry(ref _customOrigin, reader);
      BinaryUtil.ReadSpatialReference(ref _projectedCoordinateSystem, reader);
      BinaryUtil.ReadCIMObjectArray(ref _gridLines, reader);
      _isAutoScaled = BinaryUtil.ReadVariantBool(reader, true);
      _clipUTMZone = BinaryUtil.ReadVariantBool(reader, true);
      _useMapClipShape = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>Writes the CIM object to the given BinaryWriter.</summary>
    /// <param name="writer">a BinaryWriter instance to serialize to</param>
    /// <param name="writeCLSID">true to write GUID</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only at the top level. The base is called with false to avoid a second
      // GUID.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry(_customOrigin, writer);
      BinaryUtil.WriteSpatialReference(_projectedCoordinateSystem, writer);
      BinaryUtil.WriteCIMObjectArray(_gridLines, writer);
      BinaryUtil.WriteVariantBool(_isAutoScaled, writer);
      BinaryUtil.WriteVariantBool(_clipUTMZone, writer);
      BinaryUtil.WriteVariantBool(_useMapClipShape, writer);
    }

    /// <summary>Constant GUID for serializing members of this class.</summary>
    internal static Guid CLSID { get; } = new Guid("a5bbce7d-41c0-4493-8003-53549932a732");
    #endregion
  }
}
