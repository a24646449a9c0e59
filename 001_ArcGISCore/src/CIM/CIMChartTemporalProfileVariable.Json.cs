/*
 * Converts a temporal profile chart's variable to and from a JSON object: the base class's members
 * come first, then name, symbol and label. FromJson and ToJson turn whole JSON strings into this
 * type and back through JsonUtils.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>The JSON form of a temporal profile chart's variable.</summary>
  public partial class CIMChartTemporalProfileVariable
  {
    private const string _json_property_name = "name";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_label = "label";

    /// <summary>
    /// The base members are written first into the same object. Name and label go through the value
    /// overload that takes a bool, and the symbol goes in as a nested CIM object with the settings.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddValueProperty(_json_property_label, _label, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // The base members are read first from the same object, then each member from its own
      // camel-cased property.
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
    }

    /// <summary>
    /// The new modifier hides the inherited static FromJson, so calling it on this class parses
    /// into this class.
    /// </summary>
    public static new CIMChartTemporalProfileVariable FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartTemporalProfileVariable>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
  }
}
