/*
 * Holds the settings of a renderer that assigns symbols by unique field values, and moves them to
 * and from XML, JSON and a binary stream. Each property setter stores its value and raises a
 * change notice named by the matching XML element constant. The three formats each call the base
 * class first and then handle this class's fields. The binary reader and writer must visit the
 * fields in the same order, and that order is not the XML or JSON order, because VisualVariables
 * comes last. Clone makes a copy by serializing to JSON and reading it back.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

#region IMPORTANT: READ BEFORE MODIFYING

// This is an auto-generated file. DO NOT MODIFY!
// If changes should be made to the binding classes, they will be made at the spec level for all languages.

#endregion

namespace ArcGIS.Core.CIM
{
  #region CIMUniqueValueRenderer

  /// <summary>CIMUniqueValueRenderer</summary>
  public class CIMUniqueValueRenderer : CIMRenderer
  {
    #region Private members

    #region Constants

    /// <summary>
    /// Each XML element name is used three ways: to match an element in ReadXmlElement, to name it
    /// in WriteXmlElements, and as the name passed to RaisePropertyChanged by the matching property
    /// setter.
    /// </summary>
    private const string _xml_element_SampleSize = "SampleSize";
    private const string _xml_element_VisualVariables = "VisualVariables";
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_DefaultDescription = "DefaultDescription";
    private const string _xml_element_DefaultLabel = "DefaultLabel";
    private const string _xml_element_DefaultSymbol = "DefaultSymbol";
    private const string _xml_element_DefaultSymbolPatch = "DefaultSymbolPatch";
    private const string _xml_element_Fields = "Fields";
    private const string _xml_element_Groups = "Groups";
    private const string _xml_element_UseDefaultSymbol = "UseDefaultSymbol";
    private const string _xml_element_IsDefaultSymbolVisible = "IsDefaultSymbolVisible";
    private const string _xml_element_StyleGallery = "StyleGallery";
    private const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";
    private const string _xml_element_PolygonSymbolColorTarget = "PolygonSymbolColorTarget";
    private const string _xml_element_AuthoringInfo = "AuthoringInfo";
    private const string _xml_element_DefaultSymbolCustomPatch = "DefaultSymbolCustomPatch";
    private const string _xml_element_ShowClassVisibility = "ShowClassVisibility";

    /// <summary>
    /// The JSON keys are shared by Serialize and Deserialize. Changing one changes the key that is
    /// written and the key that is looked up, so JSON written with the old key would no longer fill
    /// this field.
    /// </summary>
    private const string _json_property_sampleSize = "sampleSize";
    private const string _json_property_visualVariables = "visualVariables";
    private const string _json_property_colorRamp = "colorRamp";
    private const string _json_property_defaultDescription = "defaultDescription";
    private const string _json_property_defaultLabel = "defaultLabel";
    private const string _json_property_defaultSymbol = "defaultSymbol";
    private const string _json_property_defaultSymbolPatch = "defaultSymbolPatch";
    private const string _json_property_fields = "fields";
    private const string _json_property_groups = "groups";
    private const string _json_property_useDefaultSymbol = "useDefaultSymbol";
    private const string _json_property_isDefaultSymbolVisible = "isDefaultSymbolVisible";
    private const string _json_property_styleGallery = "styleGallery";
    private const string _json_property_valueExpressionInfo = "valueExpressionInfo";
    private const string _json_property_polygonSymbolColorTarget = "polygonSymbolColorTarget";
    private const string _json_property_authoringInfo = "authoringInfo";
    private const string _json_property_defaultSymbolCustomPatch = "defaultSymbolCustomPatch";
    private const string _json_property_showClassVisibility = "showClassVisibility";

    #endregion

    #region Backing Members

    /// <summary>
    /// 10000 is also passed as the third argument to AddValueProperty in Serialize, so a change
    /// here must be made in both places.
    /// </summary>
    private int _sampleSize = 10000;
    private CIMVisualVariable[] _visualVariables;
    private CIMColorRamp _colorRamp;
    private string _defaultDescription;
    private string _defaultLabel;
    private CIMSymbolReference _defaultSymbol;
    private PatchShape _defaultSymbolPatch;
    /// <summary>
    /// These are plain strings, so they go through the simple-array helpers in XML and JSON and
    /// through the string-array helpers in binary, not through the CIM object array helpers.
    /// </summary>
    private string[] _fields;
    private CIMUniqueValueGroup[] _groups;
    /// <summary>
    /// The initial value false is repeated as the default argument for this key and for
    /// showClassVisibility in Serialize.
    /// </summary>
    private bool _useDefaultSymbol;
    /// <summary>
    /// This starts as true, not false, and Serialize passes true as its default, so the two must
    /// stay equal.
    /// </summary>
    private bool _isDefaultSymbolVisible = true;
    private string _styleGallery;
    private CIMExpressionInfo _valueExpressionInfo;
    /// <summary>
    /// The enum fields are written by member name in JSON and as an Int32 in binary, so renaming or
    /// renumbering a member affects data in a different way for each format.
    /// </summary>
    private PolygonSymbolColorTarget _polygonSymbolColorTarget;
    private CIMUniqueValueRendererAuthoringInfo _authoringInfo;
    private CIMLegendPatch _defaultSymbolCustomPatch;
    private bool _showClassVisibility;

    #endregion

    #endregion

    #region Public members

    #region Constructors

    /// <summary>
    /// No work is done here; a new instance gets its state only from the field initializers above.
    /// </summary>
    public CIMUniqueValueRenderer()
    {
    }

    #endregion

    #region Properties

    /// <summary>CIM Object Fields: SampleSize</summary>
    public int SampleSize
    {
      get { return _sampleSize; }
      set
      {
        // Any int is stored as given, with no range check, including zero and negative values.
        _sampleSize = value;
        RaisePropertyChanged(_xml_element_SampleSize);
      }
    }
    /// <summary>CIM Object Fields: VisualVariables</summary>
    public CIMVisualVariable[] VisualVariables
    {
      get { return _visualVariables; }
      set
      {
        // Only the array reference is stored. Changing its elements later does not go through this
        // setter, so no change notice is raised for that.
        _visualVariables = value;
        RaisePropertyChanged(_xml_element_VisualVariables);
      }
    }
    /// <summary>CIM Object Fields: ColorRamp</summary>
    public CIMColorRamp ColorRamp
    {
      get { return _colorRamp; }
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }
    /// <summary>CIM Object Fields: DefaultDescription</summary>
    public string DefaultDescription
    {
      get { return _defaultDescription; }
      set
      {
        _defaultDescription = value;
        RaisePropertyChanged(_xml_element_DefaultDescription);
      }
    }
    /// <summary>CIM Object Fields: DefaultLabel</summary>
    public string DefaultLabel
    {
      get { return _defaultLabel; }
      set
      {
        _defaultLabel = value;
        RaisePropertyChanged(_xml_element_DefaultLabel);
      }
    }
    /// <summary>CIM Object Fields: DefaultSymbol</summary>
    public CIMSymbolReference DefaultSymbol
    {
      get { return _defaultSymbol; }
      set
      {
        _defaultSymbol = value;
        RaisePropertyChanged(_xml_element_DefaultSymbol);
      }
    }
    /// <summary>CIM Object Fields: DefaultSymbolPatch</summary>
    public PatchShape DefaultSymbolPatch
    {
      get { return _defaultSymbolPatch; }
      set
      {
        _defaultSymbolPatch = value;
        RaisePropertyChanged(_xml_element_DefaultSymbolPatch);
      }
    }
    /// <summary>CIM Object Fields: Fields</summary>
    public string[] Fields
    {
      get { return _fields; }
      set
      {
        _fields = value;
        RaisePropertyChanged(_xml_element_Fields);
      }
    }
    /// <summary>CIM Object Fields: Groups</summary>
    public CIMUniqueValueGroup[] Groups
    {
      get { return _groups; }
      set
      {
        _groups = value;
        RaisePropertyChanged(_xml_element_Groups);
      }
    }
    /// <summary>CIM Object Fields: UseDefaultSymbol</summary>
    public bool UseDefaultSymbol
    {
      get { return _useDefaultSymbol; }
      set
      {
        _useDefaultSymbol = value;
        RaisePropertyChanged(_xml_element_UseDefaultSymbol);
      }
    }
    /// <summary>CIM Object Fields: IsDefaultSymbolVisible</summary>
    public bool IsDefaultSymbolVisible
    {
      get { return _isDefaultSymbolVisible; }
      set
      {
        _isDefaultSymbolVisible = value;
        RaisePropertyChanged(_xml_element_IsDefaultSymbolVisible);
      }
    }
    /// <summary>CIM Object Fields: StyleGallery</summary>
    public string StyleGallery
    {
      get { return _styleGallery; }
      set
      {
        _styleGallery = value;
        RaisePropertyChanged(_xml_element_StyleGallery);
      }
    }
    /// <summary>CIM Object Fields: ValueExpressionInfo</summary>
    public CIMExpressionInfo ValueExpressionInfo
    {
      get { return _valueExpressionInfo; }
      set
      {
        _valueExpressionInfo = value;
        RaisePropertyChanged(_xml_element_ValueExpressionInfo);
      }
    }
    /// <summary>CIM Object Fields: PolygonSymbolColorTarget</summary>
    public PolygonSymbolColorTarget PolygonSymbolColorTarget
    {
      get { return _polygonSymbolColorTarget; }
      set
      {
        _polygonSymbolColorTarget = value;
        RaisePropertyChanged(_xml_element_PolygonSymbolColorTarget);
      }
    }
    /// <summary>CIM Object Fields: AuthoringInfo</summary>
    public CIMUniqueValueRendererAuthoringInfo AuthoringInfo
    {
      get { return _authoringInfo; }
      set
      {
        _authoringInfo = value;
        RaisePropertyChanged(_xml_element_AuthoringInfo);
      }
    }
    /// <summary>CIM Object Fields: DefaultSymbolCustomPatch</summary>
    public CIMLegendPatch DefaultSymbolCustomPatch
    {
      get { return _defaultSymbolCustomPatch; }
      set
      {
        _defaultSymbolCustomPatch = value;
        RaisePropertyChanged(_xml_element_DefaultSymbolCustomPatch);
      }
    }
    /// <summary>CIM Object Fields: ShowClassVisibility</summary>
    public bool ShowClassVisibility
    {
      get { return _showClassVisibility; }
      set
      {
        _showClassVisibility = value;
        RaisePropertyChanged(_xml_element_ShowClassVisibility);
      }
    }

    #endregion

    #region Xml methods

    /// <summary>Read xml properties into object.</summary> 
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first look at every element. Only elements it does not consume
      // fall through to the name checks below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_SampleSize)
      {
        // Each branch reads the whole element into its field and returns true, so just one field
        // is set per call.
        _sampleSize = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_VisualVariables)
      {
        _visualVariables = reader.ReadCIMArrayElement<CIMVisualVariable>();
        return true;
      }
      if (reader.Name == _xml_element_ColorRamp)
      {
        _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultDescription)
      {
        _defaultDescription = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultLabel)
      {
        _defaultLabel = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultSymbol)
      {
        _defaultSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultSymbolPatch)
      {
        _defaultSymbolPatch = reader.ReadBasicElement<PatchShape>();
        return true;
      }
      if (reader.Name == _xml_element_Fields)
      {
        // Fields holds strings and so uses the simple-array reader. Groups and VisualVariables
        // hold CIM objects and use ReadCIMArrayElement.
        _fields = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Groups)
      {
        _groups = reader.ReadCIMArrayElement<CIMUniqueValueGroup>();
        return true;
      }
      if (reader.Name == _xml_element_UseDefaultSymbol)
      {
        _useDefaultSymbol = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_IsDefaultSymbolVisible)
      {
        _isDefaultSymbolVisible = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_StyleGallery)
      {
        _styleGallery = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ValueExpressionInfo)
      {
        _valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
        return true;
      }
      if (reader.Name == _xml_element_PolygonSymbolColorTarget)
      {
        _polygonSymbolColorTarget = reader.ReadBasicElement<PolygonSymbolColorTarget>();
        return true;
      }
      if (reader.Name == _xml_element_AuthoringInfo)
      {
        _authoringInfo = reader.ReadCIMElement<CIMUniqueValueRendererAuthoringInfo>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultSymbolCustomPatch)
      {
        _defaultSymbolCustomPatch = reader.ReadCIMElement<CIMLegendPatch>();
        return true;
      }
      if (reader.Name == _xml_element_ShowClassVisibility)
      {
        _showClassVisibility = reader.ReadBasicElement<bool>();
        return true;
      }
      // False tells the caller that neither this class nor its base knows this element name.
      return false;
    }
    /// <summary>Write xml properties into XML.</summary> 
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written before this class's elements. Every field below is handed to the
      // writer on each call, and this method does no default or null check of its own.
      base.WriteXmlElements(writer);			

      writer.WriteElement(_xml_element_SampleSize, _sampleSize);
      writer.WriteArrayElement(_xml_element_VisualVariables, _visualVariables);
      writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
      writer.WriteElement(_xml_element_DefaultDescription, _defaultDescription);
      writer.WriteElement(_xml_element_DefaultLabel, _defaultLabel);
      writer.WriteElement(_xml_element_DefaultSymbol, _defaultSymbol);
      writer.WriteElement(_xml_element_DefaultSymbolPatch, _defaultSymbolPatch);
      writer.WriteArrayElement(_xml_element_Fields, _fields);
      writer.WriteArrayElement(_xml_element_Groups, _groups);
      writer.WriteElement(_xml_element_UseDefaultSymbol, _useDefaultSymbol);
      writer.WriteElement(_xml_element_IsDefaultSymbolVisible, _isDefaultSymbolVisible);
      writer.WriteElement(_xml_element_StyleGallery, _styleGallery);
      writer.WriteElement(_xml_element_ValueExpressionInfo, _valueExpressionInfo);
      writer.WriteElement(_xml_element_PolygonSymbolColorTarget, _polygonSymbolColorTarget);
      writer.WriteElement(_xml_element_AuthoringInfo, _authoringInfo);
      writer.WriteElement(_xml_element_DefaultSymbolCustomPatch, _defaultSymbolCustomPatch);
      writer.WriteElement(_xml_element_ShowClassVisibility, _showClassVisibility);
    }

    #endregion

    #region Json methods

    /// <summary>Serializes object to json file format.</summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // The base properties go into the same JObject first, and this class's keys are then added
      // beside them.
      base.Serialize(jObject, settings);               

      // The third argument is the field's initial value: 10000 here, and false, true and false for
      // the three booleans below.
      jObject.AddValueProperty(_json_property_sampleSize, _sampleSize, 10000, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_visualVariables, _visualVariables, settings);
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      // The string and string-array keys are added without the settings argument, unlike the value
      // properties that carry a default.
      jObject.AddValueProperty(_json_property_defaultDescription, _defaultDescription);
      jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel);
      jObject.AddCIMObjectProperty(_json_property_defaultSymbol, _defaultSymbol, settings);
      // The enum is stored as its member name through ToString, with no default check, so the key
      // is written even when the value is the enum's zero member. Deserialize reads it back with
      // TrySetEnumMember.
      jObject[_json_property_defaultSymbolPatch] = _defaultSymbolPatch.ToString();
      jObject.AddSimpleArrayProperty(_json_property_fields, _fields);
      jObject.AddCIMObjectArrayProperty(_json_property_groups, _groups, settings);
      jObject.AddValueProperty(_json_property_useDefaultSymbol, _useDefaultSymbol, false, settings);
      jObject.AddValueProperty(_json_property_isDefaultSymbolVisible, _isDefaultSymbolVisible, true, settings);
      jObject.AddValueProperty(_json_property_styleGallery, _styleGallery);
      jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);
      jObject[_json_property_polygonSymbolColorTarget] = _polygonSymbolColorTarget.ToString();
      jObject.AddCIMObjectProperty(_json_property_authoringInfo, _authoringInfo, settings);
      jObject.AddCIMObjectProperty(_json_property_defaultSymbolCustomPatch, _defaultSymbolCustomPatch, settings);
      jObject.AddValueProperty(_json_property_showClassVisibility, _showClassVisibility, false, settings);
    }

    /// <summary>Deserializes json file format to object.</summary>/// <param name="jObject"></param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // The base fields are filled first from the same JObject, and then each of this class's keys
      // is tried in turn.
      base.Deserialize(jObject, settings);               

      // Each TrySet call takes its field by ref, so the helper writes straight into the backing
      // field and no setter or change notice runs.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_sampleSize, ref _sampleSize);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_visualVariables, ref _visualVariables, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_colorRamp, ref _colorRamp, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_defaultDescription, ref _defaultDescription);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_defaultLabel, ref _defaultLabel);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_defaultSymbol, ref _defaultSymbol, settings);
      // The two enum fields are read with TrySetEnumMember to match the ToString names written by
      // Serialize.
      JsonUtils.TrySetEnumMember(jObject, _json_property_defaultSymbolPatch, ref _defaultSymbolPatch);
      JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_fields, ref _fields);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_groups, ref _groups, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_useDefaultSymbol, ref _useDefaultSymbol);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isDefaultSymbolVisible, ref _isDefaultSymbolVisible);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_styleGallery, ref _styleGallery);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);
      JsonUtils.TrySetEnumMember(jObject, _json_property_polygonSymbolColorTarget, ref _polygonSymbolColorTarget);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_authoringInfo, ref _authoringInfo, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_defaultSymbolCustomPatch, ref _defaultSymbolCustomPatch, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showClassVisibility, ref _showClassVisibility);
    }

    /// <summary>Returns an object from the properties encoded in the JSON string.</summary>
    /// <param name="json">A string containing JSON representing a CIM object.</param>
    /// <param name="settings">Deserialization settings.</param>
    /// <returns>The new CIM object.</returns>
    public new static CIMUniqueValueRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // The new modifier hides the base FromJson so that callers get the result typed as
      // CIMUniqueValueRenderer.
      return JsonUtils.FromJson<CIMUniqueValueRenderer>(json, settings);
    }

    /// <summary>Returns a string representing the CIM object encoded as JSON.</summary>		
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // The object itself is passed to JsonUtils.ToJson, so the output is built from the Serialize
      // override above.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Returns a copy of this instance.</summary>
    /// <remarks>
    /// <para>Due to the complicated object graphs associated with CIM objects, we've implemented cloning through Json serialization. 
    /// The clone process: i) serializes the instance to json, ii) uses the Type information embedded in the Json to create a new instance, 
    /// and iii) deserializes the instance. The target properties are set by parsing the Json containing the original object's state.</para>
    /// </remarks>
    /// <returns>A copy of the current instance</returns>
    public new CIMUniqueValueRenderer Clone()
    {
      // The copy is a JSON round trip, so only state written by Serialize and read by Deserialize
      // carries over. A field added without JSON handling would come back at its initial value.
      return ProJsonUtils.Clone<CIMUniqueValueRenderer>(this);
    }

    #endregion

    #region Binary methods 

    /// <summary>Deserializes binary file to object.</summary>
    internal override void Deserialize(BinaryReader reader)
    {
      // The identifier is not read here; reading starts with the base class's data. The field
      // order below must mirror Serialize(BinaryWriter) exactly, because the stream has no field
      // names to align on.
      base.Deserialize(reader);      

      // The order is sampleSize, colorRamp, the two strings, defaultSymbol, the patch enum,
      // fields, groups, the two booleans, styleGallery, the expression, the color target enum,
      // authoringInfo, the custom patch, showClassVisibility and finally visualVariables.
      _sampleSize = reader.ReadInt32();
      // The as cast gives null if the object read is of another type, so a mismatched object
      // leaves the field null rather than throwing.
      _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
      _defaultDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // The Int32 is cast straight to the enum. C# does not range-check this cast, so a number
      // with no matching member is kept as that number.
      _defaultSymbolPatch = (PatchShape)reader.ReadInt32();
      _fields = BinaryUtil.ReadStringArray(reader);
      // The array is filled through ref, unlike the other fields, which take the return value.
      BinaryUtil.ReadCIMObjectArray(ref _groups, reader);
      // Booleans use the variant encoding on both sides. A plain ReadBoolean here would read a
      // different number of bytes and shift every later field.
      _useDefaultSymbol = BinaryUtil.ReadVariantBool(reader);
      _isDefaultSymbolVisible = BinaryUtil.ReadVariantBool(reader);
      _styleGallery = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
      _polygonSymbolColorTarget = (PolygonSymbolColorTarget)reader.ReadInt32();
      _authoringInfo = BinaryUtil.ReadCIMObject(reader) as CIMUniqueValueRendererAuthoringInfo;
      _defaultSymbolCustomPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
      _showClassVisibility = BinaryUtil.ReadVariantBool(reader);
      // VisualVariables is read last to match its position at the end of Serialize, even though it
      // comes second in XML and JSON.
      BinaryUtil.ReadCIMObjectArray(ref _visualVariables, reader);
    }

    /// <summary>Serializes object to binary file format.</summary>    
    /// <param name="writeCLSID">write the binary GUID identifier for the type</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The type identifier is written only when the caller asks for it, and it goes before all
      // field data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
				
      // False is passed so the base does not write an identifier of its own, leaving at most one,
      // this type's, ahead of the data.
      base.Serialize(writer, false);			

      // The Int32 goes out through the BinaryWriter.Write(int) overload, which is four bytes that
      // ReadInt32 reads back at the same position.
      writer.Write(_sampleSize);
      BinaryUtil.WriteCIMObject(_colorRamp, writer);
      BinaryUtil.WriteString(_defaultDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_defaultSymbol, writer);
      // Convert.ToInt32 writes the enum's underlying number, which the reader casts back with
      // (PatchShape).
      writer.Write(Convert.ToInt32(_defaultSymbolPatch));
      BinaryUtil.WriteSimpleArray(_fields, writer);
      BinaryUtil.WriteCIMObjectArray(_groups, writer);
      BinaryUtil.WriteVariantBool(_useDefaultSymbol, writer);
      BinaryUtil.WriteVariantBool(_isDefaultSymbolVisible, writer);
      BinaryUtil.WriteString(_styleGallery, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
      writer.Write(Convert.ToInt32(_polygonSymbolColorTarget));
      BinaryUtil.WriteCIMObject(_authoringInfo, writer);
      BinaryUtil.WriteCIMObject(_defaultSymbolCustomPatch, writer);
      BinaryUtil.WriteVariantBool(_showClassVisibility, writer);
      // This must remain the last write, matching the final read in Deserialize(BinaryReader).
      BinaryUtil.WriteCIMObjectArray(_visualVariables, writer);
    }

    /// <summary>CIM Type</summary>
    internal static Guid CLSID { get; } = new(0x038535DF, 0x8CC5, 0x4CB2, 0xB9, 0xDE, 0x5C, 0xBB, 0x65, 0xBE,
0x3D, 0x77);
			

    #endregion

    #endregion
  }

  #endregion
}
