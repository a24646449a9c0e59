using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Definition of a layer used in a Trajectory Profile Chart.
  ///
  /// Trajectory layer  provide a point cloud in the profile chart and can define a elevation range of a feature.
  /// </summary>
  public partial class CIMChartTrajectoryProfileLayer
  {
    /// <summary>
    /// Names follow the field spelling, including "uRI" and "iD", and must not change.
    /// </summary>
    const string _json_property_uRI = "uRI";
    const string _json_property_iD = "iD";
    const string _json_property_symbol = "symbol";
    const string _json_property_label = "label";
    const string _json_property_enabled = "enabled";

    #region Overrides

    /// <summary>
    /// Serialize a <see cref="CIMChartTrajectoryProfileLayer"/> object to its JSON representation
    /// </summary>
    /// <param name="jObject">Parent JSON obbject for the conversion</param>
    /// <param name="settings">Settings for JSON serialization</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The URI and label calls pass true and no settings, unlike the numeric and boolean calls.
      jObject.AddValueProperty(_json_property_uRI, this._uRI, true);

      jObject.AddValueProperty(_json_property_iD, this._iD, -1, settings);

      jObject.AddCIMObjectProperty(_json_property_symbol, this._symbol, settings);

      jObject.AddValueProperty(_json_property_label, this._label, true);

      jObject.AddValueProperty(_json_property_enabled, this._enabled, false, settings);
    }

    /// <summary>
    /// Deserialize given JSON to a <see cref="CIMChartTrajectoryProfileLayer"/> object
    /// </summary>
    /// <param name="jObject">Parent JSON object for conversion</param>
    /// <param name="settings">Settings for JSON deserialization</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Members missing from the JSON keep their initial values, such as -1 for the ID.
      jObject.TrySetSimpleMember<string>(_json_property_uRI, ref this._uRI);

      jObject.TrySetSimpleMember<long>(_json_property_iD, ref this._iD);

      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_symbol, ref this._symbol, settings);

      jObject.TrySetSimpleMember<string>(_json_property_label, ref this._label);

      jObject.TrySetSimpleMember<bool>(_json_property_enabled, ref this._enabled);
    }

    /// <summary>
    /// Deserialize a JSON string to a <see cref="CIMChartTrajectoryProfileLayer"/> object
    /// </summary>
    /// <param name="json">JSON being deserialized</param>
    /// <param name="settings">Settings for JSON deserialization</param>
    /// <returns>New <see cref="CIMChartTrajectoryProfileLayer"/> object</returns>
    public static CIMChartTrajectoryProfileLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartTrajectoryProfileLayer>(json, settings);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartTrajectoryProfileLayer"/> object to its JSON representation
    /// </summary>
    /// <param name="settings">Settings for JSON serialization</param>
    /// <returns>JSON string for the given <see cref="CIMChartTrajectoryProfileLayer"/> object</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy of this <see cref="CIMChartTrajectoryProfileLayer"/> object
    /// </summary>
    /// <returns>New <see cref="CIMChartTrajectoryProfileLayer"/> object</returns>
    public CIMChartTrajectoryProfileLayer Clone()
    {
      // A clone made by round trip holds independent copies of all serialized fields.
      return ProJsonUtils.Clone<CIMChartTrajectoryProfileLayer>(this);
    }

    #endregion
  }
}
