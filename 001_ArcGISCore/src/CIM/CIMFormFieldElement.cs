/*
 * Holds the settings for one form element bound to a field: text values such as description, label
 * and hint, the names of editable, required, value and visibility expressions, and a nested domain
 * and input object. Each value sits in a private field exposed by a property that raises a change
 * notification when assigned. The same fields go through three formats: XML by element name, JSON
 * by camel-case name, and a binary stream by position. Each format handles the base class first,
 * so inherited data comes before this type's. The binary read and write sequences must keep the
 * same order, because the stream does not name its values.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMFormFieldElement : CIMFormElement
  {
    #region Constants

    /// <summary>
    /// Type identifier that Serialize writes before the binary field data when writeCLSID is true;
    /// changing it changes every binary stream this class writes.
    /// </summary>
    internal static readonly System.Guid CLSID = new System.Guid((uint)2781309698, (ushort)41968, (ushort)19447, (byte)143, (byte)234, (byte)171, (byte)167, (byte)222, (byte)60, (byte)83, (byte)184);
    /// <summary>
    /// XML element names; each setter also passes its name to RaisePropertyChanged, so renaming one
    /// changes both the XML format and the notification name.
    /// </summary>
    internal const string _xml_element_Description = "Description";
    internal const string _xml_element_Domain = "Domain";
    internal const string _xml_element_EditableExpressionName = "EditableExpressionName";
    internal const string _xml_element_FieldName = "FieldName";
    internal const string _xml_element_Hint = "Hint";
    internal const string _xml_element_Input = "Input";
    internal const string _xml_element_Label = "Label";
    internal const string _xml_element_RequiredExpressionName = "RequiredExpressionName";
    internal const string _xml_element_ValueExpressionName = "ValueExpressionName";
    internal const string _xml_element_VisibilityExpressionName = "VisibilityExpressionName";
    /// <summary>
    /// JSON property names, differing from the XML names only by a lower-case first letter; reading
    /// matches these exact spellings, so a rename stops existing JSON text from loading into that
    /// field.
    /// </summary>
    internal const string _json_property_description = "description";
    internal const string _json_property_domain = "domain";
    internal const string _json_property_editableExpressionName = "editableExpressionName";
    internal const string _json_property_fieldName = "fieldName";
    internal const string _json_property_hint = "hint";
    internal const string _json_property_input = "input";
    internal const string _json_property_label = "label";
    internal const string _json_property_requiredExpressionName = "requiredExpressionName";
    internal const string _json_property_valueExpressionName = "valueExpressionName";
    internal const string _json_property_visibilityExpressionName = "visibilityExpressionName";

    #endregion

    #region Fields

    /// <summary>
    /// Backing fields start as null; all three deserializers assign them directly rather than
    /// through the properties, so loading raises no change notifications.
    /// </summary>
    private string _description = null;
    /// <summary>
    /// Domain and input are nested objects, so every format reads and writes them with the CIM
    /// object helpers rather than the string helpers used for the other fields.
    /// </summary>
    private CIMFormDomain _domain = null;
    private string _editableExpressionName = null;
    private string _fieldName = null;
    private string _hint = null;
    private CIMFormInput _input = null;
    private string _label = null;
    private string _requiredExpressionName = null;
    private string _valueExpressionName = null;
    private string _visibilityExpressionName = null;

    #endregion
    #region Properties

    public string Description
    {
		get {return _description;}
		// Assigns first and then notifies, so a handler that reads Description sees the new value;
		// there is no equality check, so assigning the same value still notifies.
		set {_description = value;RaisePropertyChanged(_xml_element_Description);}
    }

    /// <summary>
    /// Returns the stored reference itself; changing members of the domain object raises no
    /// notification on this element.
    /// </summary>
    public CIMFormDomain Domain
    {
		get {return _domain;}
		set {_domain = value;RaisePropertyChanged(_xml_element_Domain);}
    }

    public string EditableExpressionName
    {
		get {return _editableExpressionName;}
		set {_editableExpressionName = value;RaisePropertyChanged(_xml_element_EditableExpressionName);}
    }

    public string FieldName
    {
		get {return _fieldName;}
		set {_fieldName = value;RaisePropertyChanged(_xml_element_FieldName);}
    }

    public string Hint
    {
		get {return _hint;}
		set {_hint = value;RaisePropertyChanged(_xml_element_Hint);}
    }

    public CIMFormInput Input
    {
		get {return _input;}
		set {_input = value;RaisePropertyChanged(_xml_element_Input);}
    }

    public string Label
    {
		get {return _label;}
		set {_label = value;RaisePropertyChanged(_xml_element_Label);}
    }

    public string RequiredExpressionName
    {
		get {return _requiredExpressionName;}
		set {_requiredExpressionName = value;RaisePropertyChanged(_xml_element_RequiredExpressionName);}
    }

    public string ValueExpressionName
    {
		get {return _valueExpressionName;}
		set {_valueExpressionName = value;RaisePropertyChanged(_xml_element_ValueExpressionName);}
    }

    public string VisibilityExpressionName
    {
		get {return _visibilityExpressionName;}
		set {_visibilityExpressionName = value;RaisePropertyChanged(_xml_element_VisibilityExpressionName);}
    }
    #endregion

    
    #region ReadWriteXml


    /// <summary>
    /// Handles the element the reader is positioned on. The base class gets the first chance, then
    /// reader.Name is compared by exact, case-sensitive equality with each known name. For example,
    /// with &lt;Hint&gt; the base returns false, the Description to FieldName checks fail, and the
    /// Hint branch reads the text into _hint and returns true.
    /// </summary>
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
      if (reader.Name == _xml_element_Domain)
      {
        // Reads a nested CIM object of the domain type rather than a plain value.
        _domain = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMFormDomain>();
        return true;
      }
      if (reader.Name == _xml_element_EditableExpressionName)
      {
        _editableExpressionName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_FieldName)
      {
        _fieldName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Hint)
      {
        _hint = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Input)
      {
        _input = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMFormInput>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_RequiredExpressionName)
      {
        _requiredExpressionName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ValueExpressionName)
      {
        _valueExpressionName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_VisibilityExpressionName)
      {
        _visibilityExpressionName = reader.ReadBasicElement<string>();
        return true;
      }
      // No known name matched; returning false leaves the element to the caller.
      return false;
    }

   /// <summary>
   /// Writes base elements first, then one element per field; this order need not match
   /// ReadXmlElement, which dispatches by name.
   /// </summary>
   protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Description, _description, false);
      writer.WriteElement(_xml_element_Domain, _domain, false);
      writer.WriteElement(_xml_element_EditableExpressionName, _editableExpressionName, false);
      writer.WriteElement(_xml_element_FieldName, _fieldName, false);
      writer.WriteElement(_xml_element_Hint, _hint, false);
      writer.WriteElement(_xml_element_Input, _input, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_RequiredExpressionName, _requiredExpressionName, false);
      writer.WriteElement(_xml_element_ValueExpressionName, _valueExpressionName, false);
      writer.WriteElement(_xml_element_VisibilityExpressionName, _visibilityExpressionName, false);
    }
    #endregion


    
   #region JSON serialization
   /// <summary>
   /// Adds base properties first, then this type's. Strings go through AddValueProperty, and the
   /// two nested objects go through AddCIMObjectProperty, which also receives the settings.
   /// </summary>
   internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddCIMObjectProperty(_json_property_domain, _domain, settings);
      jObject.AddValueProperty(_json_property_editableExpressionName, _editableExpressionName, true);
      jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
      jObject.AddValueProperty(_json_property_hint, _hint, true);
      jObject.AddCIMObjectProperty(_json_property_input, _input, settings);
      jObject.AddValueProperty(_json_property_label, _label, true);
      jObject.AddValueProperty(_json_property_requiredExpressionName, _requiredExpressionName, true);
      jObject.AddValueProperty(_json_property_valueExpressionName, _valueExpressionName, true);
      jObject.AddValueProperty(_json_property_visibilityExpressionName, _visibilityExpressionName, true);
    }

    /// <summary>
    /// Each property is read by its JSON name into the backing field by reference, so the order of
    /// properties in the document does not matter here.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref _description);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_domain, ref _domain, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_editableExpressionName, ref _editableExpressionName);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_fieldName, ref _fieldName);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_hint, ref _hint);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_input, ref _input, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_label, ref _label);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_requiredExpressionName, ref _requiredExpressionName);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_valueExpressionName, ref _valueExpressionName);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_visibilityExpressionName, ref _visibilityExpressionName);
    }

    /// <summary>
    /// Parses a JSON string directly into this concrete type; settings may be left as null.
    /// </summary>
    public static CIMFormFieldElement FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<ArcGIS.Core.CIM.CIMFormFieldElement>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Proj Methods          

    /// <summary>
    /// Clones this instance of <see cref="CIMFormFieldElement"/>
    /// </summary>
    public CIMFormFieldElement Clone()
    {
      return ProJsonUtils.Clone<ArcGIS.Core.CIM.CIMFormFieldElement>(this);
    }

    #endregion

    #region BinarySerialization deserialization

    /// <summary>
    /// Reads by position only, in exactly the order Serialize writes after the base data.
    /// Inserting, removing or reordering a read without the matching change in Serialize misaligns
    /// every later value. No type identifier is read here.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast yields null if the object read is not a CIMFormDomain, while the reads that
      // follow continue from the same stream position.
      _domain = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMFormDomain;
      _editableExpressionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _fieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _hint = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _input = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMFormInput;
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _requiredExpressionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _valueExpressionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _visibilityExpressionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    #region BinarySerialization serialization

    /// <summary>
    /// Writes the identifier only when asked, then calls the base with false so the base adds its
    /// fields without a second identifier. The stream then holds at most one identifier, the base
    /// data, and this type's fields in the order Deserialize reads them.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CIMFormFieldElement.CLSID, writer);
      }

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_domain, writer);
      BinaryUtil.WriteString(_editableExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_fieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_hint, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_input, writer);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_requiredExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_valueExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_visibilityExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
