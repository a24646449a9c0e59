/*
 * Reads and writes the saved user settings for catalog datasets: whether new layers are auto-added
 * to the local or web catalog dataset, the default dataset path for each type, and a shared
 * storage folder. Callers use one lazily created shared instance. To find a default path, the code
 * first asks the project for its own dataset of that type. If there is none, it falls back to the
 * saved setting, but only if that path still exists as a file geodatabase feature class. Each
 * setter changes one setting and saves at once.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service
{

    internal class CatalogDatasetSettingsUtils
    {
        #region Singleton

        /// <summary>
        /// Passing true makes the Lazy creation thread-safe, so several first calls to Instance at
        /// the same time all get the same object.
        /// </summary>
        private static readonly Lazy<CatalogDatasetSettingsUtils> _instance = new Lazy<CatalogDatasetSettingsUtils>(() => new CatalogDatasetSettingsUtils(),true);

        internal static CatalogDatasetSettingsUtils Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        #endregion

        #region Setting

        internal bool AutoAddLayersToLocalCatalogDataset
        {
            get { return Properties.Settings.Default.AutoAddLayersToLocalCatalogDataset; }
        }

        internal bool AutoAddLayersToWebCatalogDataset
        {
            get { return Properties.Settings.Default.AutoAddLayersToWebCatalogDataset; }
        }

        #endregion

        #region Catalog Dataset Path

        /// <summary>
        /// Get Default Catalog Dataset Path
        /// </summary>
        internal Task<string> GetDefaultCatalogDatasetAsync(IDroneProject project, CatalogDatasetTypeEnum type)
        {
            // Both the project lookup and the geodatabase existence check run inside this queued
            // task. Because the project is asked first, its own dataset always takes priority over
            // the user default. A null project skips straight to the saved settings.
            return QueuedTask.Run(async () =>
            {
                if (project != null)
                {
                    var pathInProject = await CatalogDatasetUtils.Instance.GetCatalogDatasetInProjectAsync(project,type);
                    if (!string.IsNullOrEmpty(pathInProject))
                    {
                        return pathInProject;
                    }
                }

                // A saved default is returned only if it is non-empty and still exists. A stale
                // path, or a type other than Local or Web, ends with an empty string.
                if(type == CatalogDatasetTypeEnum.Local)
                {
                    //Default CatalogDataset User Setting
                    if (!string.IsNullOrEmpty(Properties.Settings.Default.DefaultLocalCatalogDatasetPath) &&
                        await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<FeatureClassDefinition>(Properties.Settings.Default.DefaultLocalCatalogDatasetPath))
                    {
                        return Properties.Settings.Default.DefaultLocalCatalogDatasetPath;
                    }

                } else if(type == CatalogDatasetTypeEnum.Web)
                {
                    if (!string.IsNullOrEmpty(Properties.Settings.Default.DefaultWebCatalogDatasetPath) &&
                        await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<FeatureClassDefinition>(Properties.Settings.Default.DefaultWebCatalogDatasetPath))
                    {
                        return Properties.Settings.Default.DefaultWebCatalogDatasetPath;
                    }
                }
               
                return string.Empty;
            });
        }

        internal bool IsDefaultCatalogDataset(string path, CatalogDatasetTypeEnum type)
        {
            if(string.IsNullOrEmpty(path))
            {
                return false;
            }

            if (type == CatalogDatasetTypeEnum.Local)
            {
                // Lower-casing both sides makes the match ignore case, so a path saved as
                // C:\Data\a.gdb matches c:\data\A.gdb.
                return Properties.Settings.Default.DefaultLocalCatalogDatasetPath.ToLowerInvariant() == path.ToLowerInvariant();
            } else if (type == CatalogDatasetTypeEnum.Web)
            {
                return Properties.Settings.Default.DefaultWebCatalogDatasetPath.ToLowerInvariant() == path.ToLowerInvariant();
            }

            // A type other than Local or Web never counts as a default.
            return false;

        }

        internal void SetDefaultCatalogDataset(string path, CatalogDatasetTypeEnum type) 
        {
            // Any type other than Local writes the web setting. Save persists the change straight
            // away, so each call is its own write.
            if (type == CatalogDatasetTypeEnum.Local)
            {
                Properties.Settings.Default.DefaultLocalCatalogDatasetPath = path;
            } else
            {
                Properties.Settings.Default.DefaultWebCatalogDatasetPath = path;
            }
            
            Properties.Settings.Default.Save();
        }

        internal void SetAutoAddToCatalog(bool autoAdd, CatalogDatasetTypeEnum type)
        {
            if (type == CatalogDatasetTypeEnum.Local)
            {
                Properties.Settings.Default.AutoAddLayersToLocalCatalogDataset = autoAdd;
            }
            else
            {
                Properties.Settings.Default.AutoAddLayersToWebCatalogDataset = autoAdd;
            }
            Properties.Settings.Default.Save();
        }

        #endregion    
        	
        /// <summary>
        /// The value comes straight from the saved settings; nothing in this class changes it.
        /// </summary>
        internal string DefaultSharedStorageFolder
        {
            get
            {
                return Properties.Settings.Default.CatalogDatasetSharedStorageFolder;
            }
        }
    }


}
