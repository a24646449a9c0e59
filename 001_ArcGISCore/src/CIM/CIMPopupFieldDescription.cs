using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using SCG = System.Collections.Generic;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Encapsulates the configuration of a field that is displayed in a <see cref="CIMPopupInfo"/>.
  /// </summary>
  public class CIMPopupFieldDescription : CIMObject
  {
    //CIM element names
    private const string _xml_element_Alias = "Alias";
    /// <summary>
    /// Element names are also the property names raised on change.
    /// </summary>
    private const string _xml_element_FieldName = "FieldName";
    private const string _xml_element_NumberFormat = "NumberFormat";

    //CIM json properties
    private const string _json_property_alias = "alias";
    private const string _json_property_fieldName = "fieldName";
    private const string _json_property_numberFormat = "numberFormat";

    //Properties
    private string _alias;
    private string _fieldName;
    private CIMNumberFormat _numberFormat;

    /// <summary>
    /// Type id written ahead of this object's binary form so a reader can pick the right class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("91f319c5-861c-4254-80e5-f4f14f79b92d");

    #region Public Properties

    /// <summary>
    /// Alias used for the field name in the popup.
    /// </summary>
    public string Alias
    {
      get { return _alias; }
      set
      {
        _alias = value;
        RaisePropertyChanged(_xml_element_Alias);
      }
    }
    /// <summary>
    /// Name of the field, as defined in the underlying dataset schema.
    /// </summary>
    public string FieldName
    {
      get { return _fieldName; }
      set
      {
        _fieldName = value;
        RaisePropertyChanged(_xml_element_FieldName);
      }
    }
    /// <summary>
    /// Number format used for fields with numeric values.
    /// </summary>
    public CIMNumberFormat NumberFormat
    {
      get { return _numberFormat; }
      set
      {
        _numberFormat = value;
        RaisePropertyChanged(_xml_element_NumberFormat);
      }
    }
    #endregion Public Properties

    #region Serialization
    /// <exclude />
    ///<summary>Reads a single XML element plus contents.</summary>
    ///<param name="reader">The XML reader.</param>
    ///<returns>true if the reader reads and handles the requested element; false if the element is not handled.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // give the base class a chance first
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Alias)
      {
        _alias = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_FieldName)
      {
        _fieldName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_NumberFormat)
      {
        // The number format is a nested CIM object, read as a whole element rather than as a
        // simple value.
        _numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
        return true;
      }

      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Alias, _alias, false);
      writer.WriteElement(_xml_element_FieldName, _fieldName, false);
      writer.WriteElement(_xml_element_NumberFormat, _numberFormat, false);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_alias, _alias, true);
      jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
      // The nested format is written as its own object through the settings, unlike the two
      // strings.
      jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_alias, ref _alias);
      jObject.TrySetSimpleMember(_json_property_fieldName, ref _fieldName);
      jObject.TrySetCIMObjectMember(_json_property_numberFormat, ref _numberFormat, settings);
    }

    #endregion Serialization

    #region Json
    /// <exclude />
    /// <summary>
    /// Deserialize a Json encoded string containing a CIMPopupFieldDescription instance.
    /// </summary>
    /// <param name="json">A string containing the Json encoded CIM object.</param>
    /// <param name="settings">Default deserialization settings to be used to deserialize a Json encoded string so that defaults are not deserialized. If null default settings used.</param>
    /// <returns>The deserialized CIM object or null.</returns>
    /// <remarks>
    /// It will use the default deserialization settings when not explicitly specified. 
    ///</remarks>
    public static CIMPopupFieldDescription FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMPopupFieldDescription>(settings);
    }

    /// <exclude />
    public override string ToJson(JsonSerializationSettings settings = null)
         => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Creates a deep copy of this object.
    /// </summary>
    /// <returns>A deep clone of this object.</returns>
    public CIMPopupFieldDescription Clone()
    {
      return ProJsonUtils.Clone<CIMPopupFieldDescription>(this);
    }
    #endregion

    /// <exclude />
    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _fieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The "as" cast leaves the field null when the stored object is not a CIMNumberFormat, with
      // no exception.
      _numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the type id; the base call passes false so a single object
      // never gets two ids.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Binary order here must match Deserialize: alias, field name, then the nested number
      // format, which carries its own type information.
      BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_fieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_numberFormat, writer);
    }
    #endregion Binary
  }
}
