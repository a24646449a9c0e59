using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Geolocation.Model
{
    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    internal enum LatitudeReferenceEnum
    {
        North,
        South
    }

    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    internal enum LongitudeReferenceEnum
    {
        East,
        West
    }

    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    internal enum AltitudeReferenceEnum
    {
        AboveSeaLevel,
        BelowSeaLevel
    }

    /// <summary>
    /// The hemisphere that the images' latitudes lie in.
    /// </summary>
    internal class LatitudeReference
    {
        [JsonConstructor]
        public LatitudeReference(LatitudeReferenceEnum value)
        {
            Value = value;
        }

        [JsonProperty("value")]
        public LatitudeReferenceEnum Value { get; set; }

        /// <summary>-1 for the southern hemisphere, else 1.</summary>
        [JsonIgnore]
        public int Sign => Value == LatitudeReferenceEnum.South ? -1 : 1;
    }

    /// <summary>
    /// The hemisphere that the images' longitudes lie in.
    /// </summary>
    internal class LongitudeReference
    {
        [JsonConstructor]
        public LongitudeReference(LongitudeReferenceEnum value)
        {
            Value = value;
        }

        [JsonProperty("value")]
        public LongitudeReferenceEnum Value { get; set; }

        /// <summary>-1 for the western hemisphere, else 1.</summary>
        [JsonIgnore]
        public int Sign => Value == LongitudeReferenceEnum.West ? -1 : 1;
    }

    /// <summary>
    /// Whether the images' altitudes lie above or below sea level.
    /// </summary>
    internal class AltitudeReference
    {
        [JsonConstructor]
        public AltitudeReference(AltitudeReferenceEnum value)
        {
            Value = value;
        }

        [JsonProperty("value")]
        public AltitudeReferenceEnum Value { get; set; }

        /// <summary>-1 below sea level, else 1.</summary>
        [JsonIgnore]
        public int Sign => Value == AltitudeReferenceEnum.BelowSeaLevel ? -1 : 1;
    }

    /// <summary>
    /// The metadata tag that the images' altitudes are read from.
    /// </summary>
    internal class GpsZFileSource
    {
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
