using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Changes the transparency percentage (between 0 and 100) of the objects in the layer based on values in another field,
  /// the size of a specific class interval, or a set of graphic variable rules an expression.
  /// </summary>
  public class CIMTransparencyVisualVariable : CIMVisualVariable
  {
    /// <summary>
    /// These element names double as the property names passed to RaisePropertyChanged, so renaming
    /// one changes both the XML tag and the change notification.
    /// </summary>
    private const string _xml_element_Field = "Field";
    private const string _xml_element_TransparencyValues = "TransparencyValues";
    private const string _xml_element_DataValues = "DataValues";
    private const string _xml_element_NormalizationField = "NormalizationField";
    private const string _xml_element_NormalizationTotal = "NormalizationTotal";
    private const string _xml_element_NormalizationType = "NormalizationType";
    private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";

    /// <summary>
    /// CIM GUID Class ID.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(611578198, 35845, 17640, 132, 167, 153, 165, 187, 85, 199, 154);

    #region Fields
    /// <summary>
    /// The field to be used to drive the transparency values.
    /// </summary>
    /// <remarks>Ignored if ValueExpressionInfo is populated.</remarks>
    public string Field
    {
      get { return _field; }
      set
      {
        _field = value;
        RaisePropertyChanged(_xml_element_Field);
      }
    }

    /// <summary>
    /// The set of transparency values for this legend family.
    /// </summary>
    /// <remarks>There is a one-to-one correspondence between this array and the DataValues array;
    ///  the ith element of DataValues corresponds to the transparency specified by the ith element of TransparencyValues. Note that
    /// large differences between data values will result in a non-linear interpolation. For example, if
    /// the presence of an outlier in the data will result in a large range of mid data values, leading
    /// to many transparencies being mapped closer to each other.Note this is a public set of data
    /// transparencies for this particular legend family. The legend with the largest family contains the full list of values.</remarks>
    public double[] TransparencyValues
    {
      get { return _transparencyValues; }
      set
      {
        _transparencyValues = value;
        RaisePropertyChanged(_xml_element_TransparencyValues);
      }
    }

    /// <summary>
    /// The set of actual data values that are mapped to the described transparency percentages.
    /// </summary>
    /// <remarks>There is a one-to-one correspondence between this array and the TransparencyValues
    /// array.The ith element of DataValues corresponds to the transparency specified by the ith element
    /// of TransparencyValues. Note that large differences between data values will result in a nonlinear
    /// interpolation. For example, if the presence of an outlier in the data will result in a large
    /// range of mid data values, leading to many transparencies being mapped closer to each other. 
    /// Note this is a public set of data sizes for this particular legend family. The legend with the
    /// largest family contains the full list of values.</remarks>
    public double[] DataValues
    {
      get { return _dataValues; }
      set
      {
        _dataValues = value;
        RaisePropertyChanged(_xml_element_DataValues);
      }
    }

    /// <summary>
    /// The field used for normalization.
    /// </summary>
    public string NormalizationField
    {
      get { return _normalizationField; }
      set
      {
        _normalizationField = value;
        RaisePropertyChanged(_xml_element_NormalizationField);
      }
    }

    /// <summary>
    /// The normalization total.
    /// </summary>
    public double NormalizationTotal
    {
      get { return _normalizationTotal; }
      set
      {
        _normalizationTotal = value;
        RaisePropertyChanged(_xml_element_NormalizationTotal);
      }
    }

    /// <summary>
    /// The normalization type.
    /// </summary>
    /// <remarks>Ignored if ValueExpressionInfo is populated.</remarks>
    public DataNormalizationMethod NormalizationType
    {
      get { return _normalizationType; }
      set
      {
        _normalizationType = value;
        RaisePropertyChanged(_xml_element_NormalizationType);
      }
    }

    /// <summary>
    /// Value expression.
    /// </summary>
    public CIMExpressionInfo ValueExpressionInfo
    {
      get { return _valueExpressionInfo; }
      set
      {
        _valueExpressionInfo = value;
        RaisePropertyChanged(_xml_element_ValueExpressionInfo);
      }
    }
    #endregion

    #region Xml Serialization
    /// <summary>
    /// Deserializes the specified element and attributes during deserialization
    /// </summary>
    /// <param name="reader">An <see cref="System.Xml.XmlReader" /> that reads from the string containing the CIM XML</param>
    /// <returns><b>true</b> if the reader node was processed, else <b>false</b></returns>
    /// <remarks>base method should be invoked first</remarks>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // read base element
      if (base.ReadXmlElement(reader))
        return true;
      // Each branch consumes its element and returns true; returning false leaves an unrecognized
      // element for the caller to handle.
      if (reader.Name == _xml_element_Field) { _field = XmlReaderExtensions.ReadBasicElement<string>(reader); return true; }
      if (reader.Name == _xml_element_TransparencyValues) { _transparencyValues = XmlReaderExtensions.ReadCIMSimpleArrayElement<double>(reader); return true; }
      if (reader.Name == _xml_element_DataValues) { _dataValues = XmlReaderExtensions.ReadCIMSimpleArrayElement<double>(reader); return true; }
      if (reader.Name == _xml_element_NormalizationField) { _normalizationField = XmlReaderExtensions.ReadBasicElement<string>(reader); return true; }
      if (reader.Name == _xml_element_NormalizationTotal) { _normalizationTotal = XmlReaderExtensions.ReadBasicElement<double>(reader); return true; }
      if (reader.Name == _xml_element_NormalizationType) { _normalizationType = XmlReaderExtensions.ReadBasicElement<DataNormalizationMethod>(reader); return true; }
      if (reader.Name == _xml_element_ValueExpressionInfo) { _valueExpressionInfo = XmlReaderExtensions.ReadCIMElement<CIMExpressionInfo>(reader); return true; }
      return false;
    }

    /// <summary>
    /// Serializes the specified element and attributes during serialization
    /// </summary>
    /// <param name="writer">An <see cref="System.Xml.XmlWriter" /> that should be used to establish a valid serialization</param>
    /// <remarks>base method should be invoked first</remarks>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base members are written first so the element order matches the order ReadXmlElement
      // expects from the base before this class.
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Field, _field);
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_TransparencyValues, _transparencyValues);
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_DataValues, _dataValues);
      XmlWriterExtensions.WriteElement(writer, _xml_element_NormalizationField, _normalizationField);
      XmlWriterExtensions.WriteElement(writer, _xml_element_NormalizationTotal, _normalizationTotal);
      XmlWriterExtensions.WriteElement(writer, _xml_element_NormalizationType, _normalizationType);
      XmlWriterExtensions.WriteElement(writer, _xml_element_ValueExpressionInfo, _valueExpressionInfo);
    }
    #endregion Xml Serialization

    #region Json Serialization
    /// <summary>
    /// JSON names are camel-case, unlike the XML element names, so the two formats cannot share one
    /// set of constants.
    /// </summary>
    private const string _json_property_field = "field";
    private const string _json_property_transparencyValues = "transparencyValues";
    private const string _json_property_dataValues = "dataValues";
    private const string _json_property_normalizationField = "normalizationField";
    private const string _json_property_normalizationTotal = "normalizationTotal";
    private const string _json_property_normalizationType = "normalizationType";
    private const string _json_property_valueExpressionInfo = "valueExpressionInfo";

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMTransparencyVisualVariable"/> class.
    /// </summary>
    public CIMTransparencyVisualVariable() { }

    ///<summary>Serializes the specified element members during serialization</summary>
    ///<param name="jObject">A <see href="http://www.newtonsoft.com/json/help/html/CreatingJObject.htm">JSON object</see> that should be used to store CIM members</param>
    ///<param name="settings">Controls the serialization process</param>
    ///<remarks>base method should be invoked first</remarks> 
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_field, _field, true);
      jObject.AddSimpleArrayProperty(_json_property_transparencyValues, _transparencyValues);
      jObject.AddSimpleArrayProperty(_json_property_dataValues, _dataValues);
      jObject.AddValueProperty(_json_property_normalizationField, _normalizationField, true);
      // The 0 passed here is the default for this value; under the given settings a total equal to
      // it may be left out of the output.
      jObject.AddValueProperty(_json_property_normalizationTotal, _normalizationTotal, 0, settings);
      // The enum is stored by name rather than by number, so renaming a DataNormalizationMethod
      // member breaks reading existing JSON.
      jObject[_json_property_normalizationType] = _normalizationType.ToString();
      jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);
    }

    ///<summary>Deserializes the specified element members during deserialization</summary>
    ///<param name="jObject">A <see href="http://www.newtonsoft.com/json/help/html/CreatingJObject.htm">JSON object</see> that should be used to restore CIM members</param>
    ///<param name="settings">Controls the de-serialization process</param>
    ///<remarks>base method should be invoked first</remarks> 
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Each TrySet call leaves the field unchanged when its property is absent, so missing
      // members keep their constructor defaults.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_field, ref _field);
      jObject.TrySetSimpleArrayMember(_json_property_transparencyValues, ref _transparencyValues);
      jObject.TrySetSimpleArrayMember(_json_property_dataValues, ref _dataValues);
      jObject.TrySetSimpleMember(_json_property_normalizationField, ref _normalizationField);
      jObject.TrySetSimpleMember(_json_property_normalizationTotal, ref _normalizationTotal);
      jObject.TrySetEnumMember(_json_property_normalizationType, ref _normalizationType);
      jObject.TrySetCIMObjectMember(_json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);
    }

    /// <summary>
    /// Deserialize a CIMTransparencyVisualVariable csharp object from a JSON string
    /// </summary>
    /// <param name="json">A string containing the JSON representation of a CIMTransparencyVisualVariable instance</param>
    /// <param name="settings">Controls the de-serialization process</param>
    public static CIMTransparencyVisualVariable FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMTransparencyVisualVariable>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMTransparencyVisualVariable csharp object to a JSON string
    /// </summary>
    /// <param name="settings">Controls the serialization process</param>
    /// <returns>A string containing the JSON representation of a CIMTransparencyVisualVariable instance</returns> 
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone a CIMTransparencyVisualVariable csharp object using Json serialization
    /// </summary>
    /// <returns>A deep copy of a CIMTransparencyVisualVariable object</returns>
    public CIMTransparencyVisualVariable Clone()
    {
      // The copy is made through a JSON round trip, so only members written by Serialize survive
      // into the clone.
      return ProJsonUtils.Clone<CIMTransparencyVisualVariable>(this);
    }

    #endregion

    #region Binary Serialization
    /// <summary>
    /// Restore object state during deserialize
    /// </summary>
    /// <param name="reader">Deserialization reader</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // The binary layout has no names or tags: fields must be read in exactly the order Serialize
      // writes them, and any change on one side needs the same change on the other.
      base.Deserialize(reader);
      _field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _transparencyValues = BinaryUtil.ReadDoubleArray(reader);
      _dataValues = BinaryUtil.ReadDoubleArray(reader);
      _normalizationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _normalizationTotal = reader.ReadDouble();
      // The stored integer is cast without a range check, so an unknown number becomes an
      // undefined DataNormalizationMethod value rather than an error.
      _normalizationType = (DataNormalizationMethod)reader.ReadInt32();
      _valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
    }

    /// <summary>
    /// Save object state during serialize
    /// </summary>
    /// <param name="writer">Serialization writer</param>
    /// <param name="writeCLSID">Write the CIM CLSID flag</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class id; base.Serialize gets false so a single GUID
      // precedes the combined base and derived data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_field, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteSimpleArray(_transparencyValues, writer);
      BinaryUtil.WriteSimpleArray(_dataValues, writer);
      BinaryUtil.WriteString(_normalizationField, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Written as a raw 8-byte double, matching reader.ReadDouble in Deserialize.
      writer.Write(_normalizationTotal);
      // Stored as a 4-byte integer, matching the ReadInt32 cast when reading.
      writer.Write(System.Convert.ToInt32(_normalizationType));
      BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
    }

    #endregion

    #region Private Members

    private string _field;
    private double[] _transparencyValues;
    private double[] _dataValues;
    private string _normalizationField;
    private double _normalizationTotal;
    /// <summary>
    /// Defaults to Nothing, which is also the value a reader keeps when the JSON omits
    /// normalizationType.
    /// </summary>
    private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
    private CIMExpressionInfo _valueExpressionInfo;

    #endregion
  }
}
