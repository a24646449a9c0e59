/*
 * Defines the single inspection project template. On construction it sets its label, id and
 * inspection flag and appends three example-usage messages. Its outputs are limited to image
 * viewing and image annotation. The one instance is built on the first read of Instance and reused
 * afterwards.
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
    /// Contains the project properties for the Inspection Template
    /// </summary>
    internal class InspectionTemplate : Drone2MapTemplate
    {
        #region Public Properties/Variables

        #endregion



        /// <summary>
        /// Singleton
        /// </summary>
        private static InspectionTemplate _instance;
        /// <summary>
        /// Private so that the only way to get an instance is through Instance.
        /// </summary>
        private InspectionTemplate()
        {
            Label = Strings.InspectionTemplate;
            Id = "Inspection";
            IsInspectionTemplate = true;
            _exampleUsage.Add(Messages.InspectInfrastructure);
            _exampleUsage.Add(Messages.ViewDroneImagery);
            _exampleUsage.Add(Messages.QuicklyViewImagery);

        }

        /// <summary>
        /// Keeps each entry of TemplateOutputInfo.OutputInfos whose type is ImageViewer or
        /// AnnotateImages, in list order; every other output type is left out.
        /// </summary>
        protected override void LoadOutputs()
        {
            // load ImageViewer and AnnotateImages outputs
            var all = TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.ImageViewer || x.Type == TemplateOutputInfoEnum.AnnotateImages);
            _outputs.AddRange(all);
        }

        /// <summary>
        /// Returns single instance of InspectionTemplate
        /// </summary>
        public static InspectionTemplate Instance
        {
            get
            {
                // Builds the template on first access and returns the same object on every later
                // read.
                return _instance ?? (_instance = new InspectionTemplate());
            }
        }
    }
}
