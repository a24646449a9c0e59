/*
 * Describes a group of form elements with a description, label, visibility expression name and an
 * initial state that starts as Expanded. Its children are an array of the base element type, so
 * the array can hold field elements and other groups. Each serializer passes the whole array to an
 * array helper. XML matches by name, JSON by lower-case name, and binary by position, and each
 * handles the base class first.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMFormGroupElement : CIMFormElement
  {
    #region Constants

    /// <summary>
    /// Type identifier written before the binary field data when writeCLSID is true.
    /// </summary>
    internal static readonly System.Guid CLSID = new System.Guid((uint)3151048285, (ushort)4412, (ushort)19013, (byte)152, (byte)183, (byte)217, (byte)24, (byte)87, (byte)243, (byte)102, (byte)242);
    internal const string _xml_element_Description = "Description";
    internal const string _xml_element_FormElements = "FormElements";
    internal const string _xml_element_InitialState = "InitialState";
    internal const string _xml_element_Label = "Label";
    internal const string _xml_element_VisibilityExpressionName = "VisibilityExpressionName";
    internal const string _json_property_description = "description";
    internal const string _json_property_formElements = "formElements";
    internal const string _json_property_initialState = "initialState";
    internal const string _json_property_label = "label";
    internal const string _json_property_visibilityExpressionName = "visibilityExpressionName";

    #endregion

    #region Fields

    private string _description = null;
    private CIMFormElement[] _formElements = null;
    /// <summary>
    /// Starts as Expanded, not the enum's zero value. XML reading assigns it only in the
    /// InitialState branch, so it stays Expanded when that element is absent.
    /// </summary>
    private FormGroupElementInitialState _initialState = FormGroupElementInitialState.Expanded;
    private string _label = null;
    private string _visibilityExpressionName = null;

    #endregion
    #region Properties

    public string Description
    {
		get {return _description;}
		set {_description = value;RaisePropertyChanged(_xml_element_Description);}
    }

    /// <summary>
    /// Getter and setter pass the array reference itself, so replacing an entry inside the array
    /// raises no notification; only assigning a new array does.
    /// </summary>
    public CIMFormElement[] FormElements
    {
		get {return _formElements;}
		set {_formElements = value;RaisePropertyChanged(_xml_element_FormElements);}
    }

    public FormGroupElementInitialState InitialState
    {
		get {return _initialState;}
		set {_initialState = value;RaisePropertyChanged(_xml_element_InitialState);}
    }

    public string Label
    {
		get {return _label;}
		set {_label = value;RaisePropertyChanged(_xml_element_Label);}
    }

    public string VisibilityExpressionName
    {
		get {return _visibilityExpressionName;}
		set {_visibilityExpressionName = value;RaisePropertyChanged(_xml_element_VisibilityExpressionName);}
    }
    #endregion

    
    #region ReadWriteXml


    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // if we've already handled this element, just return
      if (base.ReadXmlElement(reader))
        return true;
      
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_FormElements)
      {
        // Reads the whole child array from this one element, replacing any array held before.
        _formElements = reader.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMFormElement>();
        return true;
      }
      if (reader.Name == _xml_element_InitialState)
      {
        // The enum is read with the same generic basic-element helper used for strings.
        _initialState = reader.ReadBasicElement<ArcGIS.Core.CIM.FormGroupElementInitialState>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_VisibilityExpressionName)
      {
        _visibilityExpressionName = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

   protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Description, _description, false);
      // Uses the array-element writer, the counterpart of ReadCIMArrayElement above.
      writer.WriteArrayElement(_xml_element_FormElements, _formElements, false);
      writer.WriteElement(_xml_element_InitialState, _initialState, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_VisibilityExpressionName, _visibilityExpressionName, false);
    }
    #endregion


    
   #region JSON serialization
   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddCIMObjectArrayProperty(_json_property_formElements, _formElements, settings);
      // Written as the enum name through ToString, so renaming a member changes the JSON text; a
      // number with no named member is written as digits. The binary form stores the number
      // instead.
      jObject[_json_property_initialState] = _initialState.ToString();
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddValueProperty(_json_property_visibilityExpressionName, _visibilityExpressionName, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref _description);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_formElements, ref _formElements, settings);
      // Reads the enum back from the property where Serialize writes its name.
      JsonUtils.TrySetEnumMember(jObject, _json_property_initialState, ref _initialState);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_label, ref _label);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_visibilityExpressionName, ref _visibilityExpressionName);
    }

    public static CIMFormGroupElement FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<ArcGIS.Core.CIM.CIMFormGroupElement>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Proj Methods          

    /// <summary>
    /// Clones this instance of <see cref="CIMFormGroupElement"/>
    /// </summary>
    public CIMFormGroupElement Clone()
    {
      return ProJsonUtils.Clone<ArcGIS.Core.CIM.CIMFormGroupElement>(this);
    }

    #endregion

    #region BinarySerialization deserialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The helper fills _formElements through the ref parameter rather than returning the array.
      BinaryUtil.ReadCIMObjectArray(ref _formElements, reader);
      // Casts the stored Int32 straight to the enum, so any number read becomes an enum value,
      // whether or not a member is defined for it.
      _initialState = (FormGroupElementInitialState)reader.ReadInt32();
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _visibilityExpressionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    #region BinarySerialization serialization

    /// <summary>
    /// Identifier first when requested, then the base data without its own identifier, then this
    /// type's fields in the order Deserialize reads them; the state is written as a four-byte
    /// Int32.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CIMFormGroupElement.CLSID, writer);
      }

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_formElements, writer);
      writer.Write(System.Convert.ToInt32(_initialState));
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_visibilityExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
