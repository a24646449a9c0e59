/*
 * Defines the point cloud CIM types: a layer that holds a renderer, a data connection, display
 * limits, filters and lighting, plus a fixed-size sizing algorithm, an RGB renderer and a
 * return-number filter. Each class can move its state through XML, JSON and a binary stream, and
 * in every format it handles its base first and then its own fields. Property setters store the
 * value and raise a change notification named by the matching XML element constant. The XML, JSON
 * and binary readers assign the backing fields directly, so they raise no notifications. In the
 * binary form each class reads fields in the exact order it writes them, and only concrete classes
 * prefix their class GUID.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM;

/// <summary>
/// Sizes points in a point cloud by a fixed point size.
/// </summary>
public class CIMPointCloudFixedSizeAlgorithm : CIMPointCloudAlgorithm
{
  private bool _useRealWorldSymbolSizes;
  /// <summary>
  /// Starts at 0.0, the same value Serialize passes as the JSON default for "size".
  /// </summary>
  private double _size;

  /// <summary>
  /// Gets or sets a value indicating whether real world symbol sizes are used.
  /// </summary>
  public bool UseRealWorldSymbolSizes
  {
    get { return this._useRealWorldSymbolSizes; }
    // The setter raises the notification on every assignment, even when the new value equals the
    // old one. The name it passes is the XML element constant, which here equals the property
    // name.
    set
    {
      this._useRealWorldSymbolSizes = value;
      RaisePropertyChanged(_xml_element_UseRealWorldSymbolSizes);
    }
  }

  /// <summary>
  /// Gets or sets the point size.
  /// </summary>
  public double Size
  {
    get { return this._size; }
    set
    {
      this._size = value;
      RaisePropertyChanged(_xml_element_Size);
    }
  }

  /// <summary>
  /// The base class gets the first chance at the element, so a base element with the same name
  /// would be consumed there. Returns true once the current element is read into a field, and false
  /// when neither the base nor this class recognises reader.Name.
  /// </summary>
  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;
    if (reader.Name == _xml_element_UseRealWorldSymbolSizes)
    {
      this._useRealWorldSymbolSizes = reader.ReadBasicElement<bool>();
      return true;
    }
    if (reader.Name == _xml_element_Size)
    {
      this._size = reader.ReadBasicElement<double>();
      return true;
    }
    return false;
  }

  /// <summary>
  /// Base elements are written before this class's own. ReadXmlElement matches elements by name, so
  /// this order does not constrain XML reading the way field order constrains the binary form.
  /// </summary>
  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);
    writer.WriteElement(_xml_element_UseRealWorldSymbolSizes, this._useRealWorldSymbolSizes, false);
    writer.WriteElement(_xml_element_Size, this._size, false);
  }

  /// <summary>
  /// The XML names are PascalCase and the JSON names camelCase. Renaming either changes the stored
  /// format, and renaming an XML name also changes the name carried by property change
  /// notifications.
  /// </summary>
  private const string _xml_element_UseRealWorldSymbolSizes = "UseRealWorldSymbolSizes";
  private const string _xml_element_Size = "Size";
  private const string _json_property_useRealWorldSymbolSizes = "useRealWorldSymbolSizes";
  private const string _json_property_size = "size";

  /// <summary>
  /// The defaults passed here (false and 0.0) are the values a new instance starts with, so keep
  /// them in step with the field values.
  /// </summary>
  internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);
    jObject.AddValueProperty(_json_property_useRealWorldSymbolSizes, this._useRealWorldSymbolSizes, new bool?(false), settings);
    jObject.AddValueProperty(_json_property_size, this._size, new double?(0.0), settings);
  }

  /// <summary>
  /// Fields are passed by ref, so the helper writes parsed values straight into the backing fields
  /// and bypasses the setters and their notifications.
  /// </summary>
  internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);
    jObject.TrySetSimpleMember<bool>(_json_property_useRealWorldSymbolSizes, ref this._useRealWorldSymbolSizes);
    jObject.TrySetSimpleMember<double>(_json_property_size, ref this._size);
  }

  /// <summary>
  /// Returns a new <see cref="CIMPointCloudFixedSizeAlgorithm"/> instance deserialized from the provided JSON string.
  /// </summary>
  /// <param name="json">The JSON string representation of the CIM object.</param>
  /// <param name="settings">Optional. The <see cref="JsonDeserializationSettings"/> options for deserialization.</param>
  public static CIMPointCloudFixedSizeAlgorithm FromJson(string json, JsonDeserializationSettings settings = default) =>
    JsonUtils.FromJson<CIMPointCloudFixedSizeAlgorithm>(json, settings);

  /// <summary>
  /// Returns a JSON string representation of this <see cref="CIMPointCloudFixedSizeAlgorithm"/>.
  /// </summary>
  /// <param name="settings">Optional. The <see cref="JsonSerializationSettings"/> options for serialization.</param>
  public override string ToJson(JsonSerializationSettings settings = default) =>
    JsonUtils.ToJson(this, settings);

  /// <summary>
  /// Returns a new <see cref="CIMPointCloudFixedSizeAlgorithm"/> instance that is a deep copy of the current object. 
  /// </summary>
  public CIMPointCloudFixedSizeAlgorithm Clone()
  {
    return ProJsonUtils.Clone<CIMPointCloudFixedSizeAlgorithm>(this);
  }

  /// <summary>
  /// Reads the base data, then a bool and a double, in the order Serialize writes them. No GUID is
  /// read here, so the reader must already be past any CLSID prefix.
  /// </summary>
  internal override void Deserialize(BinaryReader reader)
  {
    base.Deserialize(reader);
    this._useRealWorldSymbolSizes = BinaryUtil.ReadVariantBool(reader, true);
    this._size = reader.ReadDouble();
  }

  /// <summary>
  /// With writeCLSID true, the stream holds the GUID, then the base data, then the bool, then the
  /// double. The base receives false so that it adds no second GUID.
  /// </summary>
  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
    if (writeCLSID)
      BinaryUtil.WriteGuid(CLSID, writer);
    base.Serialize(writer, false);
    BinaryUtil.WriteVariantBool(this._useRealWorldSymbolSizes, writer);
    // BinaryWriter writes the double as 8 bytes, and Deserialize reads it back with ReadDouble in
    // the same position.
    writer.Write(this._size);
  }

  /// <summary>
  /// Identifies this class in the binary stream. Changing the value means existing streams no
  /// longer match this class.
  /// </summary>
  internal static Guid CLSID { get; } = new Guid(193198691U, (ushort) 47778, (ushort) 19612, (byte) 181, (byte) 122, (byte) 99, (byte) 122, (byte) 178, (byte) 4, (byte) 212, (byte) 176);
}
/// <summary>
/// Defines a scene point cloud layer.
/// </summary>
public class CIMPointCloudLayer : CIMBaseLayer
{
  /// <summary>
  /// These reference fields stay null until a setter or one of the readers assigns them.
  /// </summary>
  private CIMPointCloudRenderer _renderer;
  private CIMSceneDataConnection _dataConnection;
  private CIMPointCloudFilter[] _filters;
  private CIMEyeDomeLighting _eyeDomeLighting;

  /// <summary>
  /// Gets or sets the renderer.
  /// </summary>
  public CIMPointCloudRenderer Renderer
  {
    get { return this._renderer; }
    set
    {
      this._renderer = value;
      RaisePropertyChanged(_xml_element_Renderer);
    }
  }

  /// <summary>
  /// Gets or sets the data connection.
  /// </summary>
  public CIMSceneDataConnection DataConnection
  {
    get { return this._dataConnection; }
    set
    {
      this._dataConnection = value;
      RaisePropertyChanged(_xml_element_DataConnection);
    }
  }

  /// <summary>
  /// Gets or sets the points per inch.
  /// </summary>
  public double PointsPerInch
  {
    // Backed by a field whose initializer gives a new layer 10.0.
    get { return this._pointsPerInch; }
    set
    {
      this._pointsPerInch = value;
      RaisePropertyChanged(_xml_element_PointsPerInch);
    }
  }

  /// <summary>
  /// Gets or sets the points budget.
  /// </summary>
  public int PointsBudget
  {
    // Backed by a field whose initializer gives a new layer 4000000.
    get { return this._pointsBudget; }
    set
    {
      this._pointsBudget = value;
      RaisePropertyChanged(_xml_element_PointsBudget);
    }
  }

  /// <summary>
  /// Gets or sets the filters.
  /// </summary>
  public CIMPointCloudFilter[] Filters
  {
    // Returns the stored array itself, so changing its elements through the returned reference
    // raises no notification; only assigning a new array does.
    get { return this._filters; }
    set
    {
      this._filters = value;
      RaisePropertyChanged(_xml_element_Filters);
    }
  }

  /// <summary>
  /// Gets or sets a value indicating whether the layer is snappable.
  /// </summary>
  public bool Snappable
  {
    get { return this._snappable; }
    set
    {
      this._snappable = value;
      RaisePropertyChanged(_xml_element_Snappable);
    }
  }

  /// <summary>
  /// Gets or sets the eye dome lighting.
  /// </summary>
  public CIMEyeDomeLighting EyeDomeLighting
  {
    get { return this._eyeDomeLighting; }
    set
    {
      this._eyeDomeLighting = value;
      RaisePropertyChanged(_xml_element_EyeDomeLighting);
    }
  }

  /// <summary>
  /// Each of the seven names is distinct, so the order of the checks does not matter. Nested CIM
  /// objects use ReadCIMElement, arrays use ReadCIMArrayElement, and primitives use
  /// ReadBasicElement.
  /// </summary>
  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;
    if (reader.Name == _xml_element_Renderer)
    {
      this._renderer = reader.ReadCIMElement<CIMPointCloudRenderer>();
      return true;
    }
    if (reader.Name == _xml_element_DataConnection)
    {
      this._dataConnection = reader.ReadCIMElement<CIMSceneDataConnection>();
      return true;
    }
    if (reader.Name == _xml_element_PointsPerInch)
    {
      this._pointsPerInch = reader.ReadBasicElement<double>();
      return true;
    }
    if (reader.Name == _xml_element_PointsBudget)
    {
      this._pointsBudget = reader.ReadBasicElement<int>();
      return true;
    }
    if (reader.Name == _xml_element_Filters)
    {
      this._filters = reader.ReadCIMArrayElement<CIMPointCloudFilter>();
      return true;
    }
    if (reader.Name == _xml_element_Snappable)
    {
      this._snappable = reader.ReadBasicElement<bool>();
      return true;
    }
    if (reader.Name == _xml_element_EyeDomeLighting)
    {
      this._eyeDomeLighting = reader.ReadCIMElement<CIMEyeDomeLighting>();
      return true;
    }
    return false;
  }

  /// <summary>
  /// Null reference fields are still passed to the writer, and how it treats null is left to the
  /// helper.
  /// </summary>
  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);
    writer.WriteElement(_xml_element_Renderer, this._renderer, false);
    writer.WriteElement(_xml_element_DataConnection, this._dataConnection, false);
    writer.WriteElement(_xml_element_PointsPerInch, this._pointsPerInch, false);
    writer.WriteElement(_xml_element_PointsBudget, this._pointsBudget, false);
    writer.WriteArrayElement(_xml_element_Filters, this._filters, false);
    writer.WriteElement(_xml_element_Snappable, this._snappable, false);
    writer.WriteElement(_xml_element_EyeDomeLighting, this._eyeDomeLighting, false);
  }

  private const string _xml_element_Renderer = "Renderer";
  private const string _xml_element_DataConnection = "DataConnection";
  private const string _xml_element_PointsPerInch = "PointsPerInch";
  private const string _xml_element_PointsBudget = "PointsBudget";
  private const string _xml_element_Filters = "Filters";
  private const string _xml_element_Snappable = "Snappable";
  private const string _xml_element_EyeDomeLighting = "EyeDomeLighting";
  private const string _json_property_renderer = "renderer";
  private const string _json_property_dataConnection = "dataConnection";
  private const string _json_property_pointsPerInch = "pointsPerInch";
  private const string _json_property_pointsBudget = "pointsBudget";
  private const string _json_property_filters = "filters";
  private const string _json_property_snappable = "snappable";
  private const string _json_property_eyeDomeLighting = "eyeDomeLighting";

  /// <summary>
  /// Nested objects are cast to CIMObject for the shared helper. The value defaults 10.0, 4000000
  /// and true match the field initializers, so a change to one needs the matching change to the
  /// other.
  /// </summary>
  internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);
    jObject.AddCIMObjectProperty(_json_property_renderer, (CIMObject) this._renderer, settings);
    jObject.AddCIMObjectProperty(_json_property_dataConnection, (CIMObject) this._dataConnection, settings);
    jObject.AddValueProperty(_json_property_pointsPerInch, this._pointsPerInch, new double?(10.0), settings);
    jObject.AddValueProperty(_json_property_pointsBudget, this._pointsBudget, new int?(4000000), settings);
    jObject.AddCIMObjectArrayProperty(_json_property_filters, (CIMObject[]) this._filters, settings);
    jObject.AddValueProperty(_json_property_snappable, this._snappable, new bool?(true), settings);
    jObject.AddCIMObjectProperty(_json_property_eyeDomeLighting, (CIMObject) this._eyeDomeLighting, settings);
  }

  /// <summary>
  /// Nested objects and the filter array are parsed with the same settings that were passed in.
  /// Primitive fields are written by ref directly into their backing fields.
  /// </summary>
  internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);
    jObject.TrySetCIMObjectMember<CIMPointCloudRenderer>(_json_property_renderer, ref this._renderer, settings);
    jObject.TrySetCIMObjectMember<CIMSceneDataConnection>(_json_property_dataConnection, ref this._dataConnection, settings);
    jObject.TrySetSimpleMember<double>(_json_property_pointsPerInch, ref this._pointsPerInch);
    jObject.TrySetSimpleMember<int>(_json_property_pointsBudget, ref this._pointsBudget);
    jObject.TrySetCIMObjectArrayMember<CIMPointCloudFilter>(_json_property_filters, ref this._filters, settings);
    jObject.TrySetSimpleMember<bool>(_json_property_snappable, ref this._snappable);
    jObject.TrySetCIMObjectMember<CIMEyeDomeLighting>(_json_property_eyeDomeLighting, ref this._eyeDomeLighting, settings);
  }

  /// <summary>
  /// Returns a new <see cref="CIMPointCloudLayer"/> instance deserialized from the provided JSON string.
  /// </summary>
  /// <param name="json">The JSON string representation of the CIM object.</param>
  /// <param name="settings">Optional. The <see cref="JsonDeserializationSettings"/> options for deserialization.</param>
  public static CIMPointCloudLayer FromJson(string json, JsonDeserializationSettings settings = default) =>
    JsonUtils.FromJson<CIMPointCloudLayer>(json, settings);

  /// <summary>
  /// Returns a JSON string representation of this <see cref="CIMPointCloudLayer"/>.
  /// </summary>
  /// <param name="settings">Optional. The <see cref="JsonSerializationSettings"/> options for serialization.</param>
  public override string ToJson(JsonSerializationSettings settings = default) =>
    JsonUtils.ToJson(this, settings);

  /// <summary>
  /// Returns a new <see cref="CIMPointCloudLayer"/> instance that is a deep copy of the current object. 
  /// </summary>
  public CIMPointCloudLayer Clone()
  {
    return ProJsonUtils.Clone<CIMPointCloudLayer>(this);
  }

  /// <summary>
  /// The read order is renderer, data connection, double, Int32, filter array, bool, eye dome
  /// lighting, which mirrors Serialize exactly; swapping any two reads would misread every later
  /// value.
  /// </summary>
  internal override void Deserialize(BinaryReader reader)
  {
    base.Deserialize(reader);
    // Because the cast uses as, an object of another type comes back as null instead of throwing.
    this._renderer = BinaryUtil.ReadCIMObject(reader) as CIMPointCloudRenderer;
    this._dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMSceneDataConnection;
    this._pointsPerInch = reader.ReadDouble();
    this._pointsBudget = reader.ReadInt32();
    // The helper fills the filters field through ref instead of returning the array.
    BinaryUtil.ReadCIMObjectArray<CIMPointCloudFilter>(ref this._filters, reader);
    this._snappable = BinaryUtil.ReadVariantBool(reader, true);
    this._eyeDomeLighting = BinaryUtil.ReadCIMObject(reader) as CIMEyeDomeLighting;
  }

  /// <summary>
  /// Writes this class's GUID only on request. The base receives false, so the GUID appears at most
  /// once, ahead of all field data.
  /// </summary>
  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
    if (writeCLSID)
      BinaryUtil.WriteGuid(CLSID, writer);
    base.Serialize(writer, false);
    BinaryUtil.WriteCIMObject(this._renderer, writer);
    BinaryUtil.WriteCIMObject(this._dataConnection, writer);
    writer.Write(this._pointsPerInch);
    // Writes the budget as a 4-byte Int32, which Deserialize reads back with ReadInt32.
    writer.Write(this._pointsBudget);
    BinaryUtil.WriteCIMObjectArray<CIMPointCloudFilter>(this._filters, writer);
    BinaryUtil.WriteVariantBool(this._snappable, writer);
    BinaryUtil.WriteCIMObject(this._eyeDomeLighting, writer);
  }

  /// <summary>
  /// These initializers run before any constructor body, so a new layer starts at 10.0 points per
  /// inch, a budget of 4000000 and snappable true, matching the JSON defaults.
  /// </summary>
  private double _pointsPerInch = 10.0;
  private int _pointsBudget = 4000000;
  private bool _snappable = true;

  /// <summary>
  /// Identifies this layer class in the binary stream; streams written with another value will not
  /// match this class.
  /// </summary>
  internal static Guid CLSID { get; } = new Guid(2539305259U, (ushort) 41668, (ushort) 20245, (byte) 164, (byte) 219, (byte) 31, (byte) 180, (byte) 61, (byte) 213, (byte) 36, (byte) 170);
}
/// <summary>
/// Defines a scene point cloud renderer based on the output of a point cloud RGB renderer.
/// </summary>
public class CIMPointCloudRGBRenderer : CIMPointCloudRenderer
{
  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    // Adds no XML elements, so the result is exactly the base's answer for the current element.
    return !!base.ReadXmlElement(reader);
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);
  }

  /// <summary>
  /// Adds no JSON properties; all of its renderer state comes from the base renderer.
  /// </summary>
  internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);
  }

  internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);
  }

  /// <summary>
  /// Returns a new <see cref="CIMPointCloudRGBRenderer"/> instance deserialized from the provided JSON string.
  /// </summary>
  /// <param name="json">The JSON string representation of the CIM object.</param>
  /// <param name="settings">Optional. The <see cref="JsonDeserializationSettings"/> options for deserialization.</param>
  public static CIMPointCloudRGBRenderer FromJson(string json, JsonDeserializationSettings settings = default) =>
    JsonUtils.FromJson<CIMPointCloudRGBRenderer>(json, settings);

  /// <summary>
  /// Returns a JSON string representation of this <see cref="CIMPointCloudRGBRenderer"/>.
  /// </summary>
  /// <param name="settings">Optional. The <see cref="JsonSerializationSettings"/> options for serialization.</param>
  public override string ToJson(JsonSerializationSettings settings = default) =>
    JsonUtils.ToJson(this, settings);

  /// <summary>
  /// Returns a new <see cref="CIMPointCloudRGBRenderer"/> instance that is a deep copy of the current object. 
  /// </summary>
  public CIMPointCloudRGBRenderer Clone()
  {
    return ProJsonUtils.Clone<CIMPointCloudRGBRenderer>(this);
  }

  /// <summary>
  /// Reads nothing beyond the base renderer's fields, so its binary layout differs from other
  /// renderers only through the GUID that Serialize writes.
  /// </summary>
  internal override void Deserialize(BinaryReader reader)
  {
    base.Deserialize(reader);
  }

  /// <summary>
  /// The GUID written here is the only part of the stream that marks it as this renderer. The
  /// shared renderer fields follow from the base, which receives false so it writes no GUID.
  /// </summary>
  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
    if (writeCLSID)
      BinaryUtil.WriteGuid(CLSID, writer);
    base.Serialize(writer, false);
  }

  /// <summary>
  /// Identifies this renderer class in the binary stream; streams written with another value will
  /// not match this class.
  /// </summary>
  internal static Guid CLSID { get; } = new Guid(2485565174U, (ushort) 61085, (ushort) 17794, (byte) 130, (byte) 251, (byte) 168, (byte) 31, (byte) 49, (byte) 201, (byte) 207, (byte) 246);
}
/// <summary>
/// A point cloud renderer.
/// </summary>
public abstract class CIMPointCloudRenderer : CIMObject
{
  /// <summary>
  /// Holds the state shared by all point cloud renderers. Subclasses reach it through the base
  /// calls in each format.
  /// </summary>
  private PointCloudShapeType _pointShape;
  private CIMPointCloudAlgorithm _pointSizeAlgorithm;
  private CIMColorModulationInfo _colorModulation;
  private PointCloudFieldTransformType _fieldTransformType;
  private string _field;

  /// <summary>
  /// Gets or sets the point shape.
  /// </summary>
  public PointCloudShapeType PointShape
  {
    get { return this._pointShape; }
    set
    {
      this._pointShape = value;
      RaisePropertyChanged(_xml_element_PointShape);
    }
  }

  /// <summary>
  /// Gets or sets the point size algorithm.
  /// </summary>
  public CIMPointCloudAlgorithm PointSizeAlgorithm
  {
    get { return this._pointSizeAlgorithm; }
    set
    {
      this._pointSizeAlgorithm = value;
      RaisePropertyChanged(_xml_element_PointSizeAlgorithm);
    }
  }

  /// <summary>
  /// Gets or sets the color modulation.
  /// </summary>
  public CIMColorModulationInfo ColorModulation
  {
    get { return this._colorModulation; }
    set
    {
      this._colorModulation = value;
      RaisePropertyChanged(_xml_element_ColorModulation);
    }
  }

  /// <summary>
  /// Gets or sets the field transform type.
  /// </summary>
  public PointCloudFieldTransformType FieldTransformType
  {
    get { return this._fieldTransformType; }
    set
    {
      this._fieldTransformType = value;
      RaisePropertyChanged(_xml_element_FieldTransformType);
    }
  }

  /// <summary>
  /// Gets or sets the field.
  /// </summary>
  public string Field
  {
    get { return this._field; }
    set
    {
      this._field = value;
      RaisePropertyChanged(_xml_element_Field);
    }
  }

  /// <summary>
  /// Checks the base first, then the five renderer element names. Enums are read with
  /// ReadBasicElement, while the algorithm and color modulation are read as nested CIM objects.
  /// </summary>
  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;
    if (reader.Name == _xml_element_PointShape)
    {
      this._pointShape = reader.ReadBasicElement<PointCloudShapeType>();
      return true;
    }
    if (reader.Name == _xml_element_PointSizeAlgorithm)
    {
      this._pointSizeAlgorithm = reader.ReadCIMElement<CIMPointCloudAlgorithm>();
      return true;
    }
    if (reader.Name == _xml_element_ColorModulation)
    {
      this._colorModulation = reader.ReadCIMElement<CIMColorModulationInfo>();
      return true;
    }
    if (reader.Name == _xml_element_FieldTransformType)
    {
      this._fieldTransformType = reader.ReadBasicElement<PointCloudFieldTransformType>();
      return true;
    }
    if (reader.Name == _xml_element_Field)
    {
      this._field = reader.ReadBasicElement<string>();
      return true;
    }
    return false;
  }

  /// <summary>
  /// Enum fields are passed to the writer as enum values, and it is the writer that decides how
  /// they appear in XML.
  /// </summary>
  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);
    writer.WriteElement(_xml_element_PointShape, this._pointShape, false);
    writer.WriteElement(_xml_element_PointSizeAlgorithm, this._pointSizeAlgorithm, false);
    writer.WriteElement(_xml_element_ColorModulation, this._colorModulation, false);
    writer.WriteElement(_xml_element_FieldTransformType, this._fieldTransformType, false);
    writer.WriteElement(_xml_element_Field, this._field, false);
  }

  private const string _xml_element_PointShape = "PointShape";
  private const string _xml_element_PointSizeAlgorithm = "PointSizeAlgorithm";
  private const string _xml_element_ColorModulation = "ColorModulation";
  private const string _xml_element_FieldTransformType = "FieldTransformType";
  private const string _xml_element_Field = "Field";
  private const string _json_property_pointShape = "pointShape";
  private const string _json_property_pointSizeAlgorithm = "pointSizeAlgorithm";
  private const string _json_property_colorModulation = "colorModulation";
  private const string _json_property_fieldTransformType = "fieldTransformType";
  private const string _json_property_field = "field";

  /// <summary>
  /// Both enums are stored as their member names through ToString and are set without any default
  /// value. For example, a member named Round would be stored as "Round", and a numeric value that
  /// no member defines would be stored as its digits in text.
  /// </summary>
  internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);
    jObject[_json_property_pointShape] = (Newtonsoft.Json.Linq.JToken) this._pointShape.ToString();
    jObject.AddCIMObjectProperty(_json_property_pointSizeAlgorithm, (CIMObject) this._pointSizeAlgorithm, settings);
    jObject.AddCIMObjectProperty(_json_property_colorModulation, (CIMObject) this._colorModulation, settings);
    jObject[_json_property_fieldTransformType] = (Newtonsoft.Json.Linq.JToken) this._fieldTransformType.ToString();
    jObject.AddValueProperty(_json_property_field, this._field, true);
  }

  /// <summary>
  /// TrySetEnumMember takes the name text written by Serialize, so renaming an enum member changes
  /// which stored JSON it matches.
  /// </summary>
  internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);
    jObject.TrySetEnumMember<PointCloudShapeType>(_json_property_pointShape, ref this._pointShape);
    jObject.TrySetCIMObjectMember<CIMPointCloudAlgorithm>(_json_property_pointSizeAlgorithm, ref this._pointSizeAlgorithm, settings);
    jObject.TrySetCIMObjectMember<CIMColorModulationInfo>(_json_property_colorModulation, ref this._colorModulation, settings);
    jObject.TrySetEnumMember<PointCloudFieldTransformType>(_json_property_fieldTransformType, ref this._fieldTransformType);
    jObject.TrySetSimpleMember<string>(_json_property_field, ref this._field);
  }

  /// <summary>
  /// Enums come back as raw Int32 values cast to the enum type. The cast keeps any integer,
  /// including one that no member defines, so renumbering enum members changes how existing streams
  /// read.
  /// </summary>
  internal override void Deserialize(BinaryReader reader)
  {
    base.Deserialize(reader);
    this._pointShape = (PointCloudShapeType)reader.ReadInt32();
    this._pointSizeAlgorithm = BinaryUtil.ReadCIMObject(reader) as CIMPointCloudAlgorithm;
    this._colorModulation = BinaryUtil.ReadCIMObject(reader) as CIMColorModulationInfo;
    this._fieldTransformType = (PointCloudFieldTransformType)reader.ReadInt32();
    // The string size type must match the CharacterCount used by Serialize, or the length prefix
    // and the text would be read differently.
    this._field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
  }

  /// <summary>
  /// writeCLSID is ignored and no GUID is written, because this abstract class has no CLSID. Each
  /// concrete subclass writes its own GUID before calling here.
  /// </summary>
  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
    base.Serialize(writer, false);
    // Convert.ToInt32 on the boxed enum yields its underlying value. For example, a member whose
    // value is 2 is written as the 4-byte integer 2.
    writer.Write(Convert.ToInt32((object) this._pointShape));
    BinaryUtil.WriteCIMObject(this._pointSizeAlgorithm, writer);
    BinaryUtil.WriteCIMObject(this._colorModulation, writer);
    writer.Write(Convert.ToInt32((object) this._fieldTransformType));
    BinaryUtil.WriteString(this._field, writer, BinaryUtil.StringSizeType.CharacterCount);
  }
}
/// <summary>
/// Defines a point cloud filter based on the return number.
/// </summary>
public class CIMPointCloudReturnFilter : CIMPointCloudFilter
{
  /// <summary>
  /// Gets or sets the bitmask of included returns.
  /// </summary>
  public int IncludedReturnsBitmask
  {
    // Backed by a field that starts at -1, which also serves as the JSON default.
    get { return this._includedReturnsBitmask; }
    set
    {
      this._includedReturnsBitmask = value;
      RaisePropertyChanged(_xml_element_IncludedReturnsBitmask);
    }
  }

  /// <summary>
  /// Only the bitmask element is added on top of what the base filter reads.
  /// </summary>
  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;
    if (reader.Name == _xml_element_IncludedReturnsBitmask)
    {
      this._includedReturnsBitmask = reader.ReadBasicElement<int>();
      return true;
    }
    return false;
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);
    writer.WriteElement(_xml_element_IncludedReturnsBitmask, this._includedReturnsBitmask, false);
  }

  private const string _xml_element_IncludedReturnsBitmask = "IncludedReturnsBitmask";
  private const string _json_property_includedReturnsBitmask = "includedReturnsBitmask";

  /// <summary>
  /// The default -1 matches the field initializer, so a new filter and the JSON default agree.
  /// </summary>
  internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);
    jObject.AddValueProperty(_json_property_includedReturnsBitmask, this._includedReturnsBitmask, new int?(-1), settings);
  }

  internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);
    jObject.TrySetSimpleMember<int>(_json_property_includedReturnsBitmask, ref this._includedReturnsBitmask);
  }

  /// <summary>
  /// Returns a new <see cref="CIMPointCloudReturnFilter"/> instance deserialized from the provided JSON string.
  /// </summary>
  /// <param name="json">The JSON string representation of the CIM object.</param>
  /// <param name="settings">Optional. The <see cref="JsonDeserializationSettings"/> options for deserialization.</param>
  public static CIMPointCloudReturnFilter FromJson(string json, JsonDeserializationSettings settings = default) =>
    JsonUtils.FromJson<CIMPointCloudReturnFilter>(json, settings);

  /// <summary>
  /// Returns a JSON string representation of this <see cref="CIMPointCloudReturnFilter"/>.
  /// </summary>
  /// <param name="settings">Optional. The <see cref="JsonSerializationSettings"/> options for serialization.</param>
  public override string ToJson(JsonSerializationSettings settings = default) =>
    JsonUtils.ToJson(this, settings);

  /// <summary>
  /// Returns a new <see cref="CIMPointCloudReturnFilter"/> instance that is a deep copy of the current object. 
  /// </summary>
  public CIMPointCloudReturnFilter Clone()
  {
    return ProJsonUtils.Clone<CIMPointCloudReturnFilter>(this);
  }

  /// <summary>
  /// Reads one Int32 after the base filter data, in the same order Serialize writes it.
  /// </summary>
  internal override void Deserialize(BinaryReader reader)
  {
    base.Deserialize(reader);
    this._includedReturnsBitmask = reader.ReadInt32();
  }

  /// <summary>
  /// The stream holds the GUID (only when writeCLSID is true), then the base filter data, then the
  /// 4-byte mask.
  /// </summary>
  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
    if (writeCLSID)
      BinaryUtil.WriteGuid(CLSID, writer);
    base.Serialize(writer, false);
    writer.Write(this._includedReturnsBitmask);
  }

  /// <summary>
  /// In two's complement, -1 has all 32 bits set, so every bit of a new mask is on. A mask of 5
  /// (binary 101) would set only bits 0 and 2.
  /// </summary>
  private int _includedReturnsBitmask = -1;

  /// <summary>
  /// Identifies this filter class in the binary stream; streams written with another value will not
  /// match this class.
  /// </summary>
  internal static Guid CLSID { get; } = new Guid(891601199, (short) 16189, (short) 17348, (byte) 157, (byte) 18, (byte) 117, (byte) 1, (byte) 122, (byte) 247, (byte) 130, (byte) 87);
}
