/*
 * Holds the standard label placement settings: feature and label weights, line, point and polygon
 * placement options, rotation, offsets and overlap handling. Each setting is a private field
 * behind a property whose setter stores the value and then raises a change notification. The same
 * fields are written and read in three formats: XML through WriteXmlElements and ReadXmlElement,
 * JSON through Serialize and Deserialize on a JObject (wrapped by ToJson and FromJson), and a
 * binary stream through the BinaryWriter and BinaryReader overloads. Each format handles the base
 * class's members first and then this class's own fields. The binary pair must also keep one field
 * order, because that format has no names.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.IO;
using ArcGIS.Core.Data;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>The standard label placement properties.</summary>
  ///<remarks> CIMLabelPlacementProperties are serialized from an XML format required by ArcGIS Pro. 
  /// <list type="bullet"> <item> <description>The XML format is used with <see cref="ArcGIS.Core.Internal.CIM.CIMXmlSerialization.Serialize(CIMBase, Encoding)"/> and <see cref="ArcGIS.Core.Internal.CIM.CIMXmlSerialization.Deserialize(Type, string, Encoding)"/>, which also have asynchronous versions:
  /// <see cref="ArcGIS.Core.Internal.CIM.CIMXmlSerialization.SerializeAsync(CIMBase, Encoding)"/> and <see cref="ArcGIS.Core.Internal.CIM.CIMXmlSerialization.DeserializeAsync(Type, string, Encoding)"/>.</description> </item>
  /// <item> <description>These XML methods are also used by <see cref="CIMXmlConvert"/> for .NET clients.</description></item>
  /// <item> <description>For .NET clients, the native XML is produced by <see cref="CIMXmlExtensions.ToXml(CIMBase)"/>, or asynchronously with <see cref="CIMXmlExtensions.ToXmlAsync(CIMBase)"/>.</description></item> 
  /// </list></remarks>
  public class CIMStandardLabelPlacementProperties : CIMLabelPlacementProperties
  {
    /// <summary>The class ID used for binary serialization of the interface.</summary>
    internal static Guid CLSID { get; } = new Guid(3762776436, 51669, 18421, 183, 232, 12, 176, 72, 113, 193, 52);

    #region Fields
    /// <summary>
    /// ReadXmlElement compares incoming element names against these constants with exact,
    /// case-sensitive string equality, and WriteXmlElements emits them. The property setters also
    /// pass them to RaisePropertyChanged, and each value is spelled the same as its property's
    /// name.
    /// </summary>
    private const string _xml_element_FeatureWeight = "FeatureWeight";
    private const string _xml_element_LabelWeight = "LabelWeight";
    private const string _xml_element_NumLabelsOption = "NumLabelsOption";
    private const string _xml_element_LineLabelPosition = "LineLabelPosition";
    private const string _xml_element_LineLabelPriorities = "LineLabelPriorities";
    private const string _xml_element_PointPlacementMethod = "PointPlacementMethod";
    private const string _xml_element_PointPlacementPriorities = "PointPlacementPriorities";
    private const string _xml_element_PointPlacementAngles = "PointPlacementAngles";
    private const string _xml_element_BufferRatio = "BufferRatio";
    private const string _xml_element_LineOffset = "LineOffset";
    private const string _xml_element_MaxDistanceFromTarget = "MaxDistanceFromTarget";
    private const string _xml_element_RotationType = "RotationType";
    private const string _xml_element_RotationField = "RotationField";
    private const string _xml_element_PerpendicularToAngle = "PerpendicularToAngle";
    private const string _xml_element_PolygonPlacementMethod = "PolygonPlacementMethod";
    private const string _xml_element_PlaceOnlyInsidePolygon = "PlaceOnlyInsidePolygon";
    private const string _xml_element_AllowOverlappingLabels = "AllowOverlappingLabels";

    /// <summary>
    /// These camelCase keys are shared by the JSON Serialize and Deserialize overrides. Renaming
    /// one breaks the reading of JSON that was written with the old key.
    /// </summary>
    private const string _json_property_featureWeight = "featureWeight";
    private const string _json_property_labelWeight = "labelWeight";
    private const string _json_property_numLabelsOption = "numLabelsOption";
    private const string _json_property_lineLabelPosition = "lineLabelPosition";
    private const string _json_property_lineLabelPriorities = "lineLabelPriorities";
    private const string _json_property_pointPlacementMethod = "pointPlacementMethod";
    private const string _json_property_pointPlacementPriorities = "pointPlacementPriorities";
    private const string _json_property_pointPlacementAngles = "pointPlacementAngles";
    private const string _json_property_bufferRatio = "bufferRatio";
    private const string _json_property_lineOffset = "lineOffset";
    private const string _json_property_maxDistanceFromTarget = "maxDistanceFromTarget";
    private const string _json_property_rotationType = "rotationType";
    private const string _json_property_rotationField = "rotationField";
    private const string _json_property_perpendicularToAngle = "perpendicularToAngle";
    private const string _json_property_polygonPlacementMethod = "polygonPlacementMethod";
    private const string _json_property_placeOnlyInsidePolygon = "placeOnlyInsidePolygon";
    private const string _json_property_allowOverlappingLabels = "allowOverlappingLabels";

    /// <summary>
    /// A field without an initializer starts at the language default: enum value 0, null for
    /// references and strings, 0.0 for doubles and false for bools.
    /// </summary>
    private StandardFeatureWeight _featureWeight;
    /// <summary>
    /// These three fields are the only ones that start at a non-zero value. XML input that lacks
    /// their elements leaves these values in place, because ReadXmlElement assigns a field only
    /// when it meets that field's element.
    /// </summary>
    private StandardLabelWeight _labelWeight = StandardLabelWeight.High;
    private StandardNumLabelsOption _numLabelsOption = StandardNumLabelsOption.OneLabelPerName;
    /// <summary>
    /// These nested CIM objects stay null until they are set or read. All three formats pass them
    /// through CIM-object helpers rather than writing their members inline.
    /// </summary>
    private CIMStandardLineLabelPosition _lineLabelPosition;
    private CIMStandardLineLabelPriorities _lineLabelPriorities;
    private StandardPointPlacementMethod _pointPlacementMethod;
    private CIMStandardPointPlacementPriorities _pointPlacementPriorities;
    /// <summary>
    /// This is the only array field, and it may be null. The property hands out and stores the same
    /// array instance, so changing an element in place raises no notification.
    /// </summary>
    private double[] _pointPlacementAngles;
    private double _bufferRatio;
    private double _lineOffset;
    private double _maxDistanceFromTarget;
    private StandardLabelRotationType _rotationType = StandardLabelRotationType.Arithmetic;
    private string _rotationField;
    private bool _perpendicularToAngle;
    private StandardPolygonPlacementMethod _polygonPlacementMethod;
    private bool _placeOnlyInsidePolygon;
    private bool _allowOverlappingLabels;

    #endregion

    #region Properties

    /// <summary>Feature weight option for feature rank.</summary>
    public StandardFeatureWeight FeatureWeight
    {
      get { return _featureWeight; }
      // The setter has no equality check, so assigning the current value still raises the
      // notification. The deserialization paths write the fields directly and raise none.
      set { _featureWeight = value; RaisePropertyChanged(_xml_element_FeatureWeight); }
    }

    /// <summary>Label weight option for feature prominence.</summary>
    public StandardLabelWeight LabelWeight
    {
      get { return _labelWeight; }
      set { _labelWeight = value; RaisePropertyChanged(_xml_element_LabelWeight); }
    }

    /// <summary>Label option for labeling multiple occurrences of the same feature.</summary>
    public StandardNumLabelsOption NumLabelsOption
    {
      get { return _numLabelsOption; }
      set { _numLabelsOption = value; RaisePropertyChanged(_xml_element_NumLabelsOption); }
    }

    /// <summary>The line label position.</summary>
    public CIMStandardLineLabelPosition LineLabelPosition
    {
      get { return _lineLabelPosition; }
      set { _lineLabelPosition = value; RaisePropertyChanged(_xml_element_LineLabelPosition); }
    }

    /// <summary>The line label priorities.</summary>
    public CIMStandardLineLabelPriorities LineLabelPriorities
    {
      get { return _lineLabelPriorities; }
      set { _lineLabelPriorities = value; RaisePropertyChanged(_xml_element_LineLabelPriorities); }
    }

    /// <summary>The point placement method.</summary>
    public StandardPointPlacementMethod PointPlacementMethod
    {
      get { return _pointPlacementMethod; }
      set { _pointPlacementMethod = value; RaisePropertyChanged(_xml_element_PointPlacementMethod); }
    }

    /// <summary>The point placement priorities.</summary>
    public CIMStandardPointPlacementPriorities PointPlacementPriorities
    {
      get { return _pointPlacementPriorities; }
      set { _pointPlacementPriorities = value; RaisePropertyChanged(_xml_element_PointPlacementPriorities); }
    }

    /// <summary>The point placement angles.</summary>
    public double[] PointPlacementAngles
    {
      get { return _pointPlacementAngles; }
      // The caller's array is stored as given, so the caller and this object share it afterwards.
      set { _pointPlacementAngles = value; RaisePropertyChanged(_xml_element_PointPlacementAngles); }
    }

    /// <summary>Numeric value for text spacing.</summary>
    public double BufferRatio
    {
      get { return _bufferRatio; }
      set { _bufferRatio = value; RaisePropertyChanged(_xml_element_BufferRatio); }
    }

    /// <summary>Numeric value for line label offset distance.</summary>
    public double LineOffset
    {
      get { return _lineOffset; }
      set { _lineOffset = value; RaisePropertyChanged(_xml_element_LineOffset); }
    }

    /// <summary>Maximum distance a label can be away from its target.</summary>
    public double MaxDistanceFromTarget
    {
      get { return _maxDistanceFromTarget; }
      set { _maxDistanceFromTarget = value; RaisePropertyChanged(_xml_element_MaxDistanceFromTarget); }
    }

    /// <summary>Type of rotation variable.</summary>
    public StandardLabelRotationType RotationType
    {
      get { return _rotationType; }
      set { _rotationType = value; RaisePropertyChanged(_xml_element_RotationType); }
    }

    /// <summary>Rotation field name.</summary>
    public string RotationField
    {
      get { return _rotationField; }
      set { _rotationField = value; RaisePropertyChanged(_xml_element_RotationField); }
    }

    /// <summary>Indicates whether a label is perpendicular to an offset angle.</summary>
    public bool PerpendicularToAngle
    {
      get { return _perpendicularToAngle; }
      set { _perpendicularToAngle = value; RaisePropertyChanged(_xml_element_PerpendicularToAngle); }
    }

    /// <summary>Polygon placement method.</summary>
    public StandardPolygonPlacementMethod PolygonPlacementMethod
    {
      get { return _polygonPlacementMethod; }
      set { _polygonPlacementMethod = value; RaisePropertyChanged(_xml_element_PolygonPlacementMethod); }
    }

    /// <summary>Indicates whether to place labels only inside polygons.</summary>
    public bool PlaceOnlyInsidePolygon
    {
      get { return _placeOnlyInsidePolygon; }
      set { _placeOnlyInsidePolygon = value; RaisePropertyChanged(_xml_element_PlaceOnlyInsidePolygon); }
    }

    /// <summary>Indicates whether to allow overlapping labels.</summary>
    /// <remarks>If set to false, colliding labels will be removed depending on their weights.</remarks>
    public bool AllowOverlappingLabels
    {
      get { return _allowOverlappingLabels; }
      set { _allowOverlappingLabels = value; RaisePropertyChanged(_xml_element_AllowOverlappingLabels); }
    }
    #endregion

    #region Overrides

    /// <summary>Reads the custom xml elements.</summary>
    /// <param name="reader" >The <see cref="XmlReader"/> containing the xml to deserialize.</param>
    /// <returns>Returns true if the xml element could be determined for this object.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element. An element name it recognises never
      // reaches the checks below.
      if (base.ReadXmlElement(reader))
        return true;

      // For example, a <LabelWeight> element returns false from the base, fails this FeatureWeight
      // test, matches the next test and is read as a StandardLabelWeight. Reading goes by name, so
      // the order of elements in the XML does not matter.
      if (reader.Name == _xml_element_FeatureWeight)
      {
        _featureWeight = reader.ReadBasicElement<StandardFeatureWeight>();
        return true;
      }
      if (reader.Name == _xml_element_LabelWeight)
      {
        _labelWeight = reader.ReadBasicElement<StandardLabelWeight>();
        return true;
      }
      if (reader.Name == _xml_element_NumLabelsOption)
      {
        _numLabelsOption = reader.ReadBasicElement<StandardNumLabelsOption>();
        return true;
      }
      if (reader.Name == _xml_element_LineLabelPosition)
      {
        // Nested objects are read as whole CIM elements of the stated type, not as a single basic
        // value.
        _lineLabelPosition = reader.ReadCIMElement<CIMStandardLineLabelPosition>();
        return true;
      }
      if (reader.Name == _xml_element_LineLabelPriorities)
      {
        _lineLabelPriorities = reader.ReadCIMElement<CIMStandardLineLabelPriorities>();
        return true;
      }
      if (reader.Name == _xml_element_PointPlacementMethod)
      {
        _pointPlacementMethod = reader.ReadBasicElement<StandardPointPlacementMethod>();
        return true;
      }
      if (reader.Name == _xml_element_PointPlacementPriorities)
      {
        _pointPlacementPriorities = reader.ReadCIMElement<CIMStandardPointPlacementPriorities>();
        return true;
      }
      if (reader.Name == _xml_element_PointPlacementAngles)
      {
        // The angles are read as a simple array of doubles. This is the counterpart of
        // WriteArrayElement in WriteXmlElements.
        _pointPlacementAngles = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_BufferRatio)
      {
        _bufferRatio = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_LineOffset)
      {
        _lineOffset = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_MaxDistanceFromTarget)
      {
        _maxDistanceFromTarget = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_RotationType)
      {
        _rotationType = reader.ReadBasicElement<StandardLabelRotationType>();
        return true;
      }
      if (reader.Name == _xml_element_RotationField)
      {
        // The rotation field name is read as a plain string value.
        _rotationField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_PerpendicularToAngle)
      {
        _perpendicularToAngle = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_PolygonPlacementMethod)
      {
        _polygonPlacementMethod = reader.ReadBasicElement<StandardPolygonPlacementMethod>();
        return true;
      }
      if (reader.Name == _xml_element_PlaceOnlyInsidePolygon)
      {
        _placeOnlyInsidePolygon = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_AllowOverlappingLabels)
      {
        _allowOverlappingLabels = reader.ReadBasicElement<bool>();
        return true;
      }
      // Returning false tells the caller that neither this class nor its base recognised the
      // current element.
      return false;
    }

    /// <summary>Writes the xml to represent this object.</summary>
    /// <param name="writer" >A <see cref="XmlWriter"/> to write to.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then this class's elements in declaration order. The
      // reader matches by name, so this order only shapes the output.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_FeatureWeight, _featureWeight, false);
      writer.WriteElement(_xml_element_LabelWeight, _labelWeight, false);
      writer.WriteElement(_xml_element_NumLabelsOption, _numLabelsOption, false);
      writer.WriteElement(_xml_element_LineLabelPosition, _lineLabelPosition, false);
      writer.WriteElement(_xml_element_LineLabelPriorities, _lineLabelPriorities, false);
      writer.WriteElement(_xml_element_PointPlacementMethod, _pointPlacementMethod, false);
      writer.WriteElement(_xml_element_PointPlacementPriorities, _pointPlacementPriorities, false);
      // Only the angle array needs WriteArrayElement; every other field goes through WriteElement.
      writer.WriteArrayElement(_xml_element_PointPlacementAngles, _pointPlacementAngles, false);
      writer.WriteElement(_xml_element_BufferRatio, _bufferRatio, false);
      writer.WriteElement(_xml_element_LineOffset, _lineOffset, false);
      writer.WriteElement(_xml_element_MaxDistanceFromTarget, _maxDistanceFromTarget, false);
      writer.WriteElement(_xml_element_RotationType, _rotationType, false);
      writer.WriteElement(_xml_element_RotationField, _rotationField, false);
      writer.WriteElement(_xml_element_PerpendicularToAngle, _perpendicularToAngle, false);
      writer.WriteElement(_xml_element_PolygonPlacementMethod, _polygonPlacementMethod, false);
      writer.WriteElement(_xml_element_PlaceOnlyInsidePolygon, _placeOnlyInsidePolygon, false);
      writer.WriteElement(_xml_element_AllowOverlappingLabels, _allowOverlappingLabels, false);
    }

    #region Json
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // The base class's properties go into the same JObject before this class's keys are added.
      base.Serialize(jObject, settings);

      // Enums are stored by name through ToString and are written whatever their value. For
      // example, a newly constructed object yields "labelWeight": "High" and "rotationType":
      // "Arithmetic".
      jObject[_json_property_featureWeight] = _featureWeight.ToString();
      jObject[_json_property_labelWeight] = _labelWeight.ToString();
      jObject[_json_property_numLabelsOption] = _numLabelsOption.ToString();
      // Nested objects are added through the CIM-object helper, which receives the serialization
      // settings.
      jObject.AddCIMObjectProperty(_json_property_lineLabelPosition, _lineLabelPosition, settings);
      jObject.AddCIMObjectProperty(_json_property_lineLabelPriorities, _lineLabelPriorities, settings);
      jObject[_json_property_pointPlacementMethod] = _pointPlacementMethod.ToString();
      jObject.AddCIMObjectProperty(_json_property_pointPlacementPriorities, _pointPlacementPriorities, settings);
      jObject.AddSimpleArrayProperty(_json_property_pointPlacementAngles, _pointPlacementAngles);
      // The doubles pass 0.0, the same value as their field default, along with the settings.
      jObject.AddValueProperty(_json_property_bufferRatio, _bufferRatio, 0.0, settings);
      jObject.AddValueProperty(_json_property_lineOffset, _lineOffset, 0.0, settings);
      jObject.AddValueProperty(_json_property_maxDistanceFromTarget, _maxDistanceFromTarget, 0.0, settings);
      jObject[_json_property_rotationType] = _rotationType.ToString();
      // The rotation field uses an overload that takes no settings argument.
      jObject.AddValueProperty(_json_property_rotationField, _rotationField, true);
      // The bools pass false, the same value as their field default, along with the settings.
      jObject.AddValueProperty(_json_property_perpendicularToAngle, _perpendicularToAngle, false, settings);
      jObject[_json_property_polygonPlacementMethod] = _polygonPlacementMethod.ToString();
      jObject.AddValueProperty(_json_property_placeOnlyInsidePolygon, _placeOnlyInsidePolygon, false, settings);
      jObject.AddValueProperty(_json_property_allowOverlappingLabels, _allowOverlappingLabels, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Base properties are restored from the same JObject before this class's keys are read.
      base.Deserialize(jObject, settings);

      // The enum helpers read the names written by ToString back into the fields. Passing each
      // field by ref lets the helper assign it in place.
      jObject.TrySetEnumMember(_json_property_featureWeight, ref _featureWeight);
      jObject.TrySetEnumMember(_json_property_labelWeight, ref _labelWeight);
      jObject.TrySetEnumMember(_json_property_numLabelsOption, ref _numLabelsOption);
      // Nested objects are rebuilt with the deserialization settings, which mirrors
      // AddCIMObjectProperty in Serialize.
      jObject.TrySetCIMObjectMember(_json_property_lineLabelPosition, ref _lineLabelPosition, settings);
      jObject.TrySetCIMObjectMember(_json_property_lineLabelPriorities, ref _lineLabelPriorities, settings);
      jObject.TrySetEnumMember(_json_property_pointPlacementMethod, ref _pointPlacementMethod);
      jObject.TrySetCIMObjectMember(_json_property_pointPlacementPriorities, ref _pointPlacementPriorities, settings);
      // The angle array is read back by the simple-array helper, the counterpart of
      // AddSimpleArrayProperty.
      jObject.TrySetSimpleArrayMember(_json_property_pointPlacementAngles, ref _pointPlacementAngles);
      jObject.TrySetSimpleMember(_json_property_bufferRatio, ref _bufferRatio);
      jObject.TrySetSimpleMember(_json_property_lineOffset, ref _lineOffset);
      jObject.TrySetSimpleMember(_json_property_maxDistanceFromTarget, ref _maxDistanceFromTarget);
      jObject.TrySetEnumMember(_json_property_rotationType, ref _rotationType);
      jObject.TrySetSimpleMember(_json_property_rotationField, ref _rotationField);
      jObject.TrySetSimpleMember(_json_property_perpendicularToAngle, ref _perpendicularToAngle);
      jObject.TrySetEnumMember(_json_property_polygonPlacementMethod, ref _polygonPlacementMethod);
      jObject.TrySetSimpleMember(_json_property_placeOnlyInsidePolygon, ref _placeOnlyInsidePolygon);
      jObject.TrySetSimpleMember(_json_property_allowOverlappingLabels, ref _allowOverlappingLabels);
    }

    /// <summary>Deserializes a JSON string to create a CIM object of type <see cref="CIMStandardLabelPlacementProperties"/></summary>
    /// <param name="json">The JSON string to be parsed.</param>
    /// <param name="settings">Controls how the JSON is deserialized.</param>
    /// <returns>The new <see cref="CIMStandardLabelPlacementProperties"/>.</returns>
    public static CIMStandardLabelPlacementProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // The generic helper is given this type, so the JSON is read into a
      // CIMStandardLabelPlacementProperties.
      return JsonUtils.FromJson<CIMStandardLabelPlacementProperties>(json, settings);
    }

    /// <summary>
    /// Serializes this object to a JSON string.
    /// </summary>
    /// <param name="settings">Settings to control the output format.</param>
    /// <returns>A <see cref="System.String">string</see> containing the JSON format of this object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // The work goes to JsonUtils, which receives this instance and the given settings.
      return JsonUtils.ToJson(this, settings);
    }
    #endregion Json

    #region Clone

    /// <summary>Create a copy of this object.</summary>
    /// <returns>A clone of the object.</returns>
    /// <remarks>The cloned object is created through a deep copy of objects.</remarks>
    public CIMStandardLabelPlacementProperties Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    /// <summary>
    /// This method reads no CLSID, although Serialize writes one by default, so the stream must
    /// already be past any class ID. Every field is read in the same order and with the same
    /// encoding that Serialize writes it.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Each enum is read as an Int32 and cast. An integer with no named member is stored as it
      // is, because a C# enum cast does not check the range.
      _featureWeight = (StandardFeatureWeight)reader.ReadInt32();
      _labelWeight = (StandardLabelWeight)reader.ReadInt32();
      _numLabelsOption = (StandardNumLabelsOption)reader.ReadInt32();
      // The as cast yields null when the object read is of a different type, so a mismatch leaves
      // the field null instead of throwing.
      _lineLabelPosition = BinaryUtil.ReadCIMObject(reader) as CIMStandardLineLabelPosition;
      _lineLabelPriorities = BinaryUtil.ReadCIMObject(reader) as CIMStandardLineLabelPriorities;
      _pointPlacementMethod = (StandardPointPlacementMethod)reader.ReadInt32();
      _pointPlacementPriorities = BinaryUtil.ReadCIMObject(reader) as CIMStandardPointPlacementPriorities;
      // The angle array is the counterpart of WriteSimpleArray in Serialize.
      _pointPlacementAngles = BinaryUtil.ReadDoubleArray(reader);
      _bufferRatio = reader.ReadDouble();
      _lineOffset = reader.ReadDouble();
      _maxDistanceFromTarget = reader.ReadDouble();
      _rotationType = (StandardLabelRotationType)reader.ReadInt32();
      // The string is read with the character-count size type, which must match the WriteString
      // call in Serialize.
      _rotationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The three bools are read in their variant-bool form, matching the WriteVariantBool calls
      // in Serialize.
      _perpendicularToAngle = BinaryUtil.ReadVariantBool(reader, true);
      _polygonPlacementMethod = (StandardPolygonPlacementMethod)reader.ReadInt32();
      _placeOnlyInsidePolygon = BinaryUtil.ReadVariantBool(reader, true);
      // This is the last field in the stream, just as it is the last one Serialize writes.
      _allowOverlappingLabels = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// writeCLSID controls only whether this object's class ID is written ahead of its data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID goes first, so a reader can tell which class the bytes that follow belong to.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false stops the base class from writing its own class ID, so the stream holds one
      // GUID followed by the base data and then this class's fields.
      base.Serialize(writer, false);

      // Convert.ToInt32 turns each enum into its underlying integer, which Deserialize casts back
      // after ReadInt32.
      writer.Write(Convert.ToInt32(_featureWeight));
      writer.Write(Convert.ToInt32(_labelWeight));
      writer.Write(Convert.ToInt32(_numLabelsOption));
      // Nested objects are written through BinaryUtil, and ReadCIMObject reads them back.
      BinaryUtil.WriteCIMObject(_lineLabelPosition, writer);
      BinaryUtil.WriteCIMObject(_lineLabelPriorities, writer);
      writer.Write(Convert.ToInt32(_pointPlacementMethod));
      BinaryUtil.WriteCIMObject(_pointPlacementPriorities, writer);
      BinaryUtil.WriteSimpleArray(_pointPlacementAngles, writer);
      // The three doubles are written in native binary form, in the same order as the ReadDouble
      // calls.
      writer.Write(_bufferRatio);
      writer.Write(_lineOffset);
      writer.Write(_maxDistanceFromTarget);
      writer.Write(Convert.ToInt32(_rotationType));
      // The string is written with the character-count size type that Deserialize expects.
      BinaryUtil.WriteString(_rotationField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_perpendicularToAngle, writer);
      writer.Write(Convert.ToInt32(_polygonPlacementMethod));
      BinaryUtil.WriteVariantBool(_placeOnlyInsidePolygon, writer);
      // Any new field must be added at the same position here and in Deserialize, or every value
      // after it is read from the wrong bytes.
      BinaryUtil.WriteVariantBool(_allowOverlappingLabels, writer);
    }
    #endregion Overrides

  }
}
