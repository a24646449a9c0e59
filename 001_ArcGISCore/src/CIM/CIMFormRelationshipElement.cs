/*
 * Describes a form element for related records: a description, a label, a relationship name, the
 * names of expressions for editability and visibility, a display type, a display count and sort
 * fields. It converts these to and from XML, JSON and binary after the base element's data, using
 * the same field order in each format. Setters raise change notifications, and the readers assign
 * fields directly. Two fields need care: the count is a long that starts at -1 and goes through
 * JSON as a double, and the display type is an enum that JSON stores by name but binary stores as
 * a 32-bit integer.
 */
namespace ArcGIS.Core.CIM
{
  public  class CIMFormRelationshipElement : CIMFormElement
  {
    internal static System.Guid CLSID => new System.Guid(0x4ADAAE75, (short) 0x47B2, (short) 0x424F, (byte) 0x9A, (byte) 0x5A, (byte) 0x18, (byte) 0x0F, (byte) 0x84, (byte) 0x8B, (byte) 0xD6, (byte) 0x1F);
    private const string _xml_element_Description = @"Description";
    private const string _xml_element_DisplayCount = @"DisplayCount";
    private const string _xml_element_DisplayType = @"DisplayType";
    private const string _xml_element_EditableExpressionName = @"EditableExpressionName";
    private const string _xml_element_Label = @"Label";
    private const string _xml_element_OrderByFields = @"OrderByFields";
    private const string _xml_element_RelationshipName = @"RelationshipName";
    private const string _xml_element_VisibilityExpressionName = @"VisibilityExpressionName";
private const string _json_property_description = @"description";
private const string _json_property_displayCount = @"displayCount";
private const string _json_property_displayType = @"displayType";
private const string _json_property_editableExpressionName = @"editableExpressionName";
private const string _json_property_label = @"label";
private const string _json_property_orderByFields = @"orderByFields";
private const string _json_property_relationshipName = @"relationshipName";
private const string _json_property_visibilityExpressionName = @"visibilityExpressionName";
/// <summary>
/// Starts at -1, the same value handed to the JSON writer as the default; a new instance, and XML
/// loaded without this element, keep -1.
/// </summary>
private long _displayCount = -1L;
private string _description;
/// <summary>
/// Has no initializer, so it starts at the enum's zero value.
/// </summary>
private FormRelationshipDisplayType _displayType;
private string _editableExpressionName;
private string _label;
/// <summary>
/// Sort descriptors, serialized as nested CIM objects in every format.
/// </summary>
private CIMFeatureSortInfo[] _orderByFields;
private string _relationshipName;
private string _visibilityExpressionName;

    /// <summary>
    /// Every setter stores the value and then notifies by property name without comparing old and
    /// new, so equal assignments still raise events; the sort array is kept by reference.
    /// </summary>
    public string Description
    {
      get => _description;
      set
      {
        _description = value;
        RaisePropertyChanged("Description");
      }
    }

    public long DisplayCount
    {
      get => _displayCount;
      set
      {
        _displayCount = value;
        RaisePropertyChanged("DisplayCount");
      }
    }

    public FormRelationshipDisplayType DisplayType
    {
      get => _displayType;
      set
      {
        _displayType = value;
        RaisePropertyChanged("DisplayType");
      }
    }

    public string EditableExpressionName
    {
      get => _editableExpressionName;
      set
      {
        _editableExpressionName = value;
        RaisePropertyChanged("EditableExpressionName");
      }
    }

    public string Label
    {
      get => _label;
      set
      {
        _label = value;
        RaisePropertyChanged("Label");
      }
    }

    public CIMFeatureSortInfo[] OrderByFields
    {
      get => _orderByFields;
      set
      {
        _orderByFields = value;
        RaisePropertyChanged("OrderByFields");
      }
    }

    public string RelationshipName
    {
      get => _relationshipName;
      set
      {
        _relationshipName = value;
        RaisePropertyChanged("RelationshipName");
      }
    }

    public string VisibilityExpressionName
    {
      get => _visibilityExpressionName;
      set
      {
        _visibilityExpressionName = value;
        RaisePropertyChanged("VisibilityExpressionName");
      }
    }

    /// <summary>
    /// The base element gets the first chance at each XML element; names are then compared
    /// case-sensitively in turn, and false is returned for a name that matches none of them.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_DisplayCount)
      {
        _displayCount = XmlReaderExtensions.ReadBasicElement<long>(reader);
        return true;
      }
      if (reader.Name == _xml_element_DisplayType)
      {
        // Parsed by the same basic-element reader used for strings and numbers, with the enum type
        // as the target.
        _displayType = XmlReaderExtensions.ReadBasicElement<FormRelationshipDisplayType>(reader);
        return true;
      }
      if (reader.Name == _xml_element_EditableExpressionName)
      {
        _editableExpressionName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_OrderByFields)
      {
        _orderByFields = XmlReaderExtensions.ReadCIMArrayElement<CIMFeatureSortInfo>(reader);
        return true;
      }
      if (reader.Name == _xml_element_RelationshipName)
      {
        _relationshipName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_VisibilityExpressionName)
      {
        _visibilityExpressionName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes all eight fields on every call, after the base elements and in alphabetical order of
    /// their names.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Description, _description);
      XmlWriterExtensions.WriteElement<long>(writer, _xml_element_DisplayCount, _displayCount);
      XmlWriterExtensions.WriteElement<FormRelationshipDisplayType>(writer, _xml_element_DisplayType, _displayType);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_EditableExpressionName, _editableExpressionName);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Label, _label);
      XmlWriterExtensions.WriteArrayElement<CIMFeatureSortInfo>(writer, _xml_element_OrderByFields, _orderByFields);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_RelationshipName, _relationshipName);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_VisibilityExpressionName, _visibilityExpressionName);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_description, _description, true);
      // The long is widened to double for JSON, with -1.0 as the default argument; a count of 25
      // becomes 25.0, and integers stay exact up to a magnitude of 2^53.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_displayCount, (double) _displayCount, -1.0, settings);
      // Set directly to the enum's name whether or not it is the zero value; Enum.ToString gives
      // the digits when a value has no named member.
      jObject[_json_property_displayType] = _displayType.ToString();
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_editableExpressionName, _editableExpressionName, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_label, _label, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_orderByFields, _orderByFields, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_relationshipName, _relationshipName, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_visibilityExpressionName, _visibilityExpressionName, true);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_description, ref _description);
      // Requested as a long, even though Serialize stores it as a double.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<long>(jObject, _json_property_displayCount, ref _displayCount);
      // Uses the enum-specific helper, the counterpart to the name string written by Serialize.
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<FormRelationshipDisplayType>(jObject, _json_property_displayType, ref _displayType);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_editableExpressionName, ref _editableExpressionName);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_label, ref _label);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMFeatureSortInfo>(jObject, _json_property_orderByFields, ref _orderByFields, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_relationshipName, ref _relationshipName);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_visibilityExpressionName, ref _visibilityExpressionName);
    }

    public static CIMFormRelationshipElement FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormRelationshipElement>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    /// <returns></returns>
    public CIMFormRelationshipElement Clone()
    {
      return ProJsonUtils.Clone<CIMFormRelationshipElement>(this);
    }

    /// <summary>
    /// Reads the fields in the exact order Serialize writes them and reads no GUID, so the reader
    /// must already be past it. The count and the display type are raw 8-byte and 4-byte integers,
    /// unlike the length-prefixed strings around them.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _description = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _displayCount = reader.ReadInt64();
      // Cast straight from the 4-byte integer, the inverse of the Convert.ToInt32 in Serialize;
      // the cast does no range check.
      _displayType = (FormRelationshipDisplayType) reader.ReadInt32();
      _editableExpressionName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _label = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMFeatureSortInfo>(ref _orderByFields, reader);
      _relationshipName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _visibilityExpressionName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Writes the GUID only when asked and tells the base to skip its own, then writes the fields
    /// in the alphabetical order that Deserialize reads.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_description, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // BinaryWriter writes the long as 8 little-endian bytes, matching ReadInt64; -1 becomes
      // eight 0xFF bytes.
      writer.Write(_displayCount);
      // Converted to a 32-bit int so the enum takes four bytes, matching the ReadInt32 in
      // Deserialize.
      writer.Write(System.Convert.ToInt32(_displayType));
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_editableExpressionName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_label, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMFeatureSortInfo>(_orderByFields, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_relationshipName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_visibilityExpressionName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Leaves the count at -1, the display type at its zero value and every string and array null.
    /// </summary>
    public CIMFormRelationshipElement()
    {
    }

  }

}
