using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Definition of an individual trajectory feature in a Trajectory Profile Chart.
  /// </summary>
  public partial class CIMChartTrajectoryProfileFeature
  {
    /// <summary>
    /// The property name is spelled "iD" exactly as the field name; readers of stored JSON depend
    /// on this spelling.
    /// </summary>
    const string _json_property_iD = "iD";
    const string _json_property_symbol = "symbol";
    const string _json_property_label = "label";
    const string _json_property_enabled = "enabled";
    const string _json_property_trajectoryID = "trajectoryID";

    #region Overrides

    /// <summary>
    /// Serialize a <see cref="CIMChartTrajectoryProfileFeature"/> object to its JSON representation
    /// </summary>
    /// <param name="jObject">Parent JSON obbject for the conversion</param>
    /// <param name="settings">Settings for JSON serialization</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Left out of the output when equal to -1, the field's initial value.
      jObject.AddValueProperty(_json_property_iD, this._iD, -1, settings);

      jObject.AddCIMObjectProperty(_json_property_symbol, this._symbol, settings);

      // The label call takes no settings argument, unlike the other value properties; the true
      // argument has its own meaning in AddValueProperty.
      jObject.AddValueProperty(_json_property_label, this._label, true);

      // Left out of the output when false, which matches the field's initial value.
      jObject.AddValueProperty(_json_property_enabled, this._enabled, false, settings);

      jObject.AddValueProperty(_json_property_trajectoryID, this._trajectoryID, -1, settings);
    }

    /// <summary>
    /// Deserialize given JSON to a <see cref="CIMChartTrajectoryProfileFeature"/> object
    /// </summary>
    /// <param name="jObject">Parent JSON object for conversion</param>
    /// <param name="settings">Settings for JSON deserialization</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A missing "iD" keeps the -1 set by the field initializer.
      jObject.TrySetSimpleMember<long>(_json_property_iD, ref this._iD);

      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_symbol, ref this._symbol, settings);

      jObject.TrySetSimpleMember<string>(_json_property_label, ref this._label);

      jObject.TrySetSimpleMember<bool>(_json_property_enabled, ref this._enabled);

      jObject.TrySetSimpleMember<long>(_json_property_trajectoryID, ref this._trajectoryID);
    }

    /// <summary>
    /// Deserialize a JSON string to a <see cref="CIMChartTrajectoryProfileFeature"/> object
    /// </summary>
    /// <param name="json">JSON being deserialized</param>
    /// <param name="settings">Settings for JSON deserialization</param>
    /// <returns>New <see cref="CIMChartTrajectoryProfileFeature"/> object</returns>
    public static CIMChartTrajectoryProfileFeature FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartTrajectoryProfileFeature>(json, settings);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartTrajectoryProfileFeature"/> object to its JSON representation
    /// </summary>
    /// <param name="settings">Settings for JSON serialization</param>
    /// <returns>JSON string for the given <see cref="CIMChartTrajectoryProfileFeature"/> object</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy of this <see cref="CIMChartTrajectoryProfileFeature"/> object
    /// </summary>
    /// <returns>New <see cref="CIMChartTrajectoryProfileFeature"/> object</returns>
    public CIMChartTrajectoryProfileFeature Clone()
    {
      // The copy comes from a serialization round trip, so the symbol is duplicated, not shared.
      return ProJsonUtils.Clone<CIMChartTrajectoryProfileFeature>(this);
    }

    #endregion
  }
}
