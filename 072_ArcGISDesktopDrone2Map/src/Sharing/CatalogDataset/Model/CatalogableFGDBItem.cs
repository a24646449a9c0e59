/*
 * Names and locates a catalog item whose data lives in a file geodatabase.
 * CatalogDatasetService.UseUpdatedCatalogPathFormat switches between two layouts: one named after
 * the current catalog and one named after the project. ItemPath picks the local storage folder
 * first, then the shared storage folder, and falls back to the output's own path.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal class CatalogableFGDBItem : CatalogableProjectItem, ICatalogableItem
    {
        public override string ItemName
        {
            get
            {
                string name;
                if (CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat(_project))
                {
                    // In the updated format, a geodatabase entity's name is returned unchanged,
                    // without the project prefix or sanitizing.
                    var entity = _defaultOutput as IProjectDataGdbEntity;
                    if (entity != null) return entity.EntityName;
                }
                name = Path.GetFileNameWithoutExtension(_defaultOutput?.OutputPath);
                // Worked case: project "Site1" with output path "C:\out\Trees.tif" gives "Trees",
                // then "Site1_Trees". A null OutputPath makes name null, and StartsWith then
                // throws.
                if (!name.StartsWith(_project.Name))
                    name = _project.Name + "_" + name;
                // The format flag passed to sanitizing is read with a null project, not with
                // _project as above.
                name = DatasetUtils.Instance.SanitizeFeatureClassName(name, CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat(null), string.Empty);
                return name;
            }
        }

        public override string ItemPath
        {
            get
            {
                return GetPath();
            }
        }

        public override string ItemTitle
        {
            get
            {
                return SanitizedProjectName + "_" + ItemName;
            }
        }

        /// <summary>
        /// The local folder wins over the shared folder whenever both are set.
        /// </summary>
        private string GetPath()
        {
            if (!String.IsNullOrEmpty(LocalStorageFolder))
            {
                return Path.Combine(LocalStorageFolder, RelativeLocalStoragePath);
            }
            if (!String.IsNullOrEmpty(SharedStorageFolder))
            {
                return Path.Combine(SharedStorageFolder, RelativeSharedStoragePath);
            }
            return _defaultOutput.OutputPath;
        }

        public string RelativeLocalStoragePath
        {
            get
            {
                // With catalog "Cat1" and item "Site1_Trees" this gives "Cat1.gdb\Site1_Trees";
                // the older layout gives "Site1\Site1.gdb\Site1_Trees".
                if (CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat(null))
                {
                    return Path.Combine(CatalogDatasetService.Instance.CurrentCatalog.Name + ".gdb", ItemName);
                }
                return Path.Combine(ProjectName, ProjectName + ".gdb", ItemName);
            }
        }

        public override string RelativeSharedStoragePath
        {
            get
            {
                // Unlike the local path, the updated shared path keeps the project folder in front
                // of the catalog geodatabase.
                if (CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat(null))
                {
                    return Path.Combine(ProjectName, CatalogDatasetService.Instance.CurrentCatalog.Name + ".gdb", ItemName);
                }
                return Path.Combine(ProjectName, ProjectName + ".gdb", ItemName);
            }
        }

        /// <summary>
        /// Set from outside; when non-empty it decides ItemPath over SharedStorageFolder.
        /// </summary>
        public string LocalStorageFolder { get; set; }

        public CatalogableFGDBItem(IDroneProject project, IList<IProjectOutput> outputs) : base(project, outputs)
        {
        }
    }
}
