/*
 * Holds the settings of an annotation layer on top of CIMBasicFeatureLayer and carries them
 * through three encodings: XML elements, JSON objects and a binary stream. Each public property
 * stores its backing field and then raises a change notification named after the field's XML
 * element. Every deserializer writes the fields directly, so loading raises no notifications. Each
 * format handles the base class's data first and then this class's fields in one fixed order. The
 * binary reader and writer must keep exactly the same order, because the stream they produce holds
 * values without field names.
 */
#nullable disable

using System;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Realtime;
using Path = ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.Path;
using Polygon = ArcGIS.Core.Geometry.Polygon;

namespace ArcGIS.Core.CIM
{ 
public class CIMAnnotationLayer : CIMBasicFeatureLayer
{
  #region CIM to CLR XML serialization and deserialization

  private const string _xml_element_BarrierWeight = "BarrierWeight";

  // Simple Properties
  private BarrierWeight _barrierWeight =  CIM.BarrierWeight.High;
  /// <summary>
  /// The backing field starts as BarrierWeight.High rather than the enum's default value. So a new
  /// layer reports High, and so does one read from XML that has no BarrierWeight element, because
  /// ReadXmlElement only assigns the field when that element appears.
  /// </summary>
  public BarrierWeight BarrierWeight
  {
    get => _barrierWeight;
// The value is stored before the notification is raised, so handlers that read BarrierWeight see
// the new value. The event name is the XML element name, not the JSON key.
set
    {
      _barrierWeight = value;
      RaisePropertyChanged(_xml_element_BarrierWeight);
    } 
  }

  private const string _xml_element_DrawGeometry = "DrawGeometry";

  // Simple Properties
  private bool _drawGeometry;

  public bool DrawGeometry
  {
    get => _drawGeometry;
    set
    {
      _drawGeometry = value;
      RaisePropertyChanged(_xml_element_DrawGeometry);
    } 
  }

  private const string _xml_element_DrawUnplacedAnnotation = "DrawUnplacedAnnotation";

  // Simple Properties
  private bool _drawUnplacedAnnotation;

  public bool DrawUnplacedAnnotation
  {
    get => _drawUnplacedAnnotation;
    set
    {
      _drawUnplacedAnnotation = value;
      RaisePropertyChanged(_xml_element_DrawUnplacedAnnotation);
    } 
  }

  private const string _xml_element_DrawGeometryLineSymbol = "DrawGeometryLineSymbol";

  // Simple Properties
  private CIMSymbolReference _drawGeometryLineSymbol;

  /// <summary>
  /// The setter keeps the caller's object itself, not a copy. Later edits made to that object
  /// change this layer without raising a property-changed event.
  /// </summary>
  public CIMSymbolReference DrawGeometryLineSymbol
  {
    get => _drawGeometryLineSymbol;
    set
    {
      _drawGeometryLineSymbol = value;
      RaisePropertyChanged(_xml_element_DrawGeometryLineSymbol);
    } 
  }

  private const string _xml_element_DrawGeometryPointSymbol = "DrawGeometryPointSymbol";

  // Simple Properties
  private CIMSymbolReference _drawGeometryPointSymbol;

  public CIMSymbolReference DrawGeometryPointSymbol
  {
    get => _drawGeometryPointSymbol;
    set
    {
      _drawGeometryPointSymbol = value;
      RaisePropertyChanged(_xml_element_DrawGeometryPointSymbol);
    } 
  }

  private const string _xml_element_UnplacedAnnotationColor = "UnplacedAnnotationColor";

  // Simple Properties
  private CIMColor _unplacedAnnotationColor;

  public CIMColor UnplacedAnnotationColor
  {
    get => _unplacedAnnotationColor;
set
    {
      _unplacedAnnotationColor = value;
      RaisePropertyChanged(_xml_element_UnplacedAnnotationColor);
    } 
  }

  private const string _xml_element_SymbolSubstitutionType = "SymbolSubstitutionType";

  // Simple Properties
  private SymbolSubstitutionType _symbolSubstitutionType;
  public SymbolSubstitutionType SymbolSubstitutionType
  {
    get => _symbolSubstitutionType;
set
    {
      _symbolSubstitutionType = value;
      RaisePropertyChanged(_xml_element_SymbolSubstitutionType);
    } 
  }

  private const string _xml_element_MassColorSubstitute = "MassColorSubstitute";

  // Simple Properties
  private CIMColor _massColorSubstitute;

  public CIMColor MassColorSubstitute
  {
    get => _massColorSubstitute;
set
    {
      _massColorSubstitute = value;
      RaisePropertyChanged(_xml_element_MassColorSubstitute);
    } 
  }

  private const string _xml_element_InlineColor = "InlineColor";

  // Simple Properties
  private CIMColor _inlineColor;

  public CIMColor InlineColor
  {
    get => _inlineColor;
set
    {
      _inlineColor = value;
      RaisePropertyChanged(_xml_element_InlineColor);
    } 
  }

  private const string _xml_element_SubstitutionSymbolCollection = "SubstitutionSymbolCollection";

  // Simple Properties
  private CIMSymbolIdentifier[] _substitutionSymbolCollection;

  /// <summary>
  /// The setter keeps the caller's array, so replacing an element inside it changes the layer
  /// silently. Only assigning a new array raises the notification.
  /// </summary>
  public CIMSymbolIdentifier[] SubstitutionSymbolCollection
  {
    get => _substitutionSymbolCollection;
    set
    {
      _substitutionSymbolCollection = value;
      RaisePropertyChanged(_xml_element_SubstitutionSymbolCollection);
    } 
  }

  private const string _xml_element_SubLayers = "SubLayers";

  // Simple Properties
  private CIMAnnotationSubLayer[] _subLayers;
  /// <summary>
  /// The element type, CIMAnnotationSubLayer, adds no fields of its own. Its entries go through the
  /// same array helpers as SubstitutionSymbolCollection in every format.
  /// </summary>
  public CIMAnnotationSubLayer[] SubLayers
  {
    get => _subLayers;
    set
    {
      _subLayers = value;
      RaisePropertyChanged(_xml_element_SubLayers);
    } 
  }

  /// <summary>
  /// Called for one element at a time and matched on reader.Name. The base class gets the first
  /// claim, and a match here reads the element into its field and returns true. False means neither
  /// level recognised the name. Example: for an element named InlineColor, the base returns false,
  /// eight comparisons fail, and the ninth assigns _inlineColor through
  /// ReadCIMElement&lt;CIMColor&gt;.
  /// </summary>
  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;

    if (reader.Name == _xml_element_BarrierWeight)
    {
      // Assigns the field rather than the property, so loading raises no change notification.
      _barrierWeight =  reader.ReadBasicElement<CIM.BarrierWeight>();
      return true;
    }
    if (reader.Name == _xml_element_DrawGeometry)
    {
      _drawGeometry =  reader.ReadBasicElement<bool>();
      return true;
    }
    if (reader.Name == _xml_element_DrawUnplacedAnnotation)
    {
      _drawUnplacedAnnotation =  reader.ReadBasicElement<bool>();
      return true;
    }
    if (reader.Name == _xml_element_DrawGeometryLineSymbol)
    {
      _drawGeometryLineSymbol =  reader.ReadCIMElement<CIMSymbolReference>();
      return true;
    }
    if (reader.Name == _xml_element_DrawGeometryPointSymbol)
    {
      _drawGeometryPointSymbol =  reader.ReadCIMElement<CIMSymbolReference>();
      return true;
    }
    if (reader.Name == _xml_element_UnplacedAnnotationColor)
    {
      _unplacedAnnotationColor =  reader.ReadCIMElement<CIMColor>();
      return true;
    }
    if (reader.Name == _xml_element_SymbolSubstitutionType)
    {
      _symbolSubstitutionType =  reader.ReadBasicElement<CIM.SymbolSubstitutionType>();
      return true;
    }
    if (reader.Name == _xml_element_MassColorSubstitute)
    {
      _massColorSubstitute =  reader.ReadCIMElement<CIMColor>();
      return true;
    }
    if (reader.Name == _xml_element_InlineColor)
    {
      _inlineColor =  reader.ReadCIMElement<CIMColor>();
      return true;
    }
    if (reader.Name == _xml_element_SubstitutionSymbolCollection)
    {
      _substitutionSymbolCollection =  reader.ReadCIMArrayElement<CIMSymbolIdentifier>();
      return true;
    }
    if (reader.Name == _xml_element_SubLayers)
    {
      _subLayers =  reader.ReadCIMArrayElement<CIMAnnotationSubLayer>();
      return true;
    }
    return false;
  }

  /// <summary>
  /// Writes the base elements first, then this class's elements in the same order as the read
  /// branches. A new field needs both a line here and a matching branch in ReadXmlElement, or its
  /// element will not be recognised when the XML is loaded again.
  /// </summary>
  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);

    writer.WriteElement(_xml_element_BarrierWeight, _barrierWeight, false);
    writer.WriteElement(_xml_element_DrawGeometry, _drawGeometry, false);
    writer.WriteElement(_xml_element_DrawUnplacedAnnotation, _drawUnplacedAnnotation, false);
    writer.WriteElement(_xml_element_DrawGeometryLineSymbol, _drawGeometryLineSymbol, false);
    writer.WriteElement(_xml_element_DrawGeometryPointSymbol, _drawGeometryPointSymbol, false);
    writer.WriteElement(_xml_element_UnplacedAnnotationColor, _unplacedAnnotationColor, false);
    writer.WriteElement(_xml_element_SymbolSubstitutionType, _symbolSubstitutionType, false);
    writer.WriteElement(_xml_element_MassColorSubstitute, _massColorSubstitute, false);
    writer.WriteElement(_xml_element_InlineColor, _inlineColor, false);
    writer.WriteArrayElement(_xml_element_SubstitutionSymbolCollection, _substitutionSymbolCollection, false);
    writer.WriteArrayElement(_xml_element_SubLayers, _subLayers, false);
  }
  #endregion


  #region CIM to CLR JSON serialization and deserialization

  private const string _json_property_barrierWeight = "barrierWeight";
  private const string _json_property_drawGeometry = "drawGeometry";
  private const string _json_property_drawUnplacedAnnotation = "drawUnplacedAnnotation";
  private const string _json_property_drawGeometryLineSymbol = "drawGeometryLineSymbol";
  private const string _json_property_drawGeometryPointSymbol = "drawGeometryPointSymbol";
  private const string _json_property_unplacedAnnotationColor = "unplacedAnnotationColor";
  private const string _json_property_symbolSubstitutionType = "symbolSubstitutionType";
  private const string _json_property_massColorSubstitute = "massColorSubstitute";
  private const string _json_property_inlineColor = "inlineColor";
  private const string _json_property_substitutionSymbolCollection = "substitutionSymbolCollection";
  private const string _json_property_subLayers = "subLayers";

  /// <summary>
  /// Adds this class's members to the JObject the base has already filled. The keys are the
  /// camel-case names above, which differ in case from the XML element names.
  /// </summary>
  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);

    // Enums are stored as their names through ToString(), so BarrierWeight.High becomes the string
    // "High". A value that matches no named member, such as one cast from an unexpected integer in
    // the binary reader, is written as its digits instead.
    jObject[_json_property_barrierWeight] = _barrierWeight.ToString();
    jObject.AddValueProperty(_json_property_drawGeometry, _drawGeometry, false, settings);
    jObject.AddValueProperty(_json_property_drawUnplacedAnnotation, _drawUnplacedAnnotation, false, settings);
    jObject.AddCIMObjectProperty(_json_property_drawGeometryLineSymbol, _drawGeometryLineSymbol, settings);
    jObject.AddCIMObjectProperty(_json_property_drawGeometryPointSymbol, _drawGeometryPointSymbol, settings);
    jObject.AddCIMObjectProperty(_json_property_unplacedAnnotationColor, _unplacedAnnotationColor, settings);
    jObject[_json_property_symbolSubstitutionType] = _symbolSubstitutionType.ToString();
    jObject.AddCIMObjectProperty(_json_property_massColorSubstitute, _massColorSubstitute, settings);
    jObject.AddCIMObjectProperty(_json_property_inlineColor, _inlineColor, settings);
    jObject.AddCIMObjectArrayProperty(_json_property_substitutionSymbolCollection, _substitutionSymbolCollection, settings);
    jObject.AddCIMObjectArrayProperty(_json_property_subLayers, _subLayers, settings);
  }

  /// <summary>
  /// Base members are filled first. Each ref-based TrySet call receives the field's current value,
  /// so whatever the field held before, such as the High default of _barrierWeight, is what the
  /// helper starts from.
  /// </summary>
  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);

    jObject.TrySetEnumMember(_json_property_barrierWeight, ref _barrierWeight);
    jObject.TrySetSimpleMember(_json_property_drawGeometry, ref _drawGeometry);
    jObject.TrySetSimpleMember(_json_property_drawUnplacedAnnotation, ref _drawUnplacedAnnotation);
    jObject.TrySetCIMObjectMember(_json_property_drawGeometryLineSymbol, ref _drawGeometryLineSymbol, settings);
    jObject.TrySetCIMObjectMember(_json_property_drawGeometryPointSymbol, ref _drawGeometryPointSymbol, settings);
    // The three color members are assigned from the helper's return value rather than through ref.
    // Each of these fields therefore always takes whatever TryGetCIMColorMember returns for its
    // key.
    _unplacedAnnotationColor = jObject.TryGetCIMColorMember(_json_property_unplacedAnnotationColor, settings);
    jObject.TrySetEnumMember(_json_property_symbolSubstitutionType, ref _symbolSubstitutionType);
    _massColorSubstitute = jObject.TryGetCIMColorMember(_json_property_massColorSubstitute, settings);
    _inlineColor = jObject.TryGetCIMColorMember(_json_property_inlineColor, settings);
    jObject.TrySetCIMObjectArrayMember(_json_property_substitutionSymbolCollection, ref _substitutionSymbolCollection, settings);
    jObject.TrySetCIMObjectArrayMember(_json_property_subLayers, ref _subLayers, settings);
  }

  /// <summary>
  /// A static entry point that builds a new CIMAnnotationLayer from a JSON string through
  /// JsonUtils. The settings argument may be left null.
  /// </summary>
  public static CIMAnnotationLayer FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMAnnotationLayer>(json, settings);

  public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
  #endregion

  /// <summary>
  /// Hands the whole copy to ProJsonUtils.Clone; this class copies no field itself.
  /// </summary>
  public CIMAnnotationLayer Clone()
  {
    return ProJsonUtils.Clone<CIMAnnotationLayer>(this);
  }

  #region CIM to CLR Binary Data serialization and deserialization

  /// <summary>
  /// Identifies this class in the binary format. The 'new' modifier hides the base class's CLSID,
  /// and Serialize writes this value ahead of the data when writeCLSID is true.
  /// </summary>
  internal new static System.Guid CLSID { get; } = new System.Guid(3755089732U, 6060, 19561, 139, 39, 31, 151, 246, 81, 233, 106);

  /// <summary>
  /// Reads no CLSID, so the reader must already stand past any identifier that Serialize wrote.
  /// After the base fields, values are read in exactly the order Serialize writes them. One
  /// mismatch shifts every later read onto the wrong bytes.
  /// </summary>
  internal override void Deserialize(System.IO.BinaryReader reader)
  {
    base.Deserialize(reader);
    // Enums travel as 4-byte Int32 values and are cast back without a range check. An integer that
    // matches no named member is therefore kept as it is.
    _barrierWeight = (BarrierWeight)reader.ReadInt32();
    _drawGeometry = BinaryUtil.ReadVariantBool(reader, true);
    _drawUnplacedAnnotation = BinaryUtil.ReadVariantBool(reader, true);
    // The 'as' cast turns an object of some other CIM type into null instead of throwing.
    _drawGeometryLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    _drawGeometryPointSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    _unplacedAnnotationColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    _symbolSubstitutionType = (SymbolSubstitutionType)reader.ReadInt32();
    _massColorSubstitute = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    _inlineColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    BinaryUtil.ReadCIMObjectArray(ref _substitutionSymbolCollection, reader);
    BinaryUtil.ReadCIMObjectArray(ref _subLayers, reader);
  }

  /// <summary>
  /// The base is called with writeCLSID set to false, so this class's CLSID is the only identifier
  /// this method asks to write. Example: with writeCLSID true, the stream holds the CLSID, then the
  /// base data, then BarrierWeight as a 4-byte Int32. After that come two variant bools, three CIM
  /// objects, another Int32, two more objects and two arrays.
  /// </summary>
  internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
  {
    if (writeCLSID)
      BinaryUtil.WriteGuid(CLSID, writer);

    base.Serialize(writer, false);
    writer.Write((int)_barrierWeight);
    BinaryUtil.WriteVariantBool(_drawGeometry, writer);
    BinaryUtil.WriteVariantBool(_drawUnplacedAnnotation, writer);
    BinaryUtil.WriteCIMObject(_drawGeometryLineSymbol, writer);
    BinaryUtil.WriteCIMObject(_drawGeometryPointSymbol, writer);
    BinaryUtil.WriteCIMObject(_unplacedAnnotationColor, writer);
    writer.Write((int)_symbolSubstitutionType);
    BinaryUtil.WriteCIMObject(_massColorSubstitute, writer);
    BinaryUtil.WriteCIMObject(_inlineColor, writer);
    BinaryUtil.WriteCIMObjectArray(_substitutionSymbolCollection, writer);
    BinaryUtil.WriteCIMObjectArray(_subLayers, writer);
  }
  #endregion

}

}
