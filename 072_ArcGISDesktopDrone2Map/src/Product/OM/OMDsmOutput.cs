/*
 * Represents the OM DSM raster as an output derived from the DSM point cloud product. It records
 * that single creation dependency and asks to be removed when that source goes away. It reports
 * dependencies as unsupported while SURE processing runs for the project. OM projects get a backup
 * folder under SurfaceReconResultsDirectory, and pyramids are not built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using FieldDescription = ArcGIS.Core.Data.DDL.FieldDescription;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMDsmOutput : DsmOutput, IDerivedOutput, IConditionalDependencyOutput, ICustomBackupDirectoryOutput
    {
        public override bool BuildPyramids => false;

        internal OMDsmOutput()
        {
            // One dependency set holding DSMPointCloud; the capacity of 1 matches its only entry.
            _depSet = new List<ProductDependencySet>(1)
            {
                new ProductDependencySet(ProjectProductTypeEnum.DSMPointCloud)
            };
            // OR-ing keeps any flags already set and adds ManagedInternalOutput and
            // ArchiveOnReset.
            Flags |= ProjectOutputFlags.ManagedInternalOutput | ProjectOutputFlags.ArchiveOnReset;
        }

        #region IDerivedOutput

        private readonly List<ProductDependencySet> _depSet;
        public virtual IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;
        /// <summary>
        /// True, unlike the OM DTM output, so this DSM is dropped together with its source.
        /// </summary>
        public bool RemoveOnSourceRemoved => true;
        public ProductDependencySet SourceDependencySet { get; protected set; }

        public bool ProjectSupportsDependencies(IDroneProject project)
        {
            // False for a null project, or while the workspace engine reports SURE processing for
            // it.
            return project != null && !Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project);
        }
        #endregion

        public string GetBackupDirectory(IDroneProject project)
        {
            // A non-OM project or a blank results directory gives an empty string rather than a
            // path.
            if (!(project is IOMDroneProject omProject) || string.IsNullOrWhiteSpace(omProject.SurfaceReconResultsDirectory))
                return string.Empty;

            // For a results directory R, this gives R\DSM\backup\tif.
            return Path.Combine(omProject.SurfaceReconResultsDirectory, "DSM", "backup", "tif");
        }
    }
}
