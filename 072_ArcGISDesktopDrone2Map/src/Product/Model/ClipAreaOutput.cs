/*
 * Holds the user-drawn clip polygon as a feature class in the project geodatabase, under a
 * sanitized fixed name. Copying it into a project points OutputPath at that geodatabase, copies
 * the source there, and then tags the output with a new clip_id. ContourOutput looks up an output
 * of this type and passes its OutputPath to the contour tool as the workspace environment.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection.Metadata;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows;
#pragma warning disable CS8604 // Possible null reference argument.
namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal class ClipAreaOutput : UserCreatedGeometryOutputBase<Polygon>
    {
        public const string ClipId = "clip_id";
        
        /// <summary>
        /// The polygon is kept as the feature class's own geometry, not in a data field.
        /// </summary>
        public override bool UseDataFieldForGeometryStorage => false;
        
        public override string OutputName =>
            DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(
                Properties.OutputProjectGdbNames.ClipArea);
        
        #region ctors

        internal ClipAreaOutput()
        {
            Type = ProjectProductTypeEnum.ClipArea;
            LayerOrderDefault = 0;            
        }
        #endregion
        protected async override Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            if (droneProject == null)
            {
                return false;
            }
            // OutputPath is set first because it is the target handed to the copy below. The name
            // is fixed, so each copy into the same project lands at the same path.
            this.OutputPath = Path.Combine(droneProject.ProjectDataGdbPath, OutputName);
            
            if (!await CopySourceOutputFileAsync(droneProject, OutputPath))
            {
                return false;
            }

            // A new GUID is made on each successful copy, so repeated copies get different ids. A
            // failed copy adds none.
            AddProperty(ClipId, Guid.NewGuid().ToString());

            return true;
        }

        /// <summary>
        /// Gives the same sanitized geodatabase name as OutputName.
        /// </summary>
        public override string EntityName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(Properties.OutputProjectGdbNames.ClipArea);
    }
}
