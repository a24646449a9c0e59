/*
 * Describes a unique-value colorizer for rasters. It holds a field name, groups of value classes,
 * a color ramp and a number format. It also holds a default color, label and description, with
 * flags for using and showing that default. It extends CIMRasterColorizer and carries its ten
 * members through XML, JSON and binary forms, each time after the base type's members. The groups
 * are CIMRasterUniqueValueGroup objects, each holding CIMRasterUniqueValueClass entries, and they
 * are handed to the array helpers as whole objects. Setters raise change notifications, while the
 * readers set fields without any.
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
  /// The attribute GUID and the CLSID property hold the same value. The binary Serialize writes
  /// CLSID as the type tag, so the two must match.
  /// </summary>
  [CLSIDAttribute("5CF893F0-F865-41A6-B876-F7D1D3DBC53E")]
  public class CIMRasterUniqueValueColorizer : CIMRasterColorizer
  {
    #region Variables
    /// <summary>
    /// These element names double as the names passed to RaisePropertyChanged, and each equals its
    /// property's name. Renaming a constant changes both the XML element and the notification.
    /// </summary>
    private const string _xml_element_DefaultColor = "DefaultColor";
    private const string _xml_element_UseDefaultColor = "UseDefaultColor";
    private const string _xml_element_FieldName = "FieldName";
    private const string _xml_element_Groups = "Groups";
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_DefaultLabel = "DefaultLabel";
    private const string _xml_element_DefaultDescription = "DefaultDescription";
    private const string _xml_element_NumberFormat = "NumberFormat";
    private const string _xml_element_IsDefaultColorVisible = "IsDefaultColorVisible";
    private const string _xml_element_ShowClassVisibility = "ShowClassVisibility";

    /// <summary>
    /// Only _isDefaultColorVisible, declared in the binary region, starts as true. The other fields
    /// start as null or false.
    /// </summary>
    private CIMColor _defaultColor;
    private bool _useDefaultColor;
    private string _fieldName;
    /// <summary>
    /// The Groups setter stores the given array reference itself. Replacing an element of that
    /// array raises no notification.
    /// </summary>
    private CIMRasterUniqueValueGroup[] _groups;
    private CIMColorRamp _colorRamp;
    private string _defaultLabel;
    private string _defaultDescription;
    private CIMNumberFormat _numberFormat;
    private bool _showClassVisibility;

    internal static Guid CLSID { get; } = new Guid("5CF893F0-F865-41A6-B876-F7D1D3DBC53E");
    #endregion

    #region Properties
    public CIMColor DefaultColor
    {
      get { return _defaultColor; }
      set { _defaultColor = value; RaisePropertyChanged(_xml_element_DefaultColor); }
    }
    /// <summary>
    /// UseDefaultColor and IsDefaultColorVisible are separate fields, stored and serialized
    /// independently. Nothing in this class makes one depend on the other.
    /// </summary>
    public bool UseDefaultColor
    {
      get { return _useDefaultColor; }
      set { _useDefaultColor = value; RaisePropertyChanged(_xml_element_UseDefaultColor); }
    }
    /// <summary>
    /// The field name is stored as given, with no check against any field list.
    /// </summary>
    public string FieldName
    {
      get { return _fieldName; }
      set { _fieldName = value; RaisePropertyChanged(_xml_element_FieldName); }
    }
    public CIMRasterUniqueValueGroup[] Groups
    {
      get { return _groups; }
      set { _groups = value; RaisePropertyChanged(_xml_element_Groups); }
    }
    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set { _colorRamp = value; RaisePropertyChanged(_xml_element_ColorRamp); }
    }
    public string DefaultLabel
    {
      get { return _defaultLabel; }
      set { _defaultLabel = value; RaisePropertyChanged(_xml_element_DefaultLabel); }
    }
    public string DefaultDescription
    {
      get { return _defaultDescription; }
      set { _defaultDescription = value; RaisePropertyChanged(_xml_element_DefaultDescription); }
    }
    public CIMNumberFormat NumberFormat
    {
      get { return _numberFormat; }
      set { _numberFormat = value; RaisePropertyChanged(_xml_element_NumberFormat); }
    }
    public bool IsDefaultColorVisible
    {
      get { return _isDefaultColorVisible; }
      set { _isDefaultColorVisible = value; RaisePropertyChanged(_xml_element_IsDefaultColorVisible); }
    }
    public bool ShowClassVisibility
    {
      get { return _showClassVisibility; }
      set { _showClassVisibility = value; RaisePropertyChanged(_xml_element_ShowClassVisibility); }
    }
    #endregion

    #region Xml Methods

    /// <summary>
    /// CIMRasterColorizer handles its own elements first. The method then dispatches on
    /// reader.Name, so element order does not matter. Each match fills one field and returns true,
    /// and an unknown name returns false to report it unhandled.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_DefaultColor)
      {
        _defaultColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_UseDefaultColor)
      {
        _useDefaultColor = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_FieldName)
      {
        _fieldName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Groups)
      {
        // Assigning the array replaces any groups already held rather than adding to them.
        _groups = reader.ReadCIMArrayElement<CIMRasterUniqueValueGroup>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultLabel)
      {
        _defaultLabel = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultDescription)
      {
        _defaultDescription = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_NumberFormat)
      {
        _numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
        return true;
      }
      if (reader.Name == _xml_element_IsDefaultColorVisible)
      {
        _isDefaultColorVisible = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowClassVisibility)
      {
        _showClassVisibility = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the base elements first, then this type's ten in a fixed order. Reading does not
    /// depend on that order, because ReadXmlElement matches by name.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_DefaultColor, _defaultColor, false);
      writer.WriteElement(_xml_element_UseDefaultColor, _useDefaultColor, false);
      writer.WriteElement(_xml_element_FieldName, _fieldName, false);
      writer.WriteArrayElement(_xml_element_Groups, _groups, false);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp, false);
      writer.WriteElement(_xml_element_DefaultLabel, _defaultLabel, false);
      writer.WriteElement(_xml_element_DefaultDescription, _defaultDescription, false);
      writer.WriteElement(_xml_element_NumberFormat, _numberFormat, false);
      writer.WriteElement(_xml_element_IsDefaultColorVisible, _isDefaultColorVisible, false);
      writer.WriteElement(_xml_element_ShowClassVisibility, _showClassVisibility, false);
    }

    #endregion

    #region JSON Methods
    private const string _json_property_defaultColor = "defaultColor";
    private const string _json_property_useDefaultColor = "useDefaultColor";
    private const string _json_property_fieldName = "fieldName";
    private const string _json_property_groups = "groups";
    private const string _json_property_colorRamp = "colorRamp";
    private const string _json_property_defaultLabel = "defaultLabel";
    private const string _json_property_defaultDescription = "defaultDescription";
    private const string _json_property_numberFormat = "numberFormat";
    private const string _json_property_isDefaultColorVisible = "isDefaultColorVisible";
    private const string _json_property_showClassVisibility = "showClassVisibility";

    /// <summary>
    /// For each boolean, the third argument equals the field's initial value: false for
    /// useDefaultColor, true for isDefaultColorVisible and false for showClassVisibility. Keep each
    /// one in step with its initializer.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // call base impl
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_defaultColor, _defaultColor, settings);
      jObject.AddValueProperty(_json_property_useDefaultColor, _useDefaultColor, false, settings);
      jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
      // Groups go through the object-array helper. The string array in CIMRasterUniqueValueClass
      // goes through the simple-array helper instead.
      jObject.AddCIMObjectArrayProperty(_json_property_groups, _groups, settings);
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel, true);
      jObject.AddValueProperty(_json_property_defaultDescription, _defaultDescription, true);
      jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
      jObject.AddValueProperty(_json_property_isDefaultColorVisible, _isDefaultColorVisible, true, settings);
      jObject.AddValueProperty(_json_property_showClassVisibility, _showClassVisibility, false, settings);
    }

    /// <summary>
    /// Reads the same property names that Serialize writes. The default color is assigned from the
    /// helper's return value, while every other member is filled by ref.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // call base impl
      base.Deserialize(jObject, settings);
      _defaultColor = jObject.TryGetCIMColorMember(_json_property_defaultColor, settings);
      jObject.TrySetSimpleMember(_json_property_useDefaultColor, ref _useDefaultColor);
      jObject.TrySetSimpleMember(_json_property_fieldName, ref _fieldName);
      jObject.TrySetCIMObjectArrayMember(_json_property_groups, ref _groups, settings);
      jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
      jObject.TrySetSimpleMember(_json_property_defaultLabel, ref _defaultLabel);
      jObject.TrySetSimpleMember(_json_property_defaultDescription, ref _defaultDescription);
      jObject.TrySetCIMObjectMember(_json_property_numberFormat, ref _numberFormat, settings);
      jObject.TrySetSimpleMember(_json_property_isDefaultColorVisible, ref _isDefaultColorVisible);
      jObject.TrySetSimpleMember(_json_property_showClassVisibility, ref _showClassVisibility);
    }

    #endregion JSON Methods

    #region Methods
    /// <summary>
    /// Parses a JSON string into a new colorizer through JsonUtils. The settings argument defaults
    /// to null.
    /// </summary>
    public static CIMRasterUniqueValueColorizer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRasterUniqueValueColorizer>(json, settings);
    }

    /// <summary>
    /// Generates the Json formatted string for this instance.
    /// </summary>
    /// <param name="settings">(optional) The serialization settings.
    /// <see cref="ArcGIS.Core.CIM.JsonSerializationSettings"/></param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Duplicate this instance.
    /// </summary>
    /// <returns>A clone.</returns>
    public CIMRasterUniqueValueColorizer Clone()
    {
      return ProJsonUtils.Clone<CIMRasterUniqueValueColorizer>(this);
    }
    #endregion Methods

    #region Binary Methods
    /// <summary>
    /// Starts as true, unlike the other flags in this class, which start as false.
    /// </summary>
    private bool _isDefaultColorVisible = true;

    /// <summary>
    /// The read order must mirror Serialize exactly: default color, use-default flag, field name,
    /// groups, color ramp, default label, default description, number format, then the two
    /// visibility flags. No GUID is read here, so the stream must already be past any CLSID. Each
    /// as cast yields null when the stored object is of another type.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _defaultColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _useDefaultColor = BinaryUtil.ReadVariantBool(reader, true);
      _fieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The groups array is filled through a ref parameter, whereas the single objects around it
      // are assigned from a return value.
      BinaryUtil.ReadCIMObjectArray(ref _groups, reader);
      _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _defaultLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
      _isDefaultColorVisible = BinaryUtil.ReadVariantBool(reader, true);
      _showClassVisibility = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// The type GUID is written only when writeCLSID is true, and the base receives false so that
    /// it is not asked for its own. Adding a member means appending a write here and the matching
    /// read at the same position in Deserialize.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_defaultColor, writer);
      BinaryUtil.WriteVariantBool(_useDefaultColor, writer);
      BinaryUtil.WriteString(_fieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_groups, writer);
      BinaryUtil.WriteCIMObject(_colorRamp, writer);
      BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_defaultDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_numberFormat, writer);
      BinaryUtil.WriteVariantBool(_isDefaultColorVisible, writer);
      BinaryUtil.WriteVariantBool(_showClassVisibility, writer);
    }

    #endregion Binary Methods
  }

}
