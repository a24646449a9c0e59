/*
 * Extends CIMKnowledgeGraphPropertyValue with a single field name string stored in _fieldName. The
 * value is carried through XML as the FieldName element and through JSON as the fieldName
 * property. Both formats handle it only after the base class has processed its own members.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM;

public class CIMKnowledgeGraphFieldPropertyValue : CIMKnowledgeGraphPropertyValue {
    #region XML management

    private const string _xml_element_FieldName = "FieldName";

    /// <summary>
    /// The base class gets first claim on each element. Only FieldName is recognized here, and
    /// returning false hands anything else back to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader) {
        if (base.ReadXmlElement(reader))
            return true;
        if (reader.Name == _xml_element_FieldName) {
            _fieldName = reader.ReadBasicElement<string>();
            return true;
        }

        return false;
    }

    protected override void WriteXmlElements(XmlWriter writer) {
        base.WriteXmlElements(writer);

        writer.WriteElement(_xml_element_FieldName, _fieldName, false);
    }

    #endregion

    #region JSON Serialization

    private const string _json_property_fieldName = "fieldName";

    /// <summary>
    /// Base members are serialized before fieldName, matching the order used in Deserialize.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
        base.Deserialize(jObject, settings);

        jObject.TrySetSimpleMember(_json_property_fieldName, ref _fieldName);
    }

    public static CIMKnowledgeGraphFieldPropertyValue FromJson(string json, JsonDeserializationSettings settings = null) {
        return JsonUtils.FromJson<CIMKnowledgeGraphFieldPropertyValue>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
        return JsonUtils.ToJson(this, settings);
    }

    public CIMKnowledgeGraphFieldPropertyValue Clone() {
        return JsonUtils.Clone<CIMKnowledgeGraphFieldPropertyValue>(this);
    }

    #endregion
    #region Properties

    private string _fieldName;

    /// <summary>
    /// The setter notifies using the XML element name, and it raises the notification even when the
    /// value is unchanged.
    /// </summary>
    public string FieldName {
        get { return _fieldName; }
        set { _fieldName = value; RaisePropertyChanged(_xml_element_FieldName); }
    }

    #endregion
}
