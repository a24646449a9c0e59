/*
 * Base for editing templates that carry per-field default values, lists of required and hidden
 * field names, and relationship entries, layered over CIMEditingTemplate. It is abstract and has
 * no CLSID, FromJson or Clone of its own. Its binary Serialize never writes an identifier and
 * passes false to the base, so any identifier must already be written before it runs. Each format
 * handles the base data first and then these four members in one fixed order, which the binary
 * reader and writer must match exactly.
 */
#nullable disable

using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Realtime;
using Path = ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.Path;
using Polygon = ArcGIS.Core.Geometry.Polygon;

namespace ArcGIS.Core.CIM
{ 
public abstract class CIMBasicRowTemplate : CIMEditingTemplate
{
  #region CIM to CLR XML serialization and deserialization

  private const string _xml_element_DefaultValues = "DefaultValues";

  // Dictionaries
  private System.Collections.Generic.Dictionary<string, object> _defaultValues = null;
  /// <summary>
  /// The setter copies the caller's dictionary, so later changes to the caller's object do not
  /// reach the template. The getter, however, hands out the stored dictionary itself, so edits
  /// through it change the template without a notification. The copy uses the default key comparer:
  /// if a case-insensitive source holds "Name", a lookup of "name" fails on the copy.
  /// </summary>
  public System.Collections.Generic.IDictionary<string, object> DefaultValues
  {
    get => _defaultValues;
set
    {
      // A null value clears the field rather than creating an empty dictionary.
      _defaultValues = value == null ? null : new System.Collections.Generic.Dictionary<string, object>(value);
      RaisePropertyChanged(_xml_element_DefaultValues);
    } 
  }

  private const string _xml_element_RequiredFields = "RequiredFields";

  // Simple Properties
  private string[] _requiredFields;
  /// <summary>
  /// The array is kept by reference, as with HiddenFields and Relationships, so edits to its
  /// elements raise no notification.
  /// </summary>
  public string[] RequiredFields
  {
    get => _requiredFields;
    set
    {
      _requiredFields = value;
      RaisePropertyChanged(_xml_element_RequiredFields);
    } 
  }

  private const string _xml_element_HiddenFields = "HiddenFields";

  // Simple Properties
  private string[] _hiddenFields;
  public string[] HiddenFields
  {
    get => _hiddenFields;
    set
    {
      _hiddenFields = value;
      RaisePropertyChanged(_xml_element_HiddenFields);
    } 
  }

  private const string _xml_element_Relationships = "Relationships";

  // Simple Properties
  private CIMEditingTemplateRelationship[] _relationships;
  public CIMEditingTemplateRelationship[] Relationships
  {
    get => _relationships;
    set
    {
      _relationships = value;
      RaisePropertyChanged(_xml_element_Relationships);
    } 
  }

  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;

    if (reader.Name == _xml_element_DefaultValues)
    {
      // XML and binary loading assign the dictionary their helpers return directly, without the
      // copy that the setter makes.
      _defaultValues =  reader.ReadCIMPropertySetElement();
      return true;
    }
    if (reader.Name == _xml_element_RequiredFields)
    {
      _requiredFields =  reader.ReadCIMSimpleArrayElement<string>();
      return true;
    }
    if (reader.Name == _xml_element_HiddenFields)
    {
      _hiddenFields =  reader.ReadCIMSimpleArrayElement<string>();
      return true;
    }
    if (reader.Name == _xml_element_Relationships)
    {
      _relationships =  reader.ReadCIMArrayElement<CIMEditingTemplateRelationship>();
      return true;
    }
    return false;
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);

    writer.WritePropertySet(_xml_element_DefaultValues, _defaultValues, false);
    writer.WriteArrayElement(_xml_element_RequiredFields, _requiredFields, false);
    writer.WriteArrayElement(_xml_element_HiddenFields, _hiddenFields, false);
    writer.WriteArrayElement(_xml_element_Relationships, _relationships, false);
  }
  #endregion


  #region CIM to CLR JSON serialization and deserialization

  private const string _json_property_defaultValues = "defaultValues";
  private const string _json_property_requiredFields = "requiredFields";
  private const string _json_property_hiddenFields = "hiddenFields";
  private const string _json_property_relationships = "relationships";

  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
    base.Serialize(jObject, settings);

    jObject.AddDictionaryProperty(_json_property_defaultValues, _defaultValues, settings);
    jObject.AddSimpleArrayProperty(_json_property_requiredFields, _requiredFields);
    jObject.AddSimpleArrayProperty(_json_property_hiddenFields, _hiddenFields);
    jObject.AddCIMObjectArrayProperty(_json_property_relationships, _relationships, settings);
  }

  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
    base.Deserialize(jObject, settings);

    jObject.TrySetDictionaryMember(_json_property_defaultValues, ref _defaultValues, settings);
    jObject.TrySetSimpleArrayMember(_json_property_requiredFields, ref _requiredFields);
    jObject.TrySetSimpleArrayMember(_json_property_hiddenFields, ref _hiddenFields);
    jObject.TrySetCIMObjectArrayMember(_json_property_relationships, ref _relationships, settings);
  }
  #endregion


  #region CIM to CLR Binary Data serialization and deserialization

  /// <summary>
  /// Reads in the same order Serialize writes: the property set, the required field names, the
  /// hidden field names, then the relationships.
  /// </summary>
  internal override void Deserialize(System.IO.BinaryReader reader)
  {
    base.Deserialize(reader);
    _defaultValues = BinaryUtil.ReadPropertySet(reader);
    _requiredFields = BinaryUtil.ReadStringArray(reader);
    _hiddenFields = BinaryUtil.ReadStringArray(reader);
    BinaryUtil.ReadCIMObjectArray(ref _relationships, reader);
  }

  /// <summary>
  /// Ignores writeCLSID, since this abstract class has no CLSID to write, and tells the base not to
  /// write one either. The order here must match Deserialize exactly.
  /// </summary>
  internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
  {
    base.Serialize(writer, false);
    BinaryUtil.WritePropertySet(_defaultValues, writer);
    BinaryUtil.WriteSimpleArray(_requiredFields, writer);
    BinaryUtil.WriteSimpleArray(_hiddenFields, writer);
    BinaryUtil.WriteCIMObjectArray(_relationships, writer);
  }
  #endregion

}

}
