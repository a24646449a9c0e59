/*
 * Holds a form definition made of a description, a title, arrays of expression infos and form
 * elements, and a flag about hidden field values, and converts it to and from XML, JSON and a
 * binary stream. Each format has a read method and a write method, and both handle the same five
 * fields after the base class has handled its own data. Property setters raise a change
 * notification, but the readers assign the fields directly and raise none. The binary pair relies
 * only on field order, so its write and read sequences must stay identical.
 */
namespace ArcGIS.Core.CIM
{
  public  class CIMFormInfo : CIMObject
  {
    /// <summary>
    /// Type identifier that binary Serialize writes ahead of the payload when asked to; a new Guid
    /// is built from fixed components on each access.
    /// </summary>
    internal static System.Guid CLSID => new System.Guid(0x9E535229, (ushort) 0x959D, (ushort) 0x4C8A, (byte) 0xAA, (byte) 0x28, (byte) 0x7E, (byte) 0x80, (byte) 0x82, (byte) 0x72, (byte) 0x49, (byte) 0x41);
    /// <summary>
    /// The XML element names use PascalCase and the JSON names below use camelCase; the readers
    /// compare against these exact strings, so renaming one stops existing data under the old name
    /// from loading into its field.
    /// </summary>
    private const string _xml_element_Description = @"Description";
    private const string _xml_element_ExpressionInfos = @"ExpressionInfos";
    private const string _xml_element_FormElements = @"FormElements";
    private const string _xml_element_PreserveFieldValuesWhenHidden = @"PreserveFieldValuesWhenHidden";
    private const string _xml_element_Title = @"Title";
private const string _json_property_description = @"description";
private const string _json_property_expressionInfos = @"expressionInfos";
private const string _json_property_formElements = @"formElements";
private const string _json_property_preserveFieldValuesWhenHidden = @"preserveFieldValuesWhenHidden";
private const string _json_property_title = @"title";
private string _description;
private CIMExpressionInfo[] _expressionInfos;
private CIMFormElement[] _formElements;
private bool _preserveFieldValuesWhenHidden;
private string _title;

    /// <summary>
    /// Each setter stores the value and then notifies by property name without comparing old and
    /// new, so assigning the current value still raises the event; arrays are kept by reference, so
    /// changing their items in place raises nothing.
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

    public CIMExpressionInfo[] ExpressionInfos
    {
      get => _expressionInfos;
      set
      {
        _expressionInfos = value;
        RaisePropertyChanged("ExpressionInfos");
      }
    }

    public CIMFormElement[] FormElements
    {
      get => _formElements;
      set
      {
        _formElements = value;
        RaisePropertyChanged("FormElements");
      }
    }

    public bool PreserveFieldValuesWhenHidden
    {
      get => _preserveFieldValuesWhenHidden;
      set
      {
        _preserveFieldValuesWhenHidden = value;
        RaisePropertyChanged("PreserveFieldValuesWhenHidden");
      }
    }

    public string Title
    {
      get => _title;
      set
      {
        _title = value;
        RaisePropertyChanged("Title");
      }
    }

    /// <summary>
    /// The base class gets the first chance at each element, then the element name is compared
    /// case-sensitively with each known name and the matching field is filled; false means no field
    /// of this class or its bases claimed the element, and fields whose element never appears keep
    /// their defaults.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        // Assigned to the field rather than through the property, so loading raises no change
        // notifications.
        _description = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ExpressionInfos)
      {
        _expressionInfos = XmlReaderExtensions.ReadCIMArrayElement<CIMExpressionInfo>(reader);
        return true;
      }
      if (reader.Name == _xml_element_FormElements)
      {
        _formElements = XmlReaderExtensions.ReadCIMArrayElement<CIMFormElement>(reader);
        return true;
      }
      if (reader.Name == _xml_element_PreserveFieldValuesWhenHidden)
      {
        _preserveFieldValuesWhenHidden = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Title)
      {
        _title = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Every field is written on each call, after the base elements and in the same order the names
    /// are declared.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Description, _description);
      XmlWriterExtensions.WriteArrayElement<CIMExpressionInfo>(writer, _xml_element_ExpressionInfos, _expressionInfos);
      XmlWriterExtensions.WriteArrayElement<CIMFormElement>(writer, _xml_element_FormElements, _formElements);
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_PreserveFieldValuesWhenHidden, _preserveFieldValuesWhenHidden);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Title, _title);
    }

    /// <summary>
    /// Adds one property per field after the base properties; settings are passed to the
    /// object-array helper so nested items are written with the same options.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_description, _description, true);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_expressionInfos, _expressionInfos, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_formElements, _formElements, settings);
      // The false passed here equals the field's initial value.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_preserveFieldValuesWhenHidden, _preserveFieldValuesWhenHidden, false, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_title, _title, true);
    }

    /// <summary>
    /// Mirrors Serialize property by property, looking each one up by its camelCase name, and
    /// passes settings into the array readers for the nested items.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_description, ref _description);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMExpressionInfo>(jObject, _json_property_expressionInfos, ref _expressionInfos, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMFormElement>(jObject, _json_property_formElements, ref _formElements, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_preserveFieldValuesWhenHidden, ref _preserveFieldValuesWhenHidden);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_title, ref _title);
    }

    /// <summary>
    /// Static counterpart to ToJson; both delegate to the shared JSON helper, typed to this class
    /// so the result needs no cast.
    /// </summary>
    public static CIMFormInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormInfo>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    /// <returns></returns>
    public CIMFormInfo Clone()
    {
      return ProJsonUtils.Clone<CIMFormInfo>(this);
    }

    /// <summary>
    /// Reads the base data and then this class's five fields in exactly the order Serialize writes
    /// them; no GUID is read here, so the reader must already be past it. Strings use the
    /// character-count size prefix that the writer uses.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _description = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMExpressionInfo>(ref _expressionInfos, reader);
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMFormElement>(ref _formElements, reader);
      _preserveFieldValuesWhenHidden = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _title = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// The GUID is written only when requested, and the base is then called with false so it cannot
    /// insert its own GUID mid-stream; the layout is GUID, base data, description, expression
    /// infos, form elements, flag, title.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_description, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMExpressionInfo>(_expressionInfos, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMFormElement>(_formElements, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_preserveFieldValuesWhenHidden, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_title, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    public CIMFormInfo()
    {
    }

  }

}
