/*
 * Holds the settings of a voxel renderer that colors by unique values: a class list, a color ramp,
 * a heading, a default color with its label and description and a UseDefaultColor flag, a list of
 * unlisted integer values, and a class-visibility flag. Each setting is a backing field behind a
 * property whose setter raises a change notice named after the setting's XML element. The same
 * fields travel through three formats (XML, JSON and a binary stream), and each format handles the
 * base class first and then this type's fields. All loaders write the fields directly, so loading
 * raises no change notices.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Voxel Unique Value Renderer class.
  /// </summary>
  public class CIMVoxelUniqueValueRenderer : CIMVoxelRenderer
  {
    #region Fields & Properties

    // XML element names
    const string _xml_element_Classes = "Classes";
    /// <summary>
    /// These names are both the XML tags and the property names passed to RaisePropertyChanged.
    /// Renaming one changes the tag that is written and matched on read, and also the name that
    /// change listeners receive.
    /// </summary>
    const string _xml_element_ColorRamp = "ColorRamp";
    const string _xml_element_Heading = "Heading";
    const string _xml_element_UseDefaultColor = "UseDefaultColor";
    const string _xml_element_DefaultColor = "DefaultColor";
    const string _xml_element_DefaultLabel = "DefaultLabel";
    const string _xml_element_DefaultDescription = "DefaultDescription";
    const string _xml_element_UnlistedValues = "UnlistedValues";
    const string _xml_element_ShowClassVisibility = "ShowClassVisibility";

    // Backing Field
    private CIMVoxelColorUniqueValue[] _classes;
    // Properties
    public CIMVoxelColorUniqueValue[] Classes
    {
      get { return _classes; }
      // Keeps the array reference as given and notifies under "Classes". Replacing elements inside
      // the same array goes through no setter, so it raises nothing.
      set { _classes = value; RaisePropertyChanged(_xml_element_Classes); }
    }

    // Backing Field
    private CIMColorRamp _colorRamp;
    // Properties
    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set { _colorRamp = value; RaisePropertyChanged(_xml_element_ColorRamp); }
    }

    // Backing Field
    private string _heading;
    // Properties
    public string Heading
    {
      get { return _heading; }
      set { _heading = value; RaisePropertyChanged(_xml_element_Heading); }
    }

    // Backing Field
    private bool _useDefaultColor;
    // Properties
    public bool UseDefaultColor
    {
      get { return _useDefaultColor; }
      set { _useDefaultColor = value; RaisePropertyChanged(_xml_element_UseDefaultColor); }
    }

    // Backing Field
    private CIMColor _defaultColor;
    // Properties
    public CIMColor DefaultColor
    {
      get { return _defaultColor; }
      set { _defaultColor = value; RaisePropertyChanged(_xml_element_DefaultColor); }
    }

    // Backing Field
    private string _defaultLabel;

    // Properties
    public string DefaultLabel
    {
      get { return _defaultLabel; }
      set { _defaultLabel = value; RaisePropertyChanged(_xml_element_DefaultLabel); }
    }

    // Backing Field
    private string _defaultDescription;
    // Properties
    public string DefaultDescription
    {
      get { return _defaultDescription; }
      set { _defaultDescription = value; RaisePropertyChanged(_xml_element_DefaultDescription); }
    }

    // Backing Field
    private int[] _unlistedValues;
    // Properties
    public int[] UnlistedValues
    {
      get { return _unlistedValues; }
      // Like Classes, a change to an element of the stored array raises no notice; only assigning
      // a new array does.
      set { _unlistedValues = value; RaisePropertyChanged(_xml_element_UnlistedValues); }
    }

    // Backing Field
    private bool _showClassVisibility;
    public bool ShowClassVisibility
    {
      get { return _showClassVisibility; }
      set { _showClassVisibility = value; RaisePropertyChanged(_xml_element_ShowClassVisibility); }
    }
    #endregion
    #region Overrides
    /// <summary>
    /// Implement to read the object's custom XML elements.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns>Returns true on success otherwise false.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class sees each element first, and names are matched here only when it declines.
      // A false return means neither class recognised the element; what happens to it then is up
      // to the caller.
      if (base.ReadXmlElement(reader))
        return true;

      // Names are compared by exact, case-sensitive string equality, and the branch order does not
      // matter because every name is distinct.
      if (reader.Name == _xml_element_Classes)
      {
        _classes = reader.ReadCIMArrayElement<CIMVoxelColorUniqueValue>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }
      if (reader.Name == _xml_element_Heading)
      {
        _heading = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_UseDefaultColor)
      {
        _useDefaultColor = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultColor)
      {
        _defaultColor = reader.ReadCIMElement<CIMColor>();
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
      if (reader.Name == _xml_element_UnlistedValues)
      {
        // Read as an array of plain integers, not CIM objects. The matching write below uses
        // WriteArrayElement, the same call used for Classes.
        _unlistedValues = reader.ReadCIMSimpleArrayElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_ShowClassVisibility)
      {
        _showClassVisibility = reader.ReadBasicElement<bool>();
        return true;
      }
      // An element whose name matches none of the constants falls through to here.
      return false;
    }
    /// <summary>
    /// Implement to write the object's custom XML elements.
    /// </summary>
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements come out before this type's, in this fixed order. The reader above matches
      // by name, so it does not depend on that order.
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Classes, _classes, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_ColorRamp, _colorRamp, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Heading, _heading, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_UseDefaultColor, _useDefaultColor, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_DefaultColor, _defaultColor, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_DefaultLabel, _defaultLabel, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_DefaultDescription, _defaultDescription, false);
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_UnlistedValues, _unlistedValues, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_ShowClassVisibility, _showClassVisibility, false);
    }
    #endregion
    #region JSON
    /// <summary>
    /// The JSON keys are camel-case forms of the XML names but are kept separately. Renaming one
    /// set affects only data saved in that format.
    /// </summary>
    const string _json_property_classes = "classes";
    const string _json_property_colorRamp = "colorRamp";
    const string _json_property_heading = "heading";
    const string _json_property_useDefaultColor = "useDefaultColor";
    const string _json_property_defaultColor = "defaultColor";
    const string _json_property_defaultLabel = "defaultLabel";
    const string _json_property_defaultDescription = "defaultDescription";
    const string _json_property_unlistedValues = "unlistedValues";
    const string _json_property_showClassVisibility = "showClassVisibility";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_classes, Classes, settings);
      jObject.AddCIMObjectProperty(_json_property_colorRamp, ColorRamp, settings);
      jObject.AddValueProperty(_json_property_heading, Heading);
      // Only the two bool properties pass settings and a default of false. The string properties
      // pass just the value.
      jObject.AddValueProperty(_json_property_useDefaultColor, UseDefaultColor, settings: settings, defaultValue: false);
      jObject.AddCIMObjectProperty(_json_property_defaultColor, DefaultColor, settings);
      jObject.AddValueProperty(_json_property_defaultLabel, DefaultLabel);
      jObject.AddValueProperty(_json_property_defaultDescription, DefaultDescription);
      jObject.AddSimpleArrayProperty(_json_property_unlistedValues, UnlistedValues);
      jObject.AddValueProperty(_json_property_showClassVisibility, ShowClassVisibility, settings: settings, defaultValue: false);
    }
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each TrySet call writes the backing field by ref, so property setters and their change
      // notices are bypassed during loading.
      jObject.TrySetCIMObjectArrayMember(_json_property_classes, ref _classes, settings);
      jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
      jObject.TrySetSimpleMember(_json_property_useDefaultColor, ref _useDefaultColor);
      // DefaultColor is the only field assigned from a return value rather than through a ref.
      // Whatever TryGetCIMColorMember returns replaces the field outright, even if the field was
      // set before this call.
      _defaultColor = jObject.TryGetCIMColorMember(_json_property_defaultColor, settings);
      jObject.TrySetSimpleMember(_json_property_defaultLabel, ref _defaultLabel);
      jObject.TrySetSimpleMember(_json_property_defaultDescription, ref _defaultDescription);
      jObject.TrySetSimpleArrayMember(_json_property_unlistedValues, ref _unlistedValues);
      jObject.TrySetSimpleMember(_json_property_showClassVisibility, ref _showClassVisibility);
    }
    /// <summary>
    /// Convert the serialized JSON string back into a CIM object.
    /// </summary>
    /// <param name="json">The serialized JSON string.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>A new instance of the object with the stored CIM property values.</returns>
    public static CIMVoxelUniqueValueRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVoxelUniqueValueRenderer>(json, settings);
    }
    /// <summary>
    /// Serialize this CIM object to a JSON string.
    /// </summary>
    /// <param name="settings">The serialization settings.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion
    /// <summary>
    /// Deep clones this instance using JSON serialization.
    /// </summary>
    /// <returns>A deep, independent copy of this instance</returns>
    public CIMVoxelUniqueValueRenderer Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #region Binary
    /// <summary>
    /// This is the type's identifier in the binary format. Serialize writes it ahead of the fields
    /// when writeCLSID is true, so changing it changes every stream written from then on.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("C4340DC3-9993-4BC4-9F34-6FF6BFADED81");



    /// <summary>
    /// This reads no CLSID. Because Serialize may write one first, the caller must already have
    /// consumed it. Fields are read in exactly the order Serialize writes them, base first, so any
    /// reordering on one side corrupts every field after it.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadCIMObjectArray(ref _classes, reader);
      // The as-casts give null, rather than throwing, when the stored object is not of the
      // expected type. The same holds for the default color below.
      _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      // Strings carry a character-count length prefix on both sides. Using a different size type
      // here than in Serialize would misalign all later fields.
      _heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _useDefaultColor = BinaryUtil.ReadVariantBool(reader);
      _defaultColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _defaultLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _unlistedValues = BinaryUtil.ReadIntArray(reader);
      _showClassVisibility = BinaryUtil.ReadVariantBool(reader);
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only on request. The base is called with false, so it is not
      // asked to write its own identifier, and a record carries at most this type's.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      
      base.Serialize(writer, false);
      // From here the write order mirrors Deserialize field for field: classes, ramp, heading,
      // flag, color, label, description, unlisted values, visibility.
      BinaryUtil.WriteCIMObjectArray(_classes, writer);

      BinaryUtil.WriteCIMObject(_colorRamp, writer);
      BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_useDefaultColor, writer);
      BinaryUtil.WriteCIMObject(_defaultColor, writer);
      BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_defaultDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteSimpleArray(_unlistedValues, writer);
      BinaryUtil.WriteVariantBool(_showClassVisibility, writer);
    }
    #endregion
  }
}
