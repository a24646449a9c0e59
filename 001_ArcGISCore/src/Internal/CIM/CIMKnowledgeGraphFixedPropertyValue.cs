/*
 * Extends CIMKnowledgeGraphPropertyValue with one string, FixedValue, stored in _fixedValue. It is
 * read and written as the XML element FixedValue and the JSON property fixedValue, in each case
 * after the base class processes its own members. FromJson, ToJson and Clone all route through
 * JsonUtils.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM;

public class CIMKnowledgeGraphFixedPropertyValue : CIMKnowledgeGraphPropertyValue {
    #region XML management

    private const string _xml_element_FixedValue = "FixedValue";

    /// <summary>
    /// Delegates to the base class first, so an inherited element is consumed there before
    /// FixedValue is checked. Unknown elements return false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader) {
        if (base.ReadXmlElement(reader))
            return true;
        if (reader.Name == _xml_element_FixedValue) {
            _fixedValue = reader.ReadBasicElement<string>();
            return true;
        }

        return false;
    }

    protected override void WriteXmlElements(XmlWriter writer) {
        base.WriteXmlElements(writer);

        writer.WriteElement(_xml_element_FixedValue, _fixedValue, false);
    }

    #endregion

    #region JSON Serialization

    private const string _json_property_fixedValue = "fixedValue";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
        base.Serialize(jObject, settings);

        jObject.AddValueProperty(_json_property_fixedValue, _fixedValue, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
        base.Deserialize(jObject, settings);

        // The value is kept as a string whatever it represents; no parsing or type conversion
        // happens here.
        jObject.TrySetSimpleMember(_json_property_fixedValue, ref _fixedValue);
    }

    public static CIMKnowledgeGraphFixedPropertyValue FromJson(string json, JsonDeserializationSettings settings = null) {
        return JsonUtils.FromJson<CIMKnowledgeGraphFixedPropertyValue>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) {
        return JsonUtils.ToJson(this, settings);
    }

    public CIMKnowledgeGraphFixedPropertyValue Clone() {
        return JsonUtils.Clone<CIMKnowledgeGraphFixedPropertyValue>(this);
    }

    #endregion
    #region Properties

    private string _fixedValue;

    /// <summary>
    /// Assigning raises a change notification named after the XML element, with no check for an
    /// unchanged value.
    /// </summary>
    public string FixedValue {
        get { return _fixedValue; }
        set { _fixedValue = value; RaisePropertyChanged(_xml_element_FixedValue); }
    }

    #endregion
}
