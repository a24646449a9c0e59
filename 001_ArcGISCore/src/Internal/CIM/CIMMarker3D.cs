/*
 * Holds the settings of a 3D marker symbol (level-of-detail entries with their distance
 * thresholds, width, depth, color, a restriction flag, shape vertex and texture strings, and a
 * thumbnail) and moves them through XML, JSON and binary forms. Each property setter stores the
 * value and raises a change notification named by the matching XML element constant. Every reader
 * and writer handles the base CIMMarker first and then this class's fields, so the marker data
 * always follows the inherited data. FromJson, ToJson and Clone hand the whole object to shared
 * utility methods.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// CIM 3D Marker class
  /// </summary>
  /// <remarks>
  ///<para>This is a PRO SDK CIM class.</para>
  ///</remarks>
  public class CIMMarker3D : CIMMarker
  {
    #region XML Constants
    private const string _xml_element_LODLevels = "LODLevels";
    private const string _xml_element_LODDistances = "LODDistances";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Depth = "Depth";
    private const string _xml_element_Color = "Color";
    private const string _xml_element_IsRestricted = "IsRestricted";
    private const string _xml_element_ShapeVertices = "ShapeVertices";
    private const string _xml_element_Textures = "Textures";
    private const string _xml_element_Thumbnail = "Thumbnail";
    #endregion

    #region JSON Constants
    /// <summary>
    /// JSON names are lower-camel versions of the XML names, kept as written; the first one is
    /// spelled lODLevels.
    /// </summary>
    private const string _json_property_lODLevels = "lODLevels";
    private const string _json_property_lODDistances = "lODDistances";
    private const string _json_property_width = "width";
    private const string _json_property_depth = "depth";
    private const string _json_property_color = "color";
    private const string _json_property_isRestricted = "isRestricted";
    private const string _json_property_shapeVertices = "shapeVertices";
    private const string _json_property_textures = "textures";
    private const string _json_property_thumbnail = "thumbnail";
    #endregion

    #region Private Members
    private CIM3DMarkerLOD[] _lODLevels;
    private double[] _lODDistances;
    /// <summary>
    /// Starts at 10.0 on a new object, the same value the JSON writer is given as the width
    /// default.
    /// </summary>
    private double _width = 10.0;
    /// <summary>
    /// Starts at 1.0, matching the depth default passed to the JSON writer.
    /// </summary>
    private double _depth = 1.0;
    private CIMColor _color;
    private bool _isRestricted;
    private string[] _shapeVertices;
    private string[] _textures;
    private string _thumbnail;
    #endregion

    #region Public Properties
    /// <summary>
    /// The descriptions of the levels of detail of the 3D marker
    /// </summary>
    public CIM3DMarkerLOD[] LODLevels
    {
      get { return _lODLevels; }
      set
      {
        _lODLevels = value;
        // The notification name is the XML element constant, which here equals the property name,
        // so listeners see "LODLevels".
        RaisePropertyChanged(_xml_element_LODLevels);
      }
    }

    /// <summary>
    /// The distance thresholds for each level of detail in the 3D marker
    /// </summary>
    public double[] LODDistances
    {
      get { return _lODDistances; }
      set
      {
        _lODDistances = value;
        RaisePropertyChanged(_xml_element_LODDistances);
      }
    }

    /// <summary>
    /// The width of the 3D marker.   The default width is 10.0 points
    /// </summary>
    public double Width
    {
      get { return _width; }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    /// <summary>
    /// The depth of the 3D marker.  The default depth is 1.0 points
    /// </summary>
    public double Depth
    {
      get { return _depth; }
      set
      {
        _depth = value;
        RaisePropertyChanged(_xml_element_Depth);
      }
    }

    /// <summary>
    /// The color of the 3D marker.  This element is deprecated at 3.0.
    /// </summary>
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    /// <summary>
    /// True to specify that the color is set in <see cref="CIM3DMarkerLOD.MaterialProperties"/>.  This element is deprecated at 3.0.
    /// </summary>
    public bool IsRestricted
    {
      get { return _isRestricted; }
      set
      {
        _isRestricted = value;
        RaisePropertyChanged(_xml_element_IsRestricted);
      }
    }

    /// <summary>
    /// The shape vertices of the 3D marker
    /// </summary>
    public string[] ShapeVertices
    {
      get { return _shapeVertices; }
      set
      {
        _shapeVertices = value;
        RaisePropertyChanged(_xml_element_ShapeVertices);
      }
    }

    /// <summary>
    /// The textures to be applied to the shape vertices of the 3D marker
    /// </summary>
    public string[] Textures
    {
      get { return _textures; }
      set
      {
        _textures = value;
        RaisePropertyChanged(_xml_element_Textures);
      }
    }

    /// <summary>
    /// Gets or sets the thumbnail.
    /// </summary>
    public string Thumbnail { get => _thumbnail; set { _thumbnail = value; RaisePropertyChanged(_xml_element_Thumbnail); } }

    #endregion

    #region XML Serialization
    /// <summary>
    /// Called once per child element. The base class gets the first chance, and true means the
    /// element was consumed; false leaves an unrecognised element to the caller. Fields are
    /// assigned directly, so reading raises no property-change notifications.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Elements are matched by name, so their order in the XML does not matter for this class's
      // own fields.
      if (reader.Name == _xml_element_LODLevels)
      {
        _lODLevels = reader.ReadCIMArrayElement<CIM3DMarkerLOD>();
        return true;
      }
      if (reader.Name == _xml_element_LODDistances)
      {
        _lODDistances = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Depth)
      {
        _depth = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Color)
      {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_IsRestricted)
      {
        _isRestricted = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShapeVertices)
      {
        _shapeVertices = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Textures)
      {
        _textures = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Thumbnail)
      {
        _thumbnail = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Base elements come first, then this class's elements in a fixed order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_LODLevels, _lODLevels);
      writer.WriteArrayElement(_xml_element_LODDistances, _lODDistances);
      writer.WriteElement(_xml_element_Width, _width);
      writer.WriteElement(_xml_element_Depth, _depth);
      writer.WriteElement(_xml_element_Color, _color);
      writer.WriteElement(_xml_element_IsRestricted, _isRestricted);
      writer.WriteArrayElement(_xml_element_ShapeVertices, _shapeVertices);
      writer.WriteArrayElement(_xml_element_Textures, _textures);
      writer.WriteElement(_xml_element_Thumbnail, _thumbnail);
    }
    #endregion

    #region JSON Serialization
    /// <summary>
    /// Base properties are added first. Width, depth and isRestricted are passed their field
    /// defaults (10, 1 and false) as default values, and thumbnail is flagged to be skipped when
    /// null or empty, so whether these appear depends on the helper and the settings.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_lODLevels, _lODLevels, settings);
      jObject.AddSimpleArrayProperty(_json_property_lODDistances, _lODDistances);
      jObject.AddValueProperty(_json_property_width, _width, (double?)10, settings);
      jObject.AddValueProperty(_json_property_depth, _depth, (double?)1, settings);
      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
      jObject.AddValueProperty(_json_property_isRestricted, _isRestricted, (bool?)false, settings);
      jObject.AddSimpleArrayProperty(_json_property_shapeVertices, _shapeVertices);
      jObject.AddSimpleArrayProperty(_json_property_textures, _textures);
      jObject.AddValueProperty(_json_property_thumbnail, _thumbnail, skipNullOrEmptyValue: true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each TrySet call takes the field by ref, so a property the helper does not assign leaves
      // the field as it was, such as the 10.0 width on a new object.
      jObject.TrySetCIMObjectArrayMember(_json_property_lODLevels, ref _lODLevels, settings);
      jObject.TrySetSimpleArrayMember(_json_property_lODDistances, ref _lODDistances);
      jObject.TrySetSimpleMember(_json_property_width, ref _width);
      jObject.TrySetSimpleMember(_json_property_depth, ref _depth);
      // Color is assigned from the helper's return value rather than by ref, so any earlier color
      // is replaced by whatever the helper returns.
      _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
      jObject.TrySetSimpleMember(_json_property_isRestricted, ref _isRestricted);
      jObject.TrySetSimpleArrayMember(_json_property_shapeVertices, ref _shapeVertices);
      jObject.TrySetSimpleArrayMember(_json_property_textures, ref _textures);
      jObject.TrySetSimpleMember(_json_property_thumbnail, ref _thumbnail);
    }

    /// <summary>
    /// Hides the base FromJson with new so callers get a CIMMarker3D without a cast.
    /// </summary>
    public static new CIMMarker3D FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMMarker3D>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null)=>JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Hides the base Clone so the copy is typed as CIMMarker3D; ProJsonUtils.Clone makes the copy.
    /// </summary>
    public new CIMMarker3D Clone() => ProJsonUtils.Clone(this);
    #endregion

    #region Binary Serialization
    /// <summary>
    /// Reads the fields in exactly the order Serialize writes them, after the base data. The class
    /// identifier is not read here, so the caller must already have consumed it. Changing the order
    /// on one side without the other makes every later field read from the wrong bytes.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadCIMObjectArray(ref _lODLevels, reader);
      _lODDistances = BinaryUtil.ReadDoubleArray(reader);
      _width = reader.ReadDouble();
      _depth = reader.ReadDouble();
      // The as cast turns a stored object that is not a CIMColor into null.
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _isRestricted = BinaryUtil.ReadVariantBool(reader, true);
      _shapeVertices = BinaryUtil.ReadStringArray(reader);
      _textures = BinaryUtil.ReadStringArray(reader);
      _thumbnail = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Identifier written ahead of this class's binary data when Serialize is asked to write it.
    /// </summary>
    internal static readonly Guid CLSID = new Guid(0x349F4139, 0xDA37, 0x4273, 0x8F, 0xD5, 0xC7, 0xA8, 0x9B, 0xFD, 0x35, 0x16);
    /// <summary>
    /// Writes the identifier only when writeCLSID is true and calls the base with false. A marker
    /// serialized directly therefore carries exactly one identifier, this class's, and not one per
    /// level of the hierarchy.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObjectArray(_lODLevels, writer);
      BinaryUtil.WriteSimpleArray(_lODDistances, writer);
      writer.Write(_width);
      writer.Write(_depth);
      BinaryUtil.WriteCIMObject(_color, writer);
      BinaryUtil.WriteVariantBool(_isRestricted, writer);
      BinaryUtil.WriteSimpleArray(_shapeVertices, writer);
      BinaryUtil.WriteSimpleArray(_textures, writer);
      // The thumbnail uses character-count sizing, matching the read side; both must use the same
      // size type.
      BinaryUtil.WriteString(_thumbnail, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
