/*
 * Keeps default markers in the item cache in step with the project. The home folder connection,
 * the default geodatabase and the default toolbox are each flagged by comparing every item in the
 * matching container against the project's path. Each editable item gets a change notification.
 * Two helpers set or clear the OneDrive lock on the default file geodatabase.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Internal.SystemCore;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
    internal static class ProjectDefaultUtil
    {
        /// <summary>
        /// A OneDrive-hosted path is locked. Any other non-blank path passes an empty string
        /// instead, which is the same call ClearProtectCloudDriveDefaultGDB makes. A blank path
        /// changes nothing, and an exception from the check or the lock is swallowed.
        /// </summary>
        internal static void TryProtectCloudDriveDefaultGDB(string gdbPath)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();//No need to offload LockFGDB, it is light weight

            if (string.IsNullOrWhiteSpace(gdbPath))
                return;
            try
            {
                if (CloudDriveManager.IsOneDriveFile(gdbPath))
                    CoreModule.ProjectService.LockFGDB(gdbPath);
                else
                    CoreModule.ProjectService.LockFGDB(string.Empty);
            }
            catch { }
        }

        internal static void ClearProtectCloudDriveDefaultGDB()
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();//No need to offload LockFGDB, it is light weight

            try
            {
                CoreModule.ProjectService.LockFGDB(String.Empty);
            }
            catch { }
        }

        /// <summary>
        /// When bClosing is true no folder is flagged, so every folder connection is cleared.
        /// Example: home folder C:\Proj with connections C:\Proj and D:\Data gives true, then
        /// false. Only the C:\Proj match also updates the default folder parent.
        /// </summary>
        public static void UpdateDefaultFolder(Project project, bool bClosing = false)
        {
            String homeFolderPath = project.HomeFolderPath;
            // Without a FolderConnection container nothing is changed.
            if (ItemCacheFactory.Current.ExistsProjectItemContainer("FolderConnection")) 
            {
                foreach (Item item in ItemCacheFactory.Current.GetProjectItemContainer("FolderConnection"))
                {
                    IProjectItemEdit projEdit = item as IProjectItemEdit;
                    // Items that do not implement IProjectItemEdit are skipped and get no
                    // notification.
                    if (projEdit != null)
                    {
                        if (homeFolderPath.IsPathEqual(item.Path) && !bClosing)
                        {
                            projEdit.SetDefault(true);
                            ItemCacheFactory.Current.UpdateDefaultFolderParent(homeFolderPath);
                        }
                        else
                        {
                            projEdit.SetDefault(false);
                        }
                        ItemCacheFactory.Current.NotifyItemDefaultStatusChanaged(item);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as UpdateDefaultFolder, over the GDB container. The item whose path equals
        /// DefaultGeodatabasePath is flagged and all others are cleared, with a notification for
        /// each editable item.
        /// </summary>
        public static void UpdateDefaultGeodatabase(Project project)
        {
            String defaultGDB = project.DefaultGeodatabasePath;
            if (ItemCacheFactory.Current.ExistsProjectItemContainer("GDB"))
            {
                foreach (Item item in ItemCacheFactory.Current.GetProjectItemContainer("GDB"))
                {
                    IProjectItemEdit projEdit = item as IProjectItemEdit;
                    if (projEdit != null)
                    {
                        if (defaultGDB.IsPathEqual(item.Path))
                        {
                            projEdit.SetDefault(true);
                        }
                        else
                        {
                            projEdit.SetDefault(false);
                        }
                        ItemCacheFactory.Current.NotifyItemDefaultStatusChanaged(item);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern over the GP container, using DefaultToolboxPath. With no matching item,
        /// every toolbox ends up not default.
        /// </summary>
        public static void UpdateDefaultToolbox(Project project)
        {
            String defaultGP = project.DefaultToolboxPath;
            if (ItemCacheFactory.Current.ExistsProjectItemContainer("GP"))
            {
                foreach (Item item in ItemCacheFactory.Current.GetProjectItemContainer("GP"))
                {
                    IProjectItemEdit projEdit = item as IProjectItemEdit;
                    if (projEdit != null)
                    {
                        if (defaultGP.IsPathEqual(item.Path))
                        {
                            projEdit.SetDefault(true);
                        }
                        else
                        {
                            projEdit.SetDefault(false);
                        }
                        ItemCacheFactory.Current.NotifyItemDefaultStatusChanaged(item);
                    }
                }
            }
        }
    }
}
