/*
 * Represents the OM DTM raster as derived from the DSM point cloud product, like the OM DSM
 * output. Unlike that output, it carries DisableDependencies and stays when its source is removed.
 * OM projects get a backup folder under SurfaceReconResultsDirectory, and pyramids are not built.
 */
using System;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using System.Collections.Immutable;
using ArcGIS.Desktop.Drone2Map.FileSystem;

namespace ArcGIS.Desktop.Drone2Map.Product.OM 
{
    internal class OMDtmOutput : DtmOutput, IDerivedOutput, ICustomBackupDirectoryOutput
    {
        internal OMDtmOutput()
        {
            _depSet = new List<ProductDependencySet>(1)
            {
                new ProductDependencySet(ProjectProductTypeEnum.DSMPointCloud)
            };
            // OR-ing keeps flags already set; DisableDependencies is where this output differs
            // from the DSM output's ArchiveOnReset.
            Flags |= ProjectOutputFlags.ManagedInternalOutput | ProjectOutputFlags.DisableDependencies;
        }

        public override bool BuildPyramids => false;

        #region IDerivedOutput

        private readonly List<ProductDependencySet> _depSet;
        public virtual IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;
        public ProductDependencySet SourceDependencySet { get; protected set; }
        /// <summary>
        /// False, so removing the source point cloud does not remove this DTM.
        /// </summary>
        public bool RemoveOnSourceRemoved => false;

        #endregion

        public string GetBackupDirectory(IDroneProject project)
        {
            // A non-OM project or a blank results directory gives an empty string.
            if (!(project is IOMDroneProject omProject) || string.IsNullOrWhiteSpace(omProject.SurfaceReconResultsDirectory))
                return string.Empty;

            // For a results directory R, this gives R\DTM\backup\tif, parallel to the DSM's backup
            // folder.
            return Path.Combine(omProject.SurfaceReconResultsDirectory, "DTM", "backup", "tif");
        }
    }
}
