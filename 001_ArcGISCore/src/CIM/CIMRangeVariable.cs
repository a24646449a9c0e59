/*
 * Holds the settings of a range bind variable (a field expression, an optional flag, default
 * minimum and maximum values, a table name and a missing-value flag) and carries them through
 * three formats. XML uses the element names, JSON the camel-case property names, and binary a
 * fixed field order. Each format handles the base-class data before the fields declared here.
 * Property setters raise change notifications, while every reader assigns the fields directly and
 * raises none.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMRangeVariable : CIMBindVariable
  {
    /// <summary>
    /// XML element names. They are also the names passed to RaisePropertyChanged and match the
    /// property names, so listeners receive, for example, "DefaultMin" when DefaultMin is set.
    /// </summary>
    private const string _xml_element_FieldExpression = "FieldExpression";
    private const string _xml_element_Optional = "Optional";
    private const string _xml_element_DefaultMin = "DefaultMin";
    private const string _xml_element_DefaultMax = "DefaultMax";
    private const string _xml_element_TableName = "TableName";
    private const string _xml_element_ValueIfMissing = "ValueIfMissing";

    /// <summary>
    /// JSON property names: the same words as the XML names, with a lower-case first letter.
    /// </summary>
    private const string _json_property_fieldExpression = "fieldExpression";
    private const string _json_property_optional = "optional";
    private const string _json_property_defaultMin = "defaultMin";
    private const string _json_property_defaultMax = "defaultMax";
    private const string _json_property_tableName = "tableName";
    private const string _json_property_valueIfMissing = "valueIfMissing";

    private string _fieldExpression;
    private bool _optional;
    /// <summary>
    /// Typed as object, so the defaults can hold a value of any type. XML reads them as object,
    /// JSON uses the object-member helpers and binary stores them as variants.
    /// </summary>
    private object _defaultMin;
    private object _defaultMax;
    private string _tableName;
    /// <summary>
    /// Starts as true, unlike the other fields, so a newly constructed instance reports true until
    /// a reader or the setter assigns a value.
    /// </summary>
    private bool _valueIfMissing = true;

    public string FieldExpression
    {
      get => _fieldExpression;
      set
      {
        _fieldExpression = value;
        RaisePropertyChanged(_xml_element_FieldExpression);
      }
    }

    public bool Optional
    {
      get => _optional;
      set
      {
        _optional = value;
        RaisePropertyChanged(_xml_element_Optional);
      }
    }

    public object DefaultMin
    {
      get => _defaultMin;
      set
      {
        _defaultMin = value;
        RaisePropertyChanged(_xml_element_DefaultMin);
      }
    }

    public object DefaultMax
    {
      get => _defaultMax;
      set
      {
        _defaultMax = value;
        RaisePropertyChanged(_xml_element_DefaultMax);
      }
    }

    public string TableName
    {
      get => _tableName;
      set
      {
        _tableName = value;
        RaisePropertyChanged(_xml_element_TableName);
      }
    }

    public bool ValueIfMissing
    {
      get => _valueIfMissing;
      set
      {
        _valueIfMissing = value;
        RaisePropertyChanged(_xml_element_ValueIfMissing);
      }
    }

    /// <summary>
    /// Lets the base class try the current element first. A match on one of the six names here
    /// stores the value and returns true. Returning false reports that neither this class nor its
    /// base handled the element.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_FieldExpression)
      {
        _fieldExpression = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Optional)
      {
        _optional = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultMin)
      {
        _defaultMin = reader.ReadBasicElement<object>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultMax)
      {
        _defaultMax = reader.ReadBasicElement<object>();
        return true;
      }
      if (reader.Name == _xml_element_TableName)
      {
        _tableName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ValueIfMissing)
      {
        _valueIfMissing = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the base elements, then the six fields in declaration order. ReadXmlElement
    /// dispatches by element name, so it does not rely on this order.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FieldExpression, _fieldExpression, false);
      writer.WriteElement(_xml_element_Optional, _optional, false);
      writer.WriteElement(_xml_element_DefaultMin, _defaultMin, false);
      writer.WriteElement(_xml_element_DefaultMax, _defaultMax, false);
      writer.WriteElement(_xml_element_TableName, _tableName, false);
      writer.WriteElement(_xml_element_ValueIfMissing, _valueIfMissing, false);
    }

    /// <summary>
    /// Base properties are added first. The two defaults go through AddObjectProperty because their
    /// type is known only at run time; the other four are added as plain values.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_fieldExpression, _fieldExpression, true);
      jObject.AddValueProperty(_json_property_optional, _optional, false, settings);
      jObject.AddObjectProperty(_json_property_defaultMin, _defaultMin);
      jObject.AddObjectProperty(_json_property_defaultMax, _defaultMax);
      jObject.AddValueProperty(_json_property_tableName, _tableName, true);
      jObject.AddValueProperty(_json_property_valueIfMissing, _valueIfMissing, true, settings);
    }

    /// <summary>
    /// Reads back the keys that Serialize writes, under the same JSON names. The two object-typed
    /// defaults go through TrySetObjectMember rather than the simple-member helper.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_fieldExpression, ref _fieldExpression);
      jObject.TrySetSimpleMember(_json_property_optional, ref _optional);
      jObject.TrySetObjectMember(_json_property_defaultMin, ref _defaultMin);
      jObject.TrySetObjectMember(_json_property_defaultMax, ref _defaultMax);
      jObject.TrySetSimpleMember(_json_property_tableName, ref _tableName);
      jObject.TrySetSimpleMember(_json_property_valueIfMissing, ref _valueIfMissing);
    }

    public static CIMRangeVariable FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRangeVariable>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMRangeVariable Clone()
    {
      return ProJsonUtils.Clone<CIMRangeVariable>(this);
    }

    /// <summary>
    /// Must read exactly the sequence Serialize writes after the GUID: base data, field expression,
    /// optional, two variants, table name, value-if-missing. Adding or reordering a field on one
    /// side without the other shifts every later read.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _fieldExpression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _optional = BinaryUtil.ReadVariantBool(reader, true);
      _defaultMin = BinaryUtil.ReadVariant(reader, BinaryUtil.VariantFlags.Default);
      _defaultMax = BinaryUtil.ReadVariant(reader, BinaryUtil.VariantFlags.Default);
      _tableName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _valueIfMissing = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// The type GUID goes first only when writeCLSID is true. The base call passes false, so the
    /// stream holds this class's GUID alone rather than one per level of the hierarchy.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_fieldExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_optional, writer);
      BinaryUtil.WriteVariant(_defaultMin, writer, BinaryUtil.VariantFlags.Default);
      BinaryUtil.WriteVariant(_defaultMax, writer, BinaryUtil.VariantFlags.Default);
      BinaryUtil.WriteString(_tableName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_valueIfMissing, writer);
    }

    /// <summary>
    /// Identifies this type in binary output. Serialize writes it ahead of the field data.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(3114013839U, (ushort)4094, (ushort)17551, (byte)169, (byte)54, (byte)78, (byte)61, (byte)244, (byte)20, (byte)164, (byte)160);
  }
}
