/*
 * Describes how one table field is displayed and edited: its alias, source field name, highlight,
 * read-only, visibility, ratio, search flags and an optional number format. GetDefaultDescription
 * builds a starting description from a Field and uses GetDefaultNumericFormat for numeric types.
 * The same nine values are persisted in three forms (XML elements, JSON properties and a binary
 * stream). Each form reads base-class data before these fields, and its reader and writer must
 * list the fields in the same order. Reads assign the backing fields directly, so loading raises
 * no property-change notifications, while every public setter does.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// This class is used to store the properties of a field.
  /// </summary>
  public class CIMFieldDescription : CIMObject
  {
    /// <summary>
    /// The body is empty; the field initializers below make a new instance visible, with exact
    /// search mode, not highlighted, not read-only and with no number format.
    /// </summary>
    public CIMFieldDescription()
    {

    }

    /// <summary>
    /// Class identifier written ahead of the binary payload when Serialize is called with
    /// writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1049060564u, (ushort)44026, (ushort)18713, (byte)128, (byte)130, (byte)170, (byte)70, (byte)203, (byte)60, (byte)231, (byte)6);

    // Element and Json property name constants

    private const string _xml_element_Alias = "Alias";
    /// <summary>
    /// Each XML element name also serves as the property name passed to RaisePropertyChanged, so
    /// renaming one changes both the stored XML and the change notification.
    /// </summary>
    private const string _xml_element_FieldName = "FieldName";
    private const string _xml_element_Highlight = "Highlight";
    private const string _xml_element_NumberFormat = "NumberFormat";
    private const string _xml_element_ReadOnly = "ReadOnly";
    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_ValueAsRatio = "ValueAsRatio";
    private const string _xml_element_Searchable = "Searchable";
    private const string _xml_element_SearchMode = "SearchMode";

    /// <summary>
    /// JSON names are the camel-case forms of the XML names and are used only by the JSON Serialize
    /// and Deserialize methods.
    /// </summary>
    private const string _json_property_alias = "alias";
    private const string _json_property_fieldName = "fieldName";
    private const string _json_property_highlight = "highlight";
    private const string _json_property_numberFormat = "numberFormat";
    private const string _json_property_readOnly = "readOnly";
    private const string _json_property_visible = "visible";
    private const string _json_property_valueAsRatio = "valueAsRatio";
    private const string _json_property_searchable = "searchable";
    private const string _json_property_searchMode = "searchMode";

    // Private member fields

    private string _alias;
    private string _fieldName;
    private bool _highlight;
    private CIMNumberFormat _numberFormat;
    private bool _readOnly;
    /// <summary>
    /// Defaults to true, unlike the other flags, and the JSON writer passes true for this property
    /// where the other flags pass false.
    /// </summary>
    private bool _visible = true;
    private bool _valueAsRatio;
    private bool _searchable;
    /// <summary>
    /// Exact is the starting mode, and it is kept unless a setter or a deserializer assigns another
    /// value.
    /// </summary>
    private DataSearchMode _searchMode = DataSearchMode.Exact;

    /// <summary>
    /// Create a default CIMFieldDescription from a field.
    /// </summary>
    /// <returns>This function can return null</returns>
    public static CIMFieldDescription GetDefaultDescription(Field field)
    {
      // A null field gives null instead of throwing, so callers must check the result.
      if (field == null)
        return null;

      CIMFieldDescription fieldDesc = new CIMFieldDescription();
      // Visible is already true from its initializer; the explicit assignment keeps the result
      // independent of that default.
      fieldDesc.Visible = true;
      // Alias and FieldName both start as the raw field name, so the alias shows the plain name
      // until it is changed.
      fieldDesc.Alias = field.Name;
      fieldDesc.FieldName = field.Name;
      // Only the five numeric types get a number format. The date-only, time-only and
      // timestamp-offset cases and any unlisted type, such as text, leave NumberFormat null.
      switch (field.Type)
      {
        case esriFieldType.esriFieldTypeSmallInteger:
        case esriFieldType.esriFieldTypeInteger:
        case esriFieldType.esriFieldTypeSingle:
        case esriFieldType.esriFieldTypeDouble:
        case esriFieldType.esriFieldTypeBigInteger:
          fieldDesc.NumberFormat = GetDefaultNumericFormat(field); break;
        case esriFieldType.esriFieldTypeDateOnly: break;
        case esriFieldType.esriFieldTypeTimeOnly: break;
        case esriFieldType.esriFieldTypeTimestampOffset: break;
      }
      fieldDesc.Highlight = false;
      fieldDesc.ReadOnly = false;
      return fieldDesc;
    }

    /// <summary>
    /// Builds a rounding-by-decimals format. Integer types keep whatever RoundingValue
    /// CIMNumericFormat starts with, and only floating types take their decimals from the field.
    /// </summary>
    private static CIMNumericFormat GetDefaultNumericFormat(Field field)
    {
      CIMNumericFormat nf = new CIMNumericFormat();
      nf.RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals;

      // Small, regular and big integers skip the decimal rules because they have no fractional
      // digits to round.
      if ((field.Type != esriFieldType.esriFieldTypeSmallInteger) &&
        (field.Type != esriFieldType.esriFieldTypeInteger) &&
        (field.Type != esriFieldType.esriFieldTypeBigInteger))
      {
        // Scale 0 with precision 0 means no size information and gives 6 decimals. Scale 3 with
        // precision 2 gives 2. Scale 2 with precision 5 matches neither branch, so RoundingValue
        // is left unassigned here.
        if ((field.Scale == 0) && (field.Precision == 0))
          nf.RoundingValue = 6;
        else if (field.Scale > field.Precision)
          nf.RoundingValue = field.Precision;
        // Caps the result at 6 decimals. For example, scale 10 with precision 8 first gives 8 and
        // is then reduced to 6.
        if (nf.RoundingValue > 6)
          nf.RoundingValue = 6;
      }
      // Plus sign, thousands separator and zero padding are turned off, so default numbers appear
      // in their plainest form.
      nf.ShowPlusSign = false;
      nf.UseSeparator = false;
      nf.ZeroPad = false;
      return nf;
    }

    #region Public Properties

    /// <summary>
    /// Gets/sets the current alias
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public string Alias
    {
      get
      {
        return _alias;
      }
      set
      {
        _alias = value;
        // Raised on every assignment, even when the new value equals the old one.
        RaisePropertyChanged(_xml_element_Alias);
      }
    }

    /// <summary>
    /// Gets/sets the name of the field
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public string FieldName
    {
      get
      {
        return _fieldName;
      }
      set
      {
        _fieldName = value;
        RaisePropertyChanged(_xml_element_FieldName);
      }
    }

    /// <summary>
    /// Gets/sets the highlight
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool Highlight
    {
      get
      {
        return _highlight;
      }
      set
      {
        _highlight = value;
        RaisePropertyChanged(_xml_element_Highlight);
      }
    }

    /// <summary>
    /// Gets/sets the numeric formatting of a numeric field
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public CIMNumberFormat NumberFormat
    {
      get
      {
        return _numberFormat;
      }
      set
      {
        // May be set to null, which the XML, JSON and binary writers then pass on to their helpers
        // as null.
        _numberFormat = value;
        RaisePropertyChanged(_xml_element_NumberFormat);
      }
    }

    /// <summary>
    /// Gets/sets the ReadOnly state
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool ReadOnly
    {
      get
      {
        return _readOnly;
      }
      set
      {
        _readOnly = value;
        RaisePropertyChanged(_xml_element_ReadOnly);
      }
    }

    /// <summary>
    ///  Gets/sets the visible flag
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool Visible
    {
      get
      {
        return _visible;
      }
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    /// <summary>
    /// Gets/sets whether the value should be shown as a ratio
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool ValueAsRatio
    {
      get
      {
        return _valueAsRatio;
      }
      set
      {
        _valueAsRatio = value;
        RaisePropertyChanged(_xml_element_ValueAsRatio);
      }
    }

    /// <summary>
    /// Gets/sets whether the field is searchable
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool Searchable
    {
      get
      {
        return _searchable;
      }
      set
      {
        _searchable = value;
        RaisePropertyChanged(_xml_element_Searchable);
      }
    }

    /// <summary>
    /// Gets/sets the search mode
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public DataSearchMode SearchMode
    {
      get
      {
        return _searchMode;
      }
      set
      {
        _searchMode = value;
        RaisePropertyChanged(_xml_element_SearchMode);
      }
    }

    #endregion Public Properties

    #region XML

    /// <see cref="CIMObject.ReadXmlElement(XmlReader)"/>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element; a true result means it consumed the
      // element, and this class must not read it again.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Alias)
      {
        // Values are written to backing fields, not properties, so loading a document raises no
        // PropertyChanged events.
        _alias = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_FieldName)
      {
        _fieldName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Highlight)
      {
        _highlight = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_NumberFormat)
      {
        // Reads a nested CIM object that is typed as CIMNumberFormat, so a numeric or other
        // derived format can come back.
        _numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
        return true;
      }
      if (reader.Name == _xml_element_ReadOnly)
      {
        _readOnly = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ValueAsRatio)
      {
        _valueAsRatio = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Searchable)
      {
        _searchable = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_SearchMode)
      {
        _searchMode = reader.ReadBasicElement<DataSearchMode>();
        return true;
      }

      // False tells the caller that neither this class nor its base recognized the element name.
      return false;
    }

    /// <see cref="CIMObject.WriteXmlElements(XmlWriter)"/>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, which mirrors ReadXmlElement asking the base before this
      // class.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Alias, _alias, false);
      writer.WriteElement(_xml_element_FieldName, _fieldName, false);
      writer.WriteElement(_xml_element_Highlight, _highlight, false);
      writer.WriteElement(_xml_element_NumberFormat, _numberFormat, false);
      writer.WriteElement(_xml_element_ReadOnly, _readOnly, false);
      writer.WriteElement(_xml_element_Visible, _visible, false);
      writer.WriteElement(_xml_element_ValueAsRatio, _valueAsRatio, false);
      writer.WriteElement(_xml_element_Searchable, _searchable, false);
      writer.WriteElement(_xml_element_SearchMode, _searchMode, false);
    }
    #endregion XML

    #region Json

    /// <see cref="CIMObject.Serialize(JObject, JsonSerializationSettings)"/>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The third argument is true for the two strings and for visible, and false for the other
      // flags.
      jObject.AddValueProperty(_json_property_alias, _alias, true);
      jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
      jObject.AddValueProperty(_json_property_highlight, _highlight, false, settings);
      // The number format is written as a nested JSON object through the CIM object helper, not as
      // a simple value.
      jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
      jObject.AddValueProperty(_json_property_readOnly, _readOnly, false, settings);
      jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
      jObject.AddValueProperty(_json_property_valueAsRatio, _valueAsRatio, false, settings);
      jObject.AddValueProperty(_json_property_searchable, _searchable, false, settings);
      // Search mode is assigned directly as the enum member's name, so it is written on every call
      // and uses the name instead of its number.
      jObject[_json_property_searchMode] = _searchMode.ToString();
    }

    /// <see cref="CIMObject.Deserialize(JObject, JsonDeserializationSettings)"/>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Fields are passed by reference, so the helpers assign the backing fields directly without
      // going through the setters.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_alias, ref _alias);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_fieldName, ref _fieldName);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_highlight, ref _highlight);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_numberFormat, ref _numberFormat, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_readOnly, ref _readOnly);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_visible, ref _visible);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_valueAsRatio, ref _valueAsRatio);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_searchable, ref _searchable);
      // Reads search mode with the enum helper, which pairs with the enum name written by
      // Serialize.
      JsonUtils.TrySetEnumMember(jObject, _json_property_searchMode, ref _searchMode);
    }

    /// <see cref="Shared.Internal.CIM.JsonUtils.FromJson{T}(String, JsonDeserializationSettings)"/>
    public static CIMFieldDescription FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Static entry point that parses a complete JSON string into a new instance by way of the
      // shared JSON utilities.
      return Shared.Internal.CIM.JsonUtils.FromJson<CIMFieldDescription>(json, settings);
    }

    /// <summary>
    /// Serializes the current instance to Json string using the cim lineage string format.
    /// </summary>
    /// <param name="settings">Custom Json serialization settings for the save operation, or null for default behavior </param>
    /// <returns>Returns the Json string representation</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Makes a copy of an object instance.
    /// </summary>
    /// <remarks>The cloned object will not have the same identity as the original source object.</remarks>
    public CIMFieldDescription Clone()
    {
      // The copy is made through the JSON utilities, so any value that JSON serialization does not
      // carry is not copied.
      return ProJsonUtils.Clone(this);
    }
    #endregion Json

    #region Binary

    /// <summary>
    /// Reads the base payload and then this class's fields in the exact order Serialize writes
    /// them. No CLSID is read here, even though Serialize can write one first.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Strings are length-prefixed by character count, and this must match the size type used in
      // Serialize.
      _alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _fieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _highlight = BinaryUtil.ReadVariantBool(reader, true);
      // The as cast gives null when the stored object is not a CIMNumberFormat, in the same way as
      // when no object was stored.
      _numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
      _readOnly = BinaryUtil.ReadVariantBool(reader, true);
      _visible = BinaryUtil.ReadVariantBool(reader, true);
      _valueAsRatio = BinaryUtil.ReadVariantBool(reader, true);
      _searchable = BinaryUtil.ReadVariantBool(reader, true);
      // Any Int32 passes this cast to DataSearchMode, including values that match no named member.
      _searchMode = (DataSearchMode)reader.ReadInt32();
    }

    /// <summary>
    /// Writes the CLSID at most once, then the base payload and then the fields, and this order
    /// must stay in step with Deserialize.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base is told not to write its own identifier, so only this class's CLSID precedes the
      // data.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_fieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_highlight, writer);
      BinaryUtil.WriteCIMObject(_numberFormat, writer);
      BinaryUtil.WriteVariantBool(_readOnly, writer);
      BinaryUtil.WriteVariantBool(_visible, writer);
      BinaryUtil.WriteVariantBool(_valueAsRatio, writer);
      BinaryUtil.WriteVariantBool(_searchable, writer);
      // Search mode is stored as its underlying Int32 value, which Deserialize reads back with
      // ReadInt32.
      writer.Write(Convert.ToInt32(_searchMode));
    }
    #endregion Binary
  }
}
