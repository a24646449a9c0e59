/*
 * Defines the single multispectral project template. Its label and id are set at construction, it
 * reports pre-processing inputs as unsupported, and it offers only orthomosaic outputs. The one
 * instance is created on the first read of Instance and reused.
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
    /// Contains the project properties for the Multispectral Image Template
    /// </summary>
    internal class MultispectralTemplate : Drone2MapTemplate
    {
        #region Public Properties/Variables

        /// <summary>
        /// Always false, and JsonIgnore keeps it out of JSON output.
        /// </summary>
        [JsonIgnore]
        public override bool SupportsPreProcessingInputs { get => false; }

        #endregion


        /// <summary>
        /// Singleton
        /// </summary>
        private static MultispectralTemplate _instance;
        private MultispectralTemplate()
        {
            Label = Strings.MultispectralTemplate;
            Id = "Multispectral";
        }

        /// <summary>
        /// Takes only the Orthomosaics entries from the shared output list, so no other product
        /// type appears for this template.
        /// </summary>
        protected override void LoadOutputs()
        {
            // load Orthomosaic
            var all = TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.Orthomosaics);
            _outputs.AddRange(all);
        }

        /// <summary>
        /// Returns single instance of MultispectralTemplate
        /// </summary>
        public static MultispectralTemplate Instance
        {
            get
            {
                // Null on first access triggers creation; later reads return the cached template.
                return _instance ?? (_instance = new MultispectralTemplate());
            }
        }
    }
}
