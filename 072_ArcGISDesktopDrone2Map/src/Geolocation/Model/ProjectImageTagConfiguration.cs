using System;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Geolocation.Model
{
    /// <summary>
    /// How a project reads its images' GPS tags: the hemispheres of the latitudes and longitudes,
    /// whether the altitudes lie above or below sea level, and the tag the altitude comes from. A
    /// project takes it from its first valid image and applies it to every image added.
    /// </summary>
    internal class ProjectImageTagConfiguration
    {
        [JsonProperty("latRef")]
        public LatitudeReference LatitudeReference { get; set; } = new LatitudeReference(LatitudeReferenceEnum.North);

        [JsonProperty("lonRef")]
        public LongitudeReference LongitudeReference { get; set; } = new LongitudeReference(LongitudeReferenceEnum.East);

        [JsonProperty("altRef")]
        public AltitudeReference AltitudeReference { get; set; } = new AltitudeReference(AltitudeReferenceEnum.AboveSeaLevel);

        [JsonProperty("zSrc")]
        public GpsZFileSource GpsZFileSource { get; set; } = new GpsZFileSource();

        /// <summary>
        /// Gives the image's latitude, longitude and altitude the signs of the configured hemispheres
        /// and sea level reference. Values that already carry a sign keep it unless
        /// <paramref name="overrideSignedValues"/> is true.
        /// </summary>
        public void ApplyConfigurationToImage(ImageInfo image, bool overrideSignedValues)
        {
            if (image == null)
                return;

            image.Latitude = Apply(image.Latitude, LatitudeReference?.Sign ?? 1, overrideSignedValues);
            image.Longitude = Apply(image.Longitude, LongitudeReference?.Sign ?? 1, overrideSignedValues);
            image.Altitude = Apply(image.Altitude, AltitudeReference?.Sign ?? 1, overrideSignedValues);
        }

        private static double Apply(double value, int sign, bool overrideSignedValues)
        {
            if (double.IsNaN(value))
                return value;
            if (value < 0 && !overrideSignedValues)
                return value;
            return Math.Abs(value) * sign;
        }
    }
}
