/*
 * Defines the single thermal project template. Its label and id are set at construction, it
 * reports pre-processing inputs as unsupported, and it loads only orthomosaic outputs, as
 * MultispectralTemplate does.
 */
using ArcGIS.Desktop.Drone2Map.Properties;
using Newtonsoft.Json;
using System.Collections.Generic;

using System;
using System.Linq;
using Messages = ArcGIS.Desktop.Drone2Map.Properties.Messages;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
    /// <summary>
    /// Contains the project properties for the Thermal Map Template
    /// </summary>
    internal class ThermalTemplate : Drone2MapTemplate
    {
        #region Public Properties/Variables

        /// <summary>
        /// Fixed at false; JsonIgnore keeps it out of JSON output.
        /// </summary>
        [JsonIgnore]
        public override bool SupportsPreProcessingInputs { get => false; }

        #endregion

        /// <summary>
        /// Singleton
        /// </summary>
        private static ThermalTemplate _instance;
        private ThermalTemplate() {
            Label = Strings.ThermalTemplate;
            Id = "Thermal";
        }


        /// <summary>
        /// Filters the shared output list down to Orthomosaics entries only.
        /// </summary>
        protected override void LoadOutputs()
        {
            // load Orthomosaic
            var all = TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.Orthomosaics);
            _outputs.AddRange(all);
        }

        /// <summary>
        /// Returns single instance of ThermalTemplate
        /// </summary>
        public static ThermalTemplate Instance
        {
            get
            {
                // The first read creates the template; later reads return the cached one.
                return _instance ?? (_instance = new ThermalTemplate());
            }
        }
    }
}
