/*
 * Defines three serializable CIM classes: a 3D object marker, a per-level model entry that the
 * marker holds as an array, and a diagram layer that adds a reference scale and a network diagram
 * data connection to a group layer. Each class supports three formats, XML, JSON and binary, and
 * every override calls the base class first so inherited fields are handled before this class adds
 * its own. XML reading is dispatched element by element through ReadXmlElement, while XML writing,
 * JSON and binary each handle all fields in one pass. In each class the binary reader consumes
 * fields in exactly the order the binary writer emits them, so the two methods must be changed
 * together.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
  #region CIMObjectMarker3D
  /// <summary>
  /// Marker with a model reference, width, depth, tint color, level entries and a primitive shape
  /// type; each property setter raises a change notification named after the matching XML element.
  /// </summary>
  public class CIMObjectMarker3D : ArcGIS.Core.CIM.CIMMarker
  {
    /// <summary>
    /// XML element names, which also serve as the property names passed to RaisePropertyChanged, so
    /// renaming one changes both the XML and the notification.
    /// </summary>
    private const string _xml_element_ModelURI = "ModelURI";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Depth = "Depth";
    private const string _xml_element_TintColor = "TintColor";
    private const string _xml_element_IsRestricted = "IsRestricted";
    private const string _xml_element_Thumbnail = "Thumbnail";
    private const string _xml_element_UseAnchorPoint = "UseAnchorPoint";
    private const string _xml_element_LODs = "LODs";
    private const string _xml_element_PrimitiveShapeType = "PrimitiveShapeType";
    /// <summary>
    /// JSON property names are the camel-case forms of the XML names and must stay in step with
    /// both JSON methods.
    /// </summary>
    private const string _json_property_modelURI = "modelURI";
    private const string _json_property_width = "width";
    private const string _json_property_depth = "depth";
    private const string _json_property_tintColor = "tintColor";
    private const string _json_property_isRestricted = "isRestricted";
    private const string _json_property_thumbnail = "thumbnail";
    private const string _json_property_useAnchorPoint = "useAnchorPoint";
    private const string _json_property_lODs = "lODs";
    private const string _json_property_primitiveShapeType = "primitiveShapeType";

    private string _modelURI;
    /// <summary>
    /// The initializers 10 and 1 here must match the default values passed for width and depth in
    /// the JSON Serialize method, because those calls name the defaults separately.
    /// </summary>
    private double _width = 10d;
    private double _depth = 1d;
    private ArcGIS.Core.CIM.CIMColor _tintColor;
    private bool _isRestricted;
    private string _thumbnail;
    /// <summary>
    /// Unlike the other flag, this one starts true, and the JSON Serialize call passes true as its
    /// default to match.
    /// </summary>
    private bool _useAnchorPoint = true;
    private CIMObjectMarker3DLOD[] _lODs;
    /// <summary>
    /// Not initialized, so a new marker holds the enum's zero value until a reader or the setter
    /// assigns one.
    /// </summary>
    private ArcGIS.Core.CIM.PrimitiveShapeType _primitiveShapeType;

    public CIMObjectMarker3D()
    {
    }

    public string ModelURI
    {
      get
      {
        return _modelURI;
      }
      set
      {
        _modelURI = value;
        RaisePropertyChanged(_xml_element_ModelURI);
      }
    }

    public double Width
    {
      get
      {
        return _width;
      }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    public double Depth
    {
      get
      {
        return _depth;
      }
      set
      {
        _depth = value;
        RaisePropertyChanged(_xml_element_Depth);
      }
    }

    public ArcGIS.Core.CIM.CIMColor TintColor
    {
      get
      {
        return _tintColor;
      }
      set
      {
        _tintColor = value;
        RaisePropertyChanged(_xml_element_TintColor);
      }
    }

    public bool IsRestricted
    {
      get
      {
        return _isRestricted;
      }
      set
      {
        _isRestricted = value;
        RaisePropertyChanged(_xml_element_IsRestricted);
      }
    }

    public string Thumbnail
    {
      get
      {
        return _thumbnail;
      }
      set
      {
        _thumbnail = value;
        RaisePropertyChanged(_xml_element_Thumbnail);
      }
    }

    public bool UseAnchorPoint
    {
      get
      {
        return _useAnchorPoint;
      }
      set
      {
        _useAnchorPoint = value;
        RaisePropertyChanged(_xml_element_UseAnchorPoint);
      }
    }

    public CIMObjectMarker3DLOD[] LODs
    {
      get
      {
        return _lODs;
      }
      set
      {
        _lODs = value;
        RaisePropertyChanged(_xml_element_LODs);
      }
    }

    public ArcGIS.Core.CIM.PrimitiveShapeType PrimitiveShapeType
    {
      get
      {
        return _primitiveShapeType;
      }
      set
      {
        _primitiveShapeType = value;
        RaisePropertyChanged(_xml_element_PrimitiveShapeType);
      }
    }

    #region Xml
    /// <summary>
    /// Tries the base class first and returns true as soon as it consumes the element; otherwise it
    /// matches the current element name against this class's names, reads that one element into its
    /// field and returns true. It returns false for a name it does not know, leaving that element
    /// to the caller, and if a name appears twice the later value overwrites the earlier one.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_ModelURI)
      {
        _modelURI = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Width)
      {
        _width = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Depth)
      {
        _depth = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_TintColor)
      {
        // Color and level array use the CIM element readers rather than the basic reader, since
        // they hold nested CIM objects instead of single values.
        _tintColor = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>(reader);
        return true;
      }
      if (reader.Name == _xml_element_IsRestricted)
      {
        _isRestricted = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Thumbnail)
      {
        _thumbnail = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_UseAnchorPoint)
      {
        _useAnchorPoint = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_LODs)
      {
        _lODs = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMObjectMarker3DLOD>(reader);
        return true;
      }
      if (reader.Name == _xml_element_PrimitiveShapeType)
      {
        _primitiveShapeType = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.PrimitiveShapeType>(reader);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes base elements first, then this class's elements in a fixed order; reading does not
    /// depend on that order, since ReadXmlElement matches by name.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ModelURI, _modelURI, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Width, _width, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Depth, _depth, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMColor>(writer, _xml_element_TintColor, _tintColor, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_IsRestricted, _isRestricted, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Thumbnail, _thumbnail, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_UseAnchorPoint, _useAnchorPoint, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMObjectMarker3DLOD>(writer, _xml_element_LODs, _lODs, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.PrimitiveShapeType>(writer, _xml_element_PrimitiveShapeType, _primitiveShapeType, false);
    }
    #endregion

    #region Json
    /// <summary>
    /// Adds base properties to the same JObject, then this class's properties. Width, depth and
    /// both flags are passed together with their field initializer values so the helper has the
    /// default to compare with.
    /// </summary>
    internal override void Serialize(JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_modelURI, _modelURI, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_width, _width, 10d, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_depth, _depth, 1d, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_tintColor, _tintColor, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_isRestricted, _isRestricted, false, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_thumbnail, _thumbnail, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_useAnchorPoint, _useAnchorPoint, true, settings);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_lODs, _lODs, settings);
      // Unlike every other property, the shape type is assigned directly as the enum's name
      // string, so it is written on every call regardless of settings or default value.
      jObject[_json_property_primitiveShapeType] = _primitiveShapeType.ToString();
    }

    /// <summary>
    /// Fills this instance from a JObject after the base class has read its part. Most members go
    /// through TrySet helpers that take the field by ref; the tint color is instead assigned from a
    /// return value, so its previous value is replaced on every call, even when the property is
    /// absent.
    /// </summary>
    internal override void Deserialize(JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_modelURI, ref _modelURI);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_width, ref _width);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_depth, ref _depth);
      _tintColor = ProJsonUtils.TryGetCIMColorMember(jObject, _json_property_tintColor, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isRestricted, ref _isRestricted);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_thumbnail, ref _thumbnail);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_useAnchorPoint, ref _useAnchorPoint);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_lODs, ref _lODs, settings);
      // Reads the shape type through an enum helper, the counterpart of the name string written by
      // Serialize.
      JsonUtils.TrySetEnumMember(jObject, _json_property_primitiveShapeType, ref _primitiveShapeType);
    }

    /// <summary>
    /// Entry point for building a marker from JSON text; settings may be left null.
    /// </summary>
    public static CIMObjectMarker3D FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMObjectMarker3D>(json, settings);
    }

    public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Returns a new marker produced by the shared JSON clone helper, typed as this class.
    /// </summary>
    public CIMObjectMarker3D Clone()
    {
      return ArcGIS.Core.CIM.JsonUtils.Clone<CIMObjectMarker3D>(this);
    }

    #endregion Json

    #region Binary
    /// <summary>
    /// CLSID for serialization.
    /// Its value is 5FC65322-A91E-4D6F-957A-03EA60A541CA.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x5FC65322U, 0xA91E, 0x4D6F, 0x95, 0x7A, 0x03, 0xEA, 0x60, 0xA5, 0x41, 0xCA);

    /// <summary>
    /// Reads fields in the same order Serialize writes them after the base data: model reference,
    /// width, depth, color, restriction flag, thumbnail, anchor flag, level array, shape type. It
    /// does not read a CLSID itself.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);

        _modelURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        // Width and depth are each read as an 8-byte double, so together they take 16 consecutive
        // bytes.
        _width = reader.ReadDouble();
        _depth = reader.ReadDouble();
        // The cast with as yields null if the stored object is not a CIMColor.
        _tintColor = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMColor;
        _isRestricted = BinaryUtil.ReadVariantBool(reader, true);
        _thumbnail = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        _useAnchorPoint = BinaryUtil.ReadVariantBool(reader, true);
        BinaryUtil.ReadCIMObjectArray(ref _lODs, reader);
        // The shape type is stored as a 4-byte integer and cast back, mirroring the
        // Convert.ToInt32 write in Serialize.
        _primitiveShapeType = (ArcGIS.Core.CIM.PrimitiveShapeType)reader.ReadInt32();
    }

    /// <summary>
    /// Writes this class's CLSID only when writeCLSID is true, then calls the base with false, so
    /// at most one CLSID, this class's, is written ahead of the field data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
        if (writeCLSID)
        {
            BinaryUtil.WriteGuid(CLSID, writer);
        }

          base.Serialize(writer, false);

      BinaryUtil.WriteString(_modelURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_width);
      writer.Write(_depth);
      BinaryUtil.WriteCIMObject(_tintColor, writer);
      BinaryUtil.WriteVariantBool(_isRestricted, writer);
      BinaryUtil.WriteString(_thumbnail, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_useAnchorPoint, writer);
      BinaryUtil.WriteCIMObjectArray(_lODs, writer); 
      // The enum is written as an Int32 so it matches the ReadInt32 in the binary Deserialize
      // method.
      writer.Write(Convert.ToInt32(_primitiveShapeType));      
    }
    #endregion Binary
  }
  #endregion CIMObjectMarker3D

  #region CIMObjectMarker3DLOD
  /// <summary>
  /// Level entry pairing a face count with a model reference, stored in the marker's level array;
  /// it is marked obsolete but is still serialized in all three formats.
  /// </summary>
  [Obsolete("CIMObjectMarker3DLOD is deprecated at 3.0. ")]
  public class CIMObjectMarker3DLOD : ArcGIS.Core.CIM.CIMObject
  {
    private const string _xml_element_FaceCount = "FaceCount";
    private const string _xml_element_ModelURI = "ModelURI";
    private const string _json_property_faceCount = "faceCount";
    private const string _json_property_modelURI = "modelURI";

    private int _faceCount;
    private string _modelURI;

    public CIMObjectMarker3DLOD()
    {
    }

    public int FaceCount
    {
      get
      {
        return _faceCount;
      }
      set
      {
        _faceCount = value;
        RaisePropertyChanged(_xml_element_FaceCount);
      }
    }

    public string ModelURI
    {
      get
      {
        return _modelURI;
      }
      set
      {
        _modelURI = value;
        RaisePropertyChanged(_xml_element_ModelURI);
      }
    }

    #region Xml
    /// <summary>
    /// Same dispatch as the marker: the base class gets the first chance, then the two local names
    /// are matched, and false is returned for anything else.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_FaceCount)
      {
        _faceCount = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ModelURI)
      {
        _modelURI = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<int>(writer, _xml_element_FaceCount, _faceCount, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ModelURI, _modelURI, false);
    }
    #endregion

    #region Json
    internal override void Serialize(JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Face count is passed with default 0, matching the field's implicit initial value.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_faceCount, _faceCount, 0, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_modelURI, _modelURI, true);
    }

    internal override void Deserialize(JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_faceCount, ref _faceCount);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_modelURI, ref _modelURI);
    }

    public static CIMObjectMarker3DLOD FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMObjectMarker3DLOD>(json, settings);
    }

    public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMObjectMarker3DLOD Clone()
    {
      return ArcGIS.Core.CIM.JsonUtils.Clone<CIMObjectMarker3DLOD>(this);
    }

    #endregion Json

    #region Binary
    /// <summary>
    /// CLSID for serialization.
    /// Its value is 9F0BAC94-AAC8-4006-8559-BC10047AF45B.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x9F0BAC94U, 0xAAC8, 0x4006, 0x85, 0x59, 0xbc, 0x10, 0x04, 0x7a, 0xf4, 0x5b);

    /// <summary>
    /// Reads the 4-byte face count, then the character-count-prefixed model string, the same order
    /// Serialize uses.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _faceCount = reader.ReadInt32();
      _modelURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// As with the marker, an optional CLSID, base data without a second CLSID, then the face count
    /// as Int32 and the model reference as a string.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);

      writer.Write(_faceCount);
      BinaryUtil.WriteString(_modelURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion Binary
  }
  #endregion CIMObjectMarker3DLOD

  #region CIMDiagramLayer

  /// <summary>
  /// Group layer that adds a reference scale and a network diagram data connection, both carried
  /// through XML, JSON and binary.
  /// </summary>
  public class CIMDiagramLayer : ArcGIS.Core.CIM.CIMGroupLayer
  {
    /// <summary>
    /// Starts at 1.0, the same value the JSON Serialize method passes as its default.
    /// </summary>
    private double _referenceScale = 1.0;
    private const string _xml_element_ReferenceScale = "ReferenceScale";
    private const string _xml_element_DataConnection = "DataConnection";

    public CIMDiagramLayer()
    {
    }

    public double ReferenceScale
    {
      get
      {
        return _referenceScale;
      }
      set
      {
        _referenceScale = value;
        // The notification name is a literal string; it equals the XML element constant declared
        // above, so the two must be kept the same by hand.
        RaisePropertyChanged("ReferenceScale");
      }
    }

    private CIMNetworkDiagramDataConnection _dataConnection;

    /// <summary>
    /// Network diagram data connection properies for diagram layer.
    /// </summary>
    public CIMNetworkDiagramDataConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        _dataConnection = value;
        RaisePropertyChanged("DataConnection");
      }
    }

    #region Xml

    /// <summary>
    /// Base elements first, then the reference scale as a double and the data connection as a
    /// nested CIM element; any other name returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_ReferenceScale)
      {
        _referenceScale =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }

      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection =
            ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMNetworkDiagramDataConnection>(reader);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the base layer's elements first, then the scale and the connection.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ReferenceScale, _referenceScale, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMNetworkDiagramDataConnection>(writer, _xml_element_DataConnection, _dataConnection, false);
    }
    #endregion

    #region Json
    private const string _json_property_referenceScale = "referenceScale";
    private const string _json_property_dataConnection = "dataConnection";

    /// <summary>
    /// Scale goes through the default-aware value helper with 1.0; the connection is added as a
    /// nested CIM object.
    /// </summary>
    internal override void Serialize(JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_referenceScale, _referenceScale, 1.0, settings);

      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_dataConnection, _dataConnection, settings);
    }

    internal override void Deserialize(JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_referenceScale, ref _referenceScale);
      // The connection is set through a ref helper, unlike the marker's tint color, which is
      // assigned from a return value.
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_dataConnection, ref _dataConnection, settings);
    }

    public static CIMDiagramLayer FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMDiagramLayer>(json, settings);
    }
    public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMDiagramLayer Clone()
    {
      return ArcGIS.Core.CIM.JsonUtils.Clone<CIMDiagramLayer>(this);
    }
    #endregion Json

    #region Binary
    /// <summary>
    /// CLSID for serialization.
    /// Its value is 485F036A-0C4C-4058-806C-75661DAD8F6D.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x485F036A, 0x0C4C, 0x4058, 0x80, 0x6C, 0x75, 0x66, 0x1D, 0xAD, 0x8F, 0x6D);

    /// <summary>
    /// Reads the 8-byte scale, then the connection; the as cast yields null if the stored object is
    /// not a network diagram data connection.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {

      base.Deserialize(reader);

      _referenceScale = reader.ReadDouble();
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDiagramDataConnection;
    }

    /// <summary>
    /// Optional CLSID, base data with its CLSID suppressed, then scale and connection in the order
    /// Deserialize expects.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);

      writer.Write(_referenceScale);
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
    }

    #endregion Binary
  }
  #endregion CIMDiagramLayer

}
