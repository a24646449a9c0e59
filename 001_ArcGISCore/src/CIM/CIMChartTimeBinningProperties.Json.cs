using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM definition of Time Binning properties for a time-enabled chart
  /// </summary>
  public partial class CIMChartTimeBinningProperties
  {
    /// <summary>
    /// JSON names are camel-cased forms of the XML element names and must stay stable for stored
    /// documents to load.
    /// </summary>
    const string _json_property_timeAggregationType = "timeAggregationType";
    const string _json_property_referenceTime = "referenceTime";
    const string _json_property_timeIntervalUnits = "timeIntervalUnits";
    const string _json_property_timeIntervalSize = "timeIntervalSize";
    const string _json_property_calculateAutomaticTimeInterval = "calculateAutomaticTimeInterval";
    const string _json_property_trimIncompleteTimeInterval = "trimIncompleteTimeInterval";

    #region Overrides

    /// <summary>
    /// Serialize a <see cref="CIMChartTimeBinningProperties"/> object to its JSON representation
    /// </summary>
    /// <param name="jObject">Parent JSON obbject for the conversion</param>
    /// <param name="settings">Settings for JSON serialization</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Enums are stored by name, so renaming an enum member breaks reading of existing JSON.
      jObject[_json_property_timeAggregationType] = this._timeAggregationType.ToString();

      jObject.AddCIMObjectProperty(_json_property_referenceTime, this._referenceTime, settings);

      jObject[_json_property_timeIntervalUnits] = this._timeIntervalUnits.ToString();

      // The third argument is the default value, presumably left out of the output when the field
      // equals it; it must match the field's initial value.
      jObject.AddValueProperty(_json_property_timeIntervalSize, this._timeIntervalSize, 0, settings);

      // Default true matches the field initializer for this flag.
      jObject.AddValueProperty(_json_property_calculateAutomaticTimeInterval, this._calculateAutomaticTimeInterval, true, settings);

      jObject.AddValueProperty(_json_property_trimIncompleteTimeInterval, this._trimIncompleteTimeInterval, false, settings);
    }

    /// <summary>
    /// Deserialize given JSON to a <see cref="CIMChartTimeBinningProperties"/> object
    /// </summary>
    /// <param name="jObject">Parent JSON object for conversion</param>
    /// <param name="settings">Settings for JSON deserialization</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Deserialization fills in only members present in the JSON; absent members keep their
      // current values, which are the field initializers on a new object.
      base.Deserialize(jObject, settings);

      jObject.TrySetEnumMember<ChartTimeAggregationType>(_json_property_timeAggregationType, ref this._timeAggregationType);

      jObject.TrySetCIMObjectMember<TimeInstant>(_json_property_referenceTime, ref this._referenceTime, settings);

      jObject.TrySetEnumMember<esriTimeUnits>(_json_property_timeIntervalUnits, ref this._timeIntervalUnits);

      jObject.TrySetSimpleMember<double>(_json_property_timeIntervalSize, ref this._timeIntervalSize);

      jObject.TrySetSimpleMember<bool>(_json_property_calculateAutomaticTimeInterval, ref this._calculateAutomaticTimeInterval);

      jObject.TrySetSimpleMember<bool>(_json_property_trimIncompleteTimeInterval, ref this._trimIncompleteTimeInterval);
    }

    /// <summary>
    /// Deserialize a JSON string to a <see cref="CIMChartTimeBinningProperties"/> object
    /// </summary>
    /// <param name="json">JSON being deserialized</param>
    /// <param name="settings">Settings for JSON deserialization</param>
    /// <returns>New <see cref="CIMChartTimeBinningProperties"/> object</returns>
    public static CIMChartTimeBinningProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartTimeBinningProperties>(json, settings);
    }

    /// <summary>
    /// Serialize a <see cref="CIMChartTimeBinningProperties"/> object to its JSON representation
    /// </summary>
    /// <param name="settings">Settings for JSON serialization</param>
    /// <returns>JSON string for the given <see cref="CIMChartTimeBinningProperties"/> object</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy of this <see cref="CIMChartTimeBinningProperties"/> object
    /// </summary>
    /// <returns>New <see cref="CIMChartTimeBinningProperties"/> object</returns>
    public CIMChartTimeBinningProperties Clone()
    {
      // The copy is made by a serialization round trip, so only serialized fields carry over.
      return ProJsonUtils.Clone<CIMChartTimeBinningProperties>(this);
    }

    #endregion
  }
}
