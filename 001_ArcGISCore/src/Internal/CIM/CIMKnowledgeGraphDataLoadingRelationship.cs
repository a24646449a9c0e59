/*
 * Holds one relationship definition used in knowledge graph data loading: a name, source and
 * target entity names, a relationship type string with a flag, an array of
 * CIMKnowledgeGraphProperty entries and a merge flag. Each value lives in a private field that is
 * read and written through two paths, XML (ReadXmlElement and WriteXmlElements) and JSON
 * (Serialize and Deserialize). In every one of these methods the base CIMObject handles its own
 * members first. Public properties set the fields and raise a change notification keyed by the XML
 * element name, while FromJson, ToJson and Clone delegate to JsonUtils.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM;

public class CIMKnowledgeGraphDataLoadingRelationship : CIMObject {
    #region XML management

    /// <summary>
    /// XML element names; each is also the name the matching property setter passes to
    /// RaisePropertyChanged, so renaming a constant changes both the XML tag and the notification
    /// name.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_SourceEntityName = "SourceEntityName";
    private const string _xml_element_RelationshipType = "RelationshipType";
    private const string _xml_element_TypeIsFieldName = "TypeIsFieldName";
    private const string _xml_element_TargetEntityName = "TargetEntityName";
    private const string _xml_element_Properties = "Properties";
    private const string _xml_element_Merge = "Merge";

    /// <summary>
    /// Called once per child element, and the base class gets first claim so inherited elements are
    /// never taken for local ones. True means the element was consumed, and false hands it back to
    /// the caller as unrecognized. Matching is by name, so elements may arrive in any order.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader) {
        if (base.ReadXmlElement(reader))
            return true;
        if (reader.Name == _xml_element_Name) {
            _name = reader.ReadBasicElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_SourceEntityName) {
            _sourceEntityName = reader.ReadBasicElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_RelationshipType) {
            _relationshipType = reader.ReadBasicElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_TypeIsFieldName) {
            _typeIsFieldName = reader.ReadBasicElement<bool>();
            return true;
        }
        if (reader.Name == _xml_element_TargetEntityName) {
            _targetEntityName = reader.ReadBasicElement<string>();
            return true;
        }
        if (reader.Name == _xml_element_Properties) {
            // Unlike the scalar fields above, Properties is read as a typed array of
            // CIMKnowledgeGraphProperty.
            _properties = reader.ReadCIMArrayElement<CIMKnowledgeGraphProperty>();
            return true;
        }
        if (reader.Name == _xml_element_Merge) {
            _merge = reader.ReadBasicElement<bool>();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes base elements first, then the seven local fields in a fixed order. ReadXmlElement
    /// matches by name and does not rely on this order, but a fixed order keeps the output stable.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer) {
        base.WriteXmlElements(writer);

        writer.WriteElement(_xml_element_Name, _name, false);
        writer.WriteElement(_xml_element_SourceEntityName, _sourceEntityName, false);
        writer.WriteElement(_xml_element_RelationshipType, _relationshipType, false);
        writer.WriteElement(_xml_element_TypeIsFieldName, _typeIsFieldName, false);
        writer.WriteElement(_xml_element_TargetEntityName, _targetEntityName, false);
        writer.WriteArrayElement(_xml_element_Properties, _properties, false);
        writer.WriteElement(_xml_element_Merge, _merge, false);
    }

    #endregion

    #region JSON Serialization

    /// <summary>
    /// JSON names are the camelCase forms of the XML names above. A new field needs an XML
    /// constant, a JSON constant and a line in each of the four read and write methods.
    /// </summary>
    private const string _json_property_name = "name";
    private const string _json_property_sourceEntityName = "sourceEntityName";
    private const string _json_property_relationshipType = "relationshipType";
    private const string _json_property_typeIsFieldName = "typeIsFieldName";
    private const string _json_property_targetEntityName = "targetEntityName";
    private const string _json_property_properties = "properties";
    private const string _json_property_merge = "merge";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
        base.Serialize(jObject, settings);

        // String members pass true as the last argument and the two bools pass false; keep that
        // pattern when adding members of the same kinds.
        jObject.AddValueProperty(_json_property_name, _name, true);
        jObject.AddValueProperty(_json_property_sourceEntityName, _sourceEntityName, true);
        jObject.AddValueProperty(_json_property_relationshipType, _relationshipType, true);
        jObject.AddValueProperty(_json_property_typeIsFieldName, _typeIsFieldName, false);
        jObject.AddValueProperty(_json_property_targetEntityName, _targetEntityName, true);
        jObject.AddCIMObjectArrayProperty(_json_property_properties, _properties, settings);
        jObject.AddValueProperty(_json_property_merge, _merge, false);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_name, ref _name);
        jObject.TrySetSimpleMember(_json_property_sourceEntityName, ref _sourceEntityName);
        jObject.TrySetSimpleMember(_json_property_relationshipType, ref _relationshipType);
        jObject.TrySetSimpleMember(_json_property_typeIsFieldName, ref _typeIsFieldName);
        jObject.TrySetSimpleMember(_json_property_targetEntityName, ref _targetEntityName);
        // The null-forgiving operator only silences a nullable warning on the ref argument and has
        // no effect at run time.
        jObject.TrySetCIMObjectArrayMember(_json_property_properties, ref _properties!, settings);
        jObject.TrySetSimpleMember(_json_property_merge, ref _merge);
    }

    public static CIMKnowledgeGraphDataLoadingRelationship FromJson(string json, JsonDeserializationSettings settings = null) {
        return JsonUtils.FromJson<CIMKnowledgeGraphDataLoadingRelationship>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
        return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns the concrete type, so callers need no cast from CIMObject.
    /// </summary>
    public CIMKnowledgeGraphDataLoadingRelationship Clone() {
        return JsonUtils.Clone<CIMKnowledgeGraphDataLoadingRelationship>(this);
    }

    #endregion
    #region Properties

    private string _name;
    private string _sourceEntityName;
    private string _relationshipType;
    private bool _typeIsFieldName;
    private string _targetEntityName;
    /// <summary>
    /// Nothing in this class assigns a default, so the array stays null until it is set or read.
    /// </summary>
    private CIMKnowledgeGraphProperty[] _properties;
    private bool _merge;

    /// <summary>
    /// Every setter assigns and notifies unconditionally, even when the new value equals the old
    /// one, and none of them validates its input.
    /// </summary>
    public string Name {
        get { return _name; }
        set { _name = value; RaisePropertyChanged(_xml_element_Name); }
    }

    public string SourceEntityName {
        get { return _sourceEntityName; }
        set { _sourceEntityName = value; RaisePropertyChanged(_xml_element_SourceEntityName); }
    }

    public string RelationshipType {
        get { return _relationshipType; }
        set { _relationshipType = value; RaisePropertyChanged(_xml_element_RelationshipType); }
    }

    public bool TypeIsFieldName {
        get { return _typeIsFieldName; }
        set { _typeIsFieldName = value; RaisePropertyChanged(_xml_element_TypeIsFieldName); }
    }

    public string TargetEntityName {
        get { return _targetEntityName; }
        set { _targetEntityName = value; RaisePropertyChanged(_xml_element_TargetEntityName); }
    }

    public CIMKnowledgeGraphProperty[] Properties {
        get { return _properties; }
        set { _properties = value; RaisePropertyChanged(_xml_element_Properties); }
    }

    public bool Merge {
        get { return _merge; }
        set { _merge = value; RaisePropertyChanged(_xml_element_Merge); }
    }

    #endregion
}
