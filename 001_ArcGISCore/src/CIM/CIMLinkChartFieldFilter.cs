using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The diagram filter based on a field.
  /// </summary>
  public class CIMLinkChartFieldFilter : CIMLinkChartFilter
  {
    #region CIM Implementation Methods
    /// <summary>
    /// CLSID for Binary Xml Serialization
    /// </summary>
    [CLSIDConstant("541323D5-C748-4CB0-82EE-09F514829C8A")]
    internal static Guid CLSID { get; } = new Guid(1410540501u, 51016, 19632, 130, 238, 9, 245, 20, 130, 156, 138);
    #endregion

    #region XML Constants
    private const string _xml_element_Field = "Field";
    private const string _xml_element_FieldType = "FieldType";
    #endregion

    #region XML Serialization
    //(CIMObject)
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base filter gets first claim on each element, and only unmatched names fall through to
      // Field and FieldType.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Field)
      {
        _field = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_FieldType)
      {
        // The field type is parsed as the esriFieldType enum from the element text, so it must be
        // written in the same form WriteElement produces.
        _fieldType = XmlReaderExtensions.ReadBasicElement<esriFieldType>(reader);
        return true;
      }

      return false;
    }

    //(CIMObject)
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Field, _field, false);
      XmlWriterExtensions.WriteElement<esriFieldType>(writer, _xml_element_FieldType, _fieldType, false);
    }
    #endregion

    #region JSON Constants
    private const string _json_property_field = "field";
    private const string _json_property_fieldType = "fieldType";
    #endregion

    #region JSON Serialization
    //(JsonSerializableBase)
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_field, _field, true);
      // The enum is stored as its name rather than its number, for example "esriFieldTypeString".
      // TrySetEnumMember reads it back by that name. It is set directly, so the property is always
      // present, even for the default.
      jObject[_json_property_fieldType] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_fieldType);
    }

    //(JsonSerializableBase)
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_field, ref _field);
      JsonUtils.TrySetEnumMember<esriFieldType>(jObject, _json_property_fieldType, ref _fieldType);
    }

    /// <summary>
    /// Creates a new <see cref="CIMLinkChartFieldFilter"/> instance, populating it with data from a JSON string.
    /// </summary>
    /// <param name="json"></param>
    /// <param name="settings"></param>
    /// <returns>A new <see cref="CIMLinkChartFieldFilter"/> instance populated from the JSON string.</returns>
    /// <exception cref="ArgumentNullException">Argument 'json' cannot be null.</exception>
    /// <exception cref="ArgumentException">Argument 'json' does not contain a valid JSON string.</exception>
    /// <exception cref="JsonObjectMissingClassDiscriminatorException">Thrown if the JSON does not contain a 'type' member
    /// which should provide a fully-qualified class name for use by ArcGIS.Desktop on how to interpret the data.</exception>
    /// <exception cref="JsonSerializationException"></exception>
    /// <exception cref="TypeNotFoundException"></exception>"
    public static CIMLinkChartFieldFilter FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLinkChartFieldFilter>(json, settings);
    }

    //(JsonSerializableBase)
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a clone of this instance by roundtripping it through JSON.  This is used to create the initial state of
    /// instances used in ArcGIS.Desktop.  Implementations which include non-InstanceProperties might need to override.
    /// </summary>
    /// <returns>A new instance containing the same state data as this instance.</returns>
    public CIMLinkChartFieldFilter Clone() { return ProJsonUtils.Clone<CIMLinkChartFieldFilter>(this); }
    #endregion

    #region Default Constructor
    public CIMLinkChartFieldFilter() { }
    #endregion

    #region CIM Accesors 
    private string _field;
    /// <summary>
    /// The field to filter on.
    /// </summary>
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
    /// When the field type is missing from JSON or XML, the String type remains in place.
    /// </summary>
    private esriFieldType _fieldType = esriFieldType.esriFieldTypeString;
    /// <summary>
    /// The field type.
    /// </summary>
    public esriFieldType FieldType
    {
      get { return _fieldType; }
      set
      {
        _fieldType = value;
        RaisePropertyChanged(_xml_element_FieldType);
      }
    }
    #endregion

    #region Binary Serialization
    internal override void Deserialize(BinaryReader reader)
    {
      // The order must mirror Serialize: the base fields, then Field, then FieldType.
      base.Deserialize(reader);
      _field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The field type is stored as a raw 32-bit integer and cast back without a range check. An
      // unknown number becomes an undefined enum value rather than an error.
      _fieldType = (esriFieldType)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written once, only by the outermost call. The base class is told not to write
      // its own.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_field, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(_fieldType));
    }
    #endregion
  }
}
