/*
 * Manages the OM control-point feature class. Static where clauses select rows by their integer
 * Type code, and one of them drives clearing ground control from the feature class at OutputPath.
 * While processing runs, the copy step prefers a feature class already in the project geodatabase
 * and otherwise falls back to the base copy. Control point types from the image model are mapped
 * to OM type codes. The output also exposes catalog metadata through ICatalogable, and deleting it
 * from disk does nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using ServiceContracts;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product.OM 
{
    internal class OMControlOutput : ControlOutput, ICatalogable 
    {
        /// <summary>
        /// Built on the "Type" field over the GCP, check point and manual tie point codes.
        /// ClearGroundControlInFeatureClassAsync uses this clause, so all three kinds are removed
        /// together.
        /// </summary>
        public static readonly string GcpOrCheckPointOrManualTiePointWhereClause =
            DatasetUtils.Instance.GetWhereClause<object>("Type", new List<object> {(int)ControlPointOMType.GCP, (int)ControlPointOMType.CheckPoint, (int)ControlPointOMType.ManualTiePoint}, false);
        /// <summary>
        /// Same field as above but without manual tie points, so it matches only ground control
        /// points and check points.
        /// </summary>
        public static readonly string GcpOrCheckPointWhereClause =
            DatasetUtils.Instance.GetWhereClause<object>("Type", new List<object> { (int)ControlPointOMType.GCP, (int)ControlPointOMType.CheckPoint }, false);

        /// <summary>
        /// nameof resolves to "Type", so the clause reads "Type = n", where n is the integer code
        /// of ManualTiePoint, on the same field as the two clauses above.
        /// </summary>
        public static readonly string ManualTiePointWhereClause =
            $"{nameof(ControlPointsFeatureClassDefinition.Type)} = {(int)ControlPointOMType.ManualTiePoint}";

        public const string RequireSync = "RequireSync";

        /// <summary>
        /// Catalog members carry JsonIgnore, so Newtonsoft leaves them out when serializing. They
        /// are recomputed from OutputName, Label and Type.
        /// </summary>
        [JsonIgnore]
        public CatalogableItemTypeEnum CatalogDatasetItemType => CatalogableItemTypeEnum.Control;

        [JsonIgnore] public string CatalogItemName => OutputName;

        [JsonIgnore] public string CatalogItemLabel => Label;

        /// <summary>
        /// The draw order is looked up from the product Type each time it is read.
        /// </summary>
        [JsonIgnore]
        public int DrawOrder => CatalogDatasetUtils.Instance.GetDrawOrder(Type);

        /// <summary>
        /// Builds, but does not run, a management.AppendControlPoints tool call. It passes the
        /// master table, then the new GCP or tie point table, an empty third argument, the tag
        /// field and the DEM path, and "#" leaves the last two parameters at their defaults.
        /// isAppendTP only changes the progress label.
        /// </summary>
        private GPToolInfo PrepareAppendControlPointsToolInfo(string masterCPsTblPath, string newGCPsOrTPsTblPath, string demPath, string tagFieldName = "", 
            bool isAppendTP = false)
        {
            var args = Geoprocessing.MakeValueArray(masterCPsTblPath, newGCPsOrTPsTblPath, "", tagFieldName, demPath, "#", "#");
            return new GPToolInfo(isAppendTP ? GeoprocessingLabels.AppendingTiePoints : GeoprocessingLabels.AppendingGCPs, 
                    "management.AppendControlPoints", ProjectWorkflowCategory.Processing, args);
        }

        public override Task ClearGroundControlInFeatureClassAsync()
        {
            // Deletes only the matching rows; features with other Type codes stay in the class.
            return DatasetUtils.Instance.RemoveFeaturesFromFgdbFeatureClassAsync(OutputPath, GcpOrCheckPointOrManualTiePointWhereClause);
        }

        protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            // While processing, an existing feature class named EntityName in the project data
            // geodatabase becomes OutputPath. It is reported as copied without running the base
            // copy.
            if (Drone2MapModule.Instance.D2MService.IsProcessing)
            {
                //frequent case when arcgc.exe is modifying the feature class in the project gdb, that we want to consume
                //rather than copying our best guess over top of that
                var controlPath = System.IO.Path.Combine(droneProject.ProjectDataGdbPath, EntityName);

                if (await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<FeatureClassDefinition>(controlPath))
                {
                    OutputPath = controlPath;
                    return true;
                }
            }
            // Reached when no processing is running or when that feature class does not exist yet.
            return await base.CopyToAsync(droneProject, overwrite, deleteSource);
        }

        /// <summary>
        /// Maps an image-model control type to the OM integer code. A null argument or any unlisted
        /// type falls back to the GCP code: for example, Mtp gives the ManualTiePoint code, and an
        /// unrecognized type gives the GCP code.
        /// </summary>
        public static int ControlTypeToOMControlTypeEnum(ControlPointType controlType)
        {
            if (controlType == null) return (int)ControlPointOMType.GCP;
            switch (controlType.Type)
            {
                case ControlType.CheckPoint:
                    return (int)ControlPointOMType.CheckPoint;
                case ControlType.Gcp:
                    return (int)ControlPointOMType.GCP;
                case ControlType.Mtp:
                    return (int)ControlPointOMType.ManualTiePoint;
                default:
                    return (int)ControlPointOMType.GCP;
            }
        }

        /// <summary>
        /// Overridden as a no-op, so removing this output leaves its data in place on disk.
        /// </summary>
        public override Task DeleteFromDiskAsync(IDroneProject project)
        {
            return Task.CompletedTask;
        }
    }
}
