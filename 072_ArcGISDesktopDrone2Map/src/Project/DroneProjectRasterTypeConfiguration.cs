using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Drone2Map.RadiometricCalibration;
using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// Represents a drone project's raster type configurations' saved values.
    /// </summary>
    internal class DroneProjectRasterTypeConfiguration
    {
        /// <summary>
        /// Starts at UseConfig, so a configuration saved without a "qty" value keeps that default.
        /// </summary>
        private RadiometricQuantityTypeEnum _radiometricQuantityType = RadiometricQuantityTypeEnum.UseConfig;

        /// <summary>
        /// Gets or sets the radiometric quantity type.
        /// </summary>
        [JsonProperty("qty")]
        [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
        public RadiometricQuantityTypeEnum RadiometricQuantityType
        {
            get { return _radiometricQuantityType; }
            set
            {
                _radiometricQuantityType = value;
            }
        }

        /// <summary>
        /// Gets or sets the JSON containing the panel reflectance factors.
        /// </summary>
        [JsonProperty("bands")]
        public string PanelReflectanceFactorsJSON { get; set; }

        /// <summary>
        /// Gets the panel reflectance factors as a string.
        /// </summary>
        [JsonIgnore]
        public string PanelReflectanceFactors
        {
            get
            {
                // Null or empty JSON gives an empty string instead of failing in the deserializer.
                if (string.IsNullOrEmpty(PanelReflectanceFactorsJSON))
                {
                    return string.Empty;
                }

                string val = string.Empty;
                // The JSON is parsed again on every read, so callers that read this often pay that
                // cost each time.
                List<PanelReflectanceFactor> panelReflectors = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PanelReflectanceFactor>>(PanelReflectanceFactorsJSON);
                foreach (PanelReflectanceFactor panelRefl in panelReflectors)
                {
                    val += panelRefl.ToString() + ", ";
                }

                // Removes the ", " left after the last factor. For example, two factors A and B
                // build "A, B, ", which becomes "A, B".
                return val.TrimEnd(' ', ',');
            }
        }
    }
}
