using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ArcGIS.Core.Internal.CIM.NAXSerialize;

namespace ArcGIS.Core.CIM
{
    #region NetworkTravelModeParameterValue

    /// <summary>
    /// A specialization of a DataAttribute for use as an attribute of the travel mode for discovering accessibility relationships between origins and destinations.
    /// </summary>
    [DataContract]
    public sealed class NetworkTravelModeParameterValue
    {
        /// <summary>
        /// Creates a default instance of NetworkTravelModeParameterValue.
        /// </summary>
        public NetworkTravelModeParameterValue() { }

        /// <summary>
        /// Creates an instance of NetworkTravelModeParameterValue.
        /// </summary>
        public NetworkTravelModeParameterValue(string attributeName, string parameterName, object value = null)
        {
            AttributeName = attributeName;
            ParameterName = parameterName;
            Value = value;
        }

        /// <summary>
        /// Returns a JSON string representing an instance of NetworkTravelModeParameterValue that will be used to specify the a travel mode.
        /// </summary>
        public override string ToString() => ToJson();

        /// <summary>
        /// Gets or sets the name of the attribute that this parameter value applies to.
        /// </summary>
        [DataMember(Name = "attributeName", Order = 0, IsRequired = false, EmitDefaultValue = true)]
        public string AttributeName { get; set; }

        /// <summary>
        /// Gets or sets the name of the parameter on the attribute.
        /// </summary>
        [DataMember(Name = "parameterName", Order = 1, IsRequired = false, EmitDefaultValue = true)]
        public string ParameterName { get; set; }

        /// <summary>
        /// Backing field shared by Value and SerializeValue; only SerializeValue filters null-like
        /// values.
        /// </summary>
        private object _value;

        /// <summary>
        /// Gets or sets the value of the parameter.
        /// </summary>
        public object Value
        {
            // Returns whatever was set, including values the serializer treats as null.
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the parameter for serialization.
        /// </summary>
        [DataMember(Name = "value", Order = 2, IsRequired = false, EmitDefaultValue = true)]
        public object SerializeValue
        {
            // Null-like parameter values are emitted as JSON null so the serialized form has a
            // single null.
            get
            {
                return VariantSerializer.IsParameterValueNull(_value) ? null : _value;
            }
            set
            {
                // Incoming null-like values are stored as real null, so reading Value after
                // deserialization never gives a null marker.
                if (VariantSerializer.IsParameterValueNull(value))
                {
                    value = null;
                }
                _value = value;
            }
        }

        /// <summary>
        /// Deserializes a NetworkTravelModeParameterValue out of JSON.
        /// </summary>
        /// <param name="json">The JSON string.</param>
        /// <returns>A NetworkTravelModeParameterValue object.</returns>
        public static NetworkTravelModeParameterValue FromJson(string json)
        {
            return DataContractJsonSerializerUtils.Deserialize<NetworkTravelModeParameterValue>(json);
        }

        /// <summary>
        /// Serializes a NetworkTravelModeParameterValue to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            return DataContractJsonSerializerUtils.Serialize(this);
        }

        /// <inheritdoc cref="TryConvertToPropertyValue(object,VarEnum,out object)"/>
        public static object ConvertToPropertyValue(object sourceValue, VarEnum varTypeEnumValue)
        {
            // Falls back to the unconverted source value when conversion fails, so the caller
            // cannot tell success from failure; use the Try form for that.
            object propertyValue = sourceValue;
            if (TryConvertToPropertyValue(sourceValue, varTypeEnumValue, out var value))
            {
                propertyValue = value;
            }
            return propertyValue;
        }

        /// <summary>
        /// Converts the source value to a value that can be set to NAOptions/TravelMode property.
        /// </summary>
        /// <param name="sourceValue">Value to be converted.</param>
        /// <param name="varTypeEnumValue">The data type of sourceValue.</param>
        /// <param name="propertyValue">The resulting value that can be assigned to NAOptions/TravelMode property.
        /// Do not assume the type of property value as byte[] can be converted to any other type.</param>
        /// <returns>Returns true if conversion is successful, otherwise false.</returns>
        public static bool TryConvertToPropertyValue(object sourceValue, VarEnum varTypeEnumValue,
            out object propertyValue)
        {
            // Same conversion as the serialize path, differing only in the usage type passed.
            bool isConverted = TryConvertToValueInternal(sourceValue, varTypeEnumValue, VariantUsageType.Property,
                out var variantValue);

            propertyValue = variantValue;
            return isConverted;
        }

        /// <inheritdoc cref="TryConvertToSerializeValue(object,VarEnum,out object)"/>
        public static object ConvertToSerializeValue(object sourceValue, VarEnum varTypeEnumValue)
        {
            // On failure the source value is returned unchanged.
            object serializeValue = sourceValue;
            if (TryConvertToSerializeValue(sourceValue, varTypeEnumValue, out var value))
            {
                serializeValue = value;
            }
            return serializeValue;
        }

        /// <summary>
        /// Coverts the value obtained from NAOptions/TravelMode property to a value that is serializable.
        /// </summary>
        /// <param name="sourceValue">Value to be converted.</param>
        /// <param name="varTypeEnumValue">The data type of sourceValue.</param>
        /// <param name="serializeValue">The resulting value that is serializable.</param>
        /// <returns>Returns true if conversion is successful, otherwise false.</returns>
        public static bool TryConvertToSerializeValue(object sourceValue, VarEnum varTypeEnumValue,
            out object serializeValue)
        {
            bool isConverted = TryConvertToValueInternal(sourceValue, varTypeEnumValue, VariantUsageType.Serialize,
                out var variantValue);

            serializeValue = variantValue;
            return isConverted;
        }

        /// <summary>
        /// The converted value starts as the source, so a failed conversion returns the input
        /// rather than null.
        /// </summary>
        private static bool TryConvertToValueInternal(object sourceValue, VarEnum varTypeEnumValue,
            VariantUsageType usageTypeEnumValue, out object convertedValue)
        {
            convertedValue = sourceValue;
            // Always converts with the JSON format and writes date-times as millisecond offsets
            // from the epoch, so both directions agree on date values.
            if (VariantSerializer.ConvertValue(sourceValue, out object outputValue, varTypeEnumValue, usageTypeEnumValue,
                    VariantFormatType.Json, VariantOverrideTypes.DateTimeAsEpochOffsetMilliseconds))
            {
                convertedValue = outputValue;
                return true;
            }
            return false;
        }
    }

    #endregion NetworkTravelModeParameterValue

    #region NetworkTravelMode

    /// <summary>
    /// A description of a way of moving between locations on a network.
    /// </summary>
    [DataContract]
    public sealed class NetworkTravelMode
    {
        /// <summary>
        /// Returns a JSON string representing an instance of NetworkTravelMode that will be used to specify the a travel mode.
        /// </summary>
        public override string ToString() => ToJson();

        /// <summary>
        /// Gets or sets the textual identifier for the travel mode.
        /// </summary>
        [DataMember(Name = "name", Order = 0, IsRequired = false, EmitDefaultValue = true)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of travel mode.
        /// </summary>
        [DataMember(Name = "type", Order = 1, IsRequired = false, EmitDefaultValue = true)]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the details about the travel mode.
        /// </summary>
        [DataMember(Name = "description", Order = 2, IsRequired = false, EmitDefaultValue = true)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the impedance attribute name associated with this travel mode.
        /// </summary>
        [DataMember(Name = "impedanceAttributeName", Order = 3, IsRequired = false, EmitDefaultValue = true)]
        public string ImpedanceAttributeName { get; set; }

        /// <summary>
        /// Gets or sets the time attribute name associated with this travel mode.
        /// </summary>
        [DataMember(Name = "timeAttributeName", Order = 4, IsRequired = false, EmitDefaultValue = true)]
        public string TimeAttributeName { get; set; }

        /// <summary>
        /// Gets or sets the distance attribute name associated with this travel mode.
        /// </summary>
        [DataMember(Name = "distanceAttributeName", Order = 5, IsRequired = false, EmitDefaultValue = true)]
        public string DistanceAttributeName { get; set; }

        /// <summary>
        /// Gets or sets the restriction attribute names (all of the restriction attributes that this travel mode implements).
        /// </summary>
        [DataMember(Name = "restrictionAttributeNames", Order = 6, IsRequired = false, EmitDefaultValue = true)]
        public string[] RestrictionAttributeNames { get; set; }

        /// <summary>
        /// Gets or sets the parameter values for attributes (all of the non-system attributes with non-null parameter values for this travel mode).
        /// </summary>
        [DataMember(Name = "attributeParameterValues", Order = 7, IsRequired = false, EmitDefaultValue = true)]
        public NetworkTravelModeParameterValue[] AttributeParameterValues { get; set; }

        /// <summary>
        /// Gets or sets the value of UsesHierarchy for this travel mode.
        /// </summary>
        [DataMember(Name = "useHierarchy", Order = 8, IsRequired = false, EmitDefaultValue = true)]
        public bool UseHierarchy { get; set; }

        /// <summary>
        /// Gets or sets the U-Turn policy (restrictions) associated with this travel mode.
        /// </summary>
        public esriNetworkForwardStarBacktrack RestrictUTurns { get; set; }

        /// <summary>
        /// Gets or sets the U-Turn policy (restrictions) associated with this travel mode for serialization.
        /// </summary>
        [DataMember(Name = "uturnAtJunctions", Order = 9, IsRequired = false, EmitDefaultValue = true)]
        public string RestrictUTurnsString
        {
            // The enum is stored by member name; renaming a member changes the JSON.
            get { return RestrictUTurns.ToString(); }
            // Parsing ignores case; an unknown or missing name leaves the enum's default (zero)
            // value, not an error.
            set { Enum.TryParse<esriNetworkForwardStarBacktrack>(value, true, out esriNetworkForwardStarBacktrack esri_restricturns); RestrictUTurns = esri_restricturns; }
        }

        /// <summary>
        /// Gets or sets the accuracy of linear measurement from which INetworkAnalysisExtResult's output geometry is derived.
        /// </summary>
        [DataMember(Name = "simplificationTolerance", Order = 10, IsRequired = false, EmitDefaultValue = true)]
        public double? OutputGeometryPrecision { get; set; }

        /// <summary>
        /// Gets or sets the unit of linear measurement used when calculating output geometry.
        /// </summary>
        public esriUnits OutputGeometryPrecisionUnits { get; set; }

        /// <summary>
        /// Gets or sets the unit of linear measurement used when calculating output geometry.
        /// </summary>
        [DataMember(Name = "simplificationToleranceUnits", Order = 11, IsRequired = false, EmitDefaultValue = true)]
        public string OutputGeometryPrecisionUnitsString
        {
            get
            {
                // Stored by enum member name, like the U-turn policy.
                return OutputGeometryPrecisionUnits.ToString();
            }
            // Case-insensitive parse; an unknown or missing name falls back to the enum's default
            // value.
            set { Enum.TryParse<esriUnits>(value, true, out esriUnits esri_unit); OutputGeometryPrecisionUnits = esri_unit; }
        }

        /// <summary>
        /// Deserializes a NetworkTravelMode out of JSON.
        /// </summary>
        /// <param name="json">The JSON string.</param>
        /// <returns>A NetworkTravelMode object.</returns>
        public static NetworkTravelMode FromJson(string json)
        {
            // Members missing from the JSON keep their defaults since none is required.
            return DataContractJsonSerializerUtils.Deserialize<NetworkTravelMode>(json);
        }

        /// <summary>
        /// Serializes a NetworkTravelMode to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            return DataContractJsonSerializerUtils.Serialize(this);
        }
    }

    #endregion NetworkTravelMode
}
