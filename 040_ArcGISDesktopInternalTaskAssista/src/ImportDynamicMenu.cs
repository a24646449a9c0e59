using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.TaskAssistant;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    /// <summary>
    /// local task files are subdivided into folders below a locale folder
    /// and the locale folder maps to the system CultureInfo.CurrentUICulture 
    /// when the system locale is not available, the two character ISO name is attempted
    /// if none of those are available, no files are displayed
    /// 
    /// when the menu is popped up, the system locale is determined
    /// the determined folder is searched for individual folders
    /// up to MAXDIRS file folders are shown in the menu 
    /// if more are present in a folder, "more..." is also shown.
    /// when "more..." is selected, a typed file dialog is shown as a browse dialog.
    /// </summary>
    internal class ImportDynamicMenu : DynamicMenu
    {
        private const int MAXDIRS = 10;

        public ImportDynamicMenu()
        {
            // Both delegates are created once and shared by every menu item. Each item supplies
            // its own folder path as the argument.
            _onImportTaskFolderDelegate = new ImportTaskFolderDelegate(ImportTranslatedTaskFromFolder);
            _onBrowseTaskFolderDelegate = new ImportTaskFolderDelegate(ImportFromBrowseFolder);
            imageFolderPath = @"TaskGroup16";
            imageMore = @"FolderOpenState16";
        }

        /// <summary>
        /// The menu is rebuilt on every popup. For "fr-CA", the "fr-CA" folder is tried first and
        /// then "fr", and if neither exists the menu gets no items.
        /// </summary>
        protected override void OnPopup()
        {
            CultureInfo cinfo = CultureInfo.CurrentUICulture;
            var localeName = cinfo.Name;
            var startPath = Path.Combine(TaskUtil.taskResourcesPath, localeName);
            if(Directory.Exists(startPath))
            {
                AddFilesToMenu(startPath);
                return;
            }

            localeName = cinfo.TwoLetterISOLanguageName;
            startPath = Path.Combine(TaskUtil.taskResourcesPath, localeName);
            if(Directory.Exists(startPath))
            {
                AddFilesToMenu(startPath);
                return;
            }
        }

        private void AddFilesToMenu(string localeFolder)
        {
            // This is re-checked because the folder can disappear between the popup lookup and the
            // enumeration.
            if(!Directory.Exists(localeFolder))
                return;

            try
            {
                var folders = Directory.GetDirectories(localeFolder);
                var folderCount = folders.Length;
                // The separator is added only when at least one subfolder exists.
                if(folderCount > 0)
                    AddSeparator();
                // add the first UP TO MAXDIRS subfolders from the localeName folder 
                // to the menu
                for(var i = 0; i < MAXDIRS && i < folderCount; i++)
                {
                    var folderPath = folders[i];
                    var leafName = Path.GetFileName(folderPath);
                    Add(leafName, imageFolderPath,
                        TaskAssistantRes.SystemTaskFileMenuItemTooltipHeading,
                        TaskAssistantRes.SystemTaskFileMenuItemTooltip, null, false, true, false, _onImportTaskFolderDelegate, folderPath);
                }

                // add more..., if there are more then MAXDIRS folders present
                if(folderCount > MAXDIRS)
                {
                    // The locale folder is passed so the browse dialog opens there.
                    Add(TaskAssistantRes.MoreMenuItem, imageMore,
                        TaskAssistantRes.MoreMenuItemTooltipHeading,
                        TaskAssistantRes.MoreMenuItemTooltip, null, false, true, false, _onBrowseTaskFolderDelegate, localeFolder);
                }
            }
            catch { }
        }

        // import a file from the sytem .tasks folders
        private Task ImportTranslatedTaskFromFolder(string folder)
        {
            // Nothing is imported unless the dialog returns OK with a file selected. Cancel, or OK
            // with an empty path, completes without importing.
            var fullPath = "";
            var vm = new ImportFileListViewModel(folder);
            DialogManager.ShowDialog(vm);
            if(vm.DialogResult == true)
            {
                fullPath = vm.FullSelectedFilePath;
            }
            if(string.IsNullOrEmpty(fullPath))
                return Task.CompletedTask;

            return TaskAssistantModule.Current.ImportTaskFile(fullPath, true);
        }

        // browse to import a task file from anywhere on the computer
        private Task ImportFromBrowseFolder(string folder)
        {
            // Only task files can be picked: one at a time, and in open mode rather than save
            // mode.
            var bp = new BrowseProjectFilter();
            bp.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_taskFiles"));

            var env = new BrowseEnvironment(bp);
            env.Title = TaskAssistantViewRes.ImportTaskFileCaption;
            env.InitialLocation = folder;
            env.IsMultipleSelect = false;
            env.IsSaveMode = false;
            var success = BrowseDialog.ShowDialog(env);
            // A dismissed dialog returns null or false, and both end the command without
            // importing.
            if(!success.HasValue || !success.Value)
                return Task.CompletedTask;

            var paths = env.SelectedItems;
            if(paths == null)
                return Task.CompletedTask;

            var item = paths.FirstOrDefault();
            var fullPath = item?.Path;
            return TaskAssistantModule.Current.ImportTaskFile(fullPath, true);
        }

        private delegate Task ImportTaskFolderDelegate(string folder);
        private ImportTaskFolderDelegate _onImportTaskFolderDelegate;
        private ImportTaskFolderDelegate _onBrowseTaskFolderDelegate;

        private string imageFolderPath;
        private string imageMore;
    }
}
