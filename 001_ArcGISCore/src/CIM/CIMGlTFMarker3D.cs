/*
 * Describes a 3D marker through a main model URI and optional extra URIs, width and depth, a tint
 * color, two flags, a thumbnail string, animation properties, a primitive shape type, and a source
 * style name and symbol key. Each property setter stores its field and raises a change
 * notification named after the XML element. The XML writer, both JSON methods and both binary
 * methods let the base class go first, then handle the twelve members in the same order from
 * ModelURI to SourceSymbolKey. Width starts at 10, depth at 1 and UseAnchorPoint at true. The JSON
 * writer passes those same values as its defaults.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMglTFMarker3D : CIMMarker
  {
    /// <summary>
    /// Defaults
    /// 10, 1
    /// </summary>
    private double _width = 10d;
    private double _depth = 1d;
    /// <summary>
    /// Starts true, while IsRestricted starts false. The JSON writer passes true as this member's
    /// default to match.
    /// </summary>
    private bool _useAnchorPoint = true;
    public CIMglTFMarker3D() : base() { }
  public string ModelURI
  {
    get {return _modelURI;}
    set{_modelURI = value; RaisePropertyChanged(_xml_element_ModelURI);}
  }
  /// <summary>
  /// The setter stores the caller's array reference as given. Later changes to that array's
  /// elements raise no notification.
  /// </summary>
  public string[] AdditionalModelURIs
  {
    get {return _additionalModelURIs;}
    set{_additionalModelURIs = value; RaisePropertyChanged(_xml_element_AdditionalModelURIs);}
  }
  public double Width
  {
    get {return _width;}
    set{_width = value; RaisePropertyChanged(_xml_element_Width);}
  }
  public double Depth
  {
    get {return _depth;}
    set{_depth = value; RaisePropertyChanged(_xml_element_Depth);}
  }
  public CIMColor TintColor
  {
    get {return _tintColor;}
    set{_tintColor = value; RaisePropertyChanged(_xml_element_TintColor);}
  }
  public bool IsRestricted
  {
    get {return _isRestricted;}
    set{_isRestricted = value; RaisePropertyChanged(_xml_element_IsRestricted);}
  }
  public string Thumbnail
  {
    get {return _thumbnail;}
    set{_thumbnail = value; RaisePropertyChanged(_xml_element_Thumbnail);}
  }
  public bool UseAnchorPoint
  {
    get {return _useAnchorPoint;}
    set{_useAnchorPoint = value; RaisePropertyChanged(_xml_element_UseAnchorPoint);}
  }
  public CIMAnimatedSymbolProperties AnimatedSymbolProperties
  {
    get {return _animatedSymbolProperties;}
    set{_animatedSymbolProperties = value; RaisePropertyChanged(_xml_element_AnimatedSymbolProperties);}
  }
  /// <summary>
  /// The property has the same name as its enum type. In the casts and generic arguments below,
  /// PrimitiveShapeType resolves to the type.
  /// </summary>
  public PrimitiveShapeType PrimitiveShapeType
  {
    get {return _primitiveShapeType;}
    set{_primitiveShapeType = value; RaisePropertyChanged(_xml_element_PrimitiveShapeType);}
  }
  public string SourceStyleName
  {
    get {return _sourceStyleName;}
    set{_sourceStyleName = value; RaisePropertyChanged(_xml_element_SourceStyleName);}
  }
  public string SourceSymbolKey
  {
    get {return _sourceSymbolKey;}
    set{_sourceSymbolKey = value; RaisePropertyChanged(_xml_element_SourceSymbolKey);}
  }
  #region Fields
    /// <summary>
    /// Each member pairs a PascalCase XML element name with a camelCase JSON key. Width, depth and
    /// UseAnchorPoint have their backing fields declared above with their initial values.
    /// </summary>
    private const string _xml_element_ModelURI = "ModelURI";
    private const string _json_property_modelURI = "modelURI";
    private string _modelURI;
    private const string _xml_element_AdditionalModelURIs = "AdditionalModelURIs";
    private const string _json_property_additionalModelURIs = "additionalModelURIs";
    private string[] _additionalModelURIs;
    private const string _xml_element_Width = "Width";
    private const string _json_property_width = "width";
    private const string _xml_element_Depth = "Depth";
    private const string _json_property_depth = "depth";
    private const string _xml_element_TintColor = "TintColor";
    private const string _json_property_tintColor = "tintColor";
    private CIMColor _tintColor;
    private const string _xml_element_IsRestricted = "IsRestricted";
    private const string _json_property_isRestricted = "isRestricted";
    private bool _isRestricted;
    private const string _xml_element_Thumbnail = "Thumbnail";
    private const string _json_property_thumbnail = "thumbnail";
    private string _thumbnail;
    private const string _xml_element_UseAnchorPoint = "UseAnchorPoint";
    private const string _json_property_useAnchorPoint = "useAnchorPoint";
    private const string _xml_element_AnimatedSymbolProperties = "AnimatedSymbolProperties";
    private const string _json_property_animatedSymbolProperties = "animatedSymbolProperties";
    private CIMAnimatedSymbolProperties _animatedSymbolProperties;
    private const string _xml_element_PrimitiveShapeType = "PrimitiveShapeType";
    private const string _json_property_primitiveShapeType = "primitiveShapeType";
    private PrimitiveShapeType _primitiveShapeType;
    private const string _xml_element_SourceStyleName = "SourceStyleName";
    private const string _json_property_sourceStyleName = "sourceStyleName";
    private string _sourceStyleName;
    private const string _xml_element_SourceSymbolKey = "SourceSymbolKey";
    private const string _json_property_sourceSymbolKey = "sourceSymbolKey";
    private string _sourceSymbolKey;
    #endregion

    #region Xml Serialization
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first chance at each element. The final false hands unrecognised names
      // back to the caller.
      if (base.ReadXmlElement(reader))
          return true;

      if (reader.Name == _xml_element_ModelURI)
      {
        _modelURI = reader.ReadBasicElement<string>();
        return true;
      }
      
      if (reader.Name == _xml_element_AdditionalModelURIs)
      {
        // Reads the element as a whole string array and replaces the field with it, rather than
        // appending.
        _additionalModelURIs = reader.ReadCIMSimpleArrayElement<string>();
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
      
      if (reader.Name == _xml_element_TintColor)
      {
        _tintColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      
      if (reader.Name == _xml_element_IsRestricted)
      {
        _isRestricted = reader.ReadBasicElement<bool>();
        return true;
      }
      
      if (reader.Name == _xml_element_Thumbnail)
      {
        _thumbnail = reader.ReadBasicElement<string>();
        return true;
      }
      
      if (reader.Name == _xml_element_UseAnchorPoint)
      {
        _useAnchorPoint = reader.ReadBasicElement<bool>();
        return true;
      }
      
      if (reader.Name == _xml_element_AnimatedSymbolProperties)
      {
        _animatedSymbolProperties = reader.ReadCIMElement<CIMAnimatedSymbolProperties>();
        return true;
      }
      
      if (reader.Name == _xml_element_PrimitiveShapeType)
      {
        // The enum goes through the same generic basic-element reader used for strings, doubles
        // and bools.
        _primitiveShapeType = reader.ReadBasicElement<PrimitiveShapeType>();
        return true;
      }
      
      if (reader.Name == _xml_element_SourceStyleName)
      {
        _sourceStyleName = reader.ReadBasicElement<string>();
        return true;
      }
      
      if (reader.Name == _xml_element_SourceSymbolKey)
      {
        _sourceSymbolKey = reader.ReadBasicElement<string>();
        return true;
      }
      
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ModelURI, _modelURI);
      // The array uses WriteArrayElement instead of WriteElement, pairing with
      // ReadCIMSimpleArrayElement on the read side.
      writer.WriteArrayElement(_xml_element_AdditionalModelURIs, _additionalModelURIs);
      writer.WriteElement(_xml_element_Width, _width);
      writer.WriteElement(_xml_element_Depth, _depth);
      writer.WriteElement(_xml_element_TintColor, _tintColor);
      writer.WriteElement(_xml_element_IsRestricted, _isRestricted);
      writer.WriteElement(_xml_element_Thumbnail, _thumbnail);
      writer.WriteElement(_xml_element_UseAnchorPoint, _useAnchorPoint);
      writer.WriteElement(_xml_element_AnimatedSymbolProperties, _animatedSymbolProperties);
      writer.WriteElement(_xml_element_PrimitiveShapeType, _primitiveShapeType);
      writer.WriteElement(_xml_element_SourceStyleName, _sourceStyleName);
      writer.WriteElement(_xml_element_SourceSymbolKey, _sourceSymbolKey);
    }
    #endregion
    #region JSON Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
       base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_modelURI, _modelURI);
      jObject.AddSimpleArrayProperty(_json_property_additionalModelURIs, _additionalModelURIs);
      jObject.AddValueProperty(_json_property_width, _width, 10d, settings);
      jObject.AddValueProperty(_json_property_depth, _depth, 1d, settings);
      jObject.AddCIMObjectProperty(_json_property_tintColor, _tintColor, settings);
      // Each default here matches the field's initial value: 10 and 1 for width and depth, false
      // for IsRestricted and true for UseAnchorPoint.
      jObject.AddValueProperty(_json_property_isRestricted, _isRestricted, false, settings);
      jObject.AddValueProperty(_json_property_thumbnail, _thumbnail);
      jObject.AddValueProperty(_json_property_useAnchorPoint, _useAnchorPoint, true, settings);
      jObject.AddCIMObjectProperty(_json_property_animatedSymbolProperties, _animatedSymbolProperties, settings);
      // The enum is stored as its name string and assigned directly, with no default argument.
      // Renaming an enum member changes the JSON text.
      jObject[_json_property_primitiveShapeType] = _primitiveShapeType.ToString();
      jObject.AddValueProperty(_json_property_sourceStyleName, _sourceStyleName);
      jObject.AddValueProperty(_json_property_sourceSymbolKey, _sourceSymbolKey);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_modelURI, ref _modelURI);
      jObject.TrySetSimpleArrayMember(_json_property_additionalModelURIs, ref _additionalModelURIs);
      jObject.TrySetSimpleMember(_json_property_width, ref _width);
      jObject.TrySetSimpleMember(_json_property_depth, ref _depth);
      // Unlike the ref-based members, the tint color is overwritten with whatever the helper
      // returns.
      _tintColor = ProJsonUtils.TryGetCIMColorMember(jObject, _json_property_tintColor, settings);
      jObject.TrySetSimpleMember(_json_property_isRestricted, ref _isRestricted);
      jObject.TrySetSimpleMember(_json_property_thumbnail, ref _thumbnail);
      jObject.TrySetSimpleMember(_json_property_useAnchorPoint, ref _useAnchorPoint);
      jObject.TrySetCIMObjectMember(_json_property_animatedSymbolProperties, ref _animatedSymbolProperties, settings);
      // Reads the enum back from the JSON value under this key, keeping the current value if the
      // helper does not assign one through the ref.
      jObject.TrySetEnumMember<PrimitiveShapeType>(_json_property_primitiveShapeType, ref _primitiveShapeType);
      jObject.TrySetSimpleMember(_json_property_sourceStyleName, ref _sourceStyleName);
      jObject.TrySetSimpleMember(_json_property_sourceSymbolKey, ref _sourceSymbolKey);
    }

    public static CIMglTFMarker3D FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMglTFMarker3D>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMglTFMarker3D Clone()
    {
      return ProJsonUtils.Clone<CIMglTFMarker3D>(this);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// Identifier written ahead of the fields when Serialize is called with writeCLSID true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(new byte[] { 0x83, 0x80, 0xd8, 0x6f, 0xc6, 0x44, 0x0d, 0x4e, 0xb1, 0x29, 0xd7, 0xdc, 0xed, 0x10, 0xa9, 0x68 });

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _modelURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The string array is read by ReadStringArray and written by WriteSimpleArray in Serialize.
      // The two must stay paired.
      _additionalModelURIs = BinaryUtil.ReadStringArray(reader);
      _width = reader.ReadDouble();
      _depth = reader.ReadDouble();
      // The as cast yields null when the stored object is of another type. The same applies to the
      // animation properties below.
      _tintColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      // Both flags are read with the variant-bool helper and written with WriteVariantBool, not
      // BinaryReader.ReadBoolean. Changing one side alone would misalign every later field.
      _isRestricted = BinaryUtil.ReadVariantBool(reader, true);
      _thumbnail = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _useAnchorPoint = BinaryUtil.ReadVariantBool(reader, true);
      _animatedSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMAnimatedSymbolProperties;
      // The enum is stored as a raw Int32, so its numeric values are persisted. Reordering
      // PrimitiveShapeType would change how stored values are read.
      _primitiveShapeType = (PrimitiveShapeType)reader.ReadInt32();
      _sourceStyleName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _sourceSymbolKey = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID. The base is called with false so one identifier
      // precedes all fields.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // The write order must match Deserialize field for field, because the stream holds no field
      // names to realign a read.
      BinaryUtil.WriteString(_modelURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteSimpleArray(_additionalModelURIs, writer);
      writer.Write(_width);
      writer.Write(_depth);
      BinaryUtil.WriteCIMObject(_tintColor, writer);
      BinaryUtil.WriteVariantBool(_isRestricted, writer);
      BinaryUtil.WriteString(_thumbnail, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_useAnchorPoint, writer);
      BinaryUtil.WriteCIMObject(_animatedSymbolProperties, writer);
      writer.Write((Int32)_primitiveShapeType);
      BinaryUtil.WriteString(_sourceStyleName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_sourceSymbolKey, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
