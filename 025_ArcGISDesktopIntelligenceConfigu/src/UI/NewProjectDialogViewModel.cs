/*
 * Backs the create-project dialog: it loads the default location, folder, project, geodatabase and
 * toolbox names, keeps the derived names in step as the project name changes, and validates the
 * choices before accepting them. The Create command uses CanInvokeCreate's quick text checks as
 * its can-execute test. When run, it checks in turn that the location can be created, that the
 * path fits in 260 characters, and that no .aprx, .gdb or .tbx of that name already exists at the
 * target. DialogResult is set to true only when all of these pass. Every target path is Location,
 * plus CreateFolderName when CreateProjectFolder is set, plus FixProjectName() and an extension.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
    internal sealed class NewProjectDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Upper bound on the length of the full .aprx path checked in IsNameValid.
        /// </summary>
        private const int MAX_PATH = 260;
        private bool _isEnabled;
        private RelayCommand _createCmd;
        private string _title;
        private bool? _dialogResult;

        public bool CreateProjectFolder { get; set; } = true;

        public NewProjectDialogViewModel()
        {
            this.Title = Resources.ProjectCreateProject;

            // An empty template name asks ProjectUtil for the plain defaults.
            LoadDefaultProjectOptions("");

            // The second lambda is the command's can-execute test.
            this._createCmd = new RelayCommand(() => InvokeCreateProjectCmd(), () => CanInvokeCreate());

            this.IsEnabled = CanInvokeCreate();
        }

        private void LoadDefaultProjectOptions(string templateName)
        {
            var settings = new CreateProjectSettings() { Name = templateName };

            ProjectDefaultNames = ProjectUtil.GetProjectOptionDefaults(settings);
            this.Location = ProjectDefaultNames.LocationPath;
            CreateProjectFolder = ProjectDefaultNames.CreateSubfolder;
            CreateFolderName = ProjectDefaultNames.CreateFolderName;
            // The ProjectName setter overwrites CreateFolderName with the default project name and
            // may derive .gdb and .tbx names from the flags' earlier values; the steps below then
            // set the flags and replace those names with the stored defaults.
            this.ProjectName = ProjectDefaultNames.DefaultProjectName;

            CreateDefaultGDBName = ProjectDefaultNames.CreateDefaultGDB;
            this.DefaultGeodatabaseName = ProjectDefaultNames.DefaultGDBName;
            CreateDefaultToolboxName = ProjectDefaultNames.CreateDefaultToolbox;
            this.DefaultToolboxName = ProjectDefaultNames.DefaultToolboxName;
        }

        public bool CanInvokeCreate()
        {
            // These are text checks only; length, existence and write access are left to
            // InvokeCreateProjectCmd. Example: a folder name of "My:Proj" or " Roads" fails.
            if (string.IsNullOrEmpty(CreateFolderName))
                return false;

            //these are invalid file system characters
            if (Regex.IsMatch(CreateFolderName, @"[<>:""/|?*\\]"))
                return false;

            //can't end or start with a whitespace
            if (CreateFolderName.EndsWith(" ") || CreateFolderName.StartsWith(" "))
                return false;

            if (string.IsNullOrEmpty(Location))
                return false;

            //can't end or start with a whitespace
            if (Location.EndsWith(" ") || Location.StartsWith(" "))
                return false;

            return true;
        }

        private void InvokeCreateProjectCmd()
        {
            // The checks run in this order and stop at the first failure, each showing its own
            // error message and leaving DialogResult unset.
            if (!IsLocationValid())
            {
                DialogManager.ShowMessageBox(Resources.CreateProjectDialog_InvalidLocationMessage, Resources.CreateProjectDialog_CannotCreateProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (!IsNameValid())
            {
                DialogManager.ShowMessageBox(Resources.CreateProjectDialog_InvalidNameMessage, Resources.CreateProjectDialog_CannotCreateProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (!IsNameAvailable())
            {
                DialogManager.ShowMessageBox(Resources.CreateProjectDialog_FilenameExistsMessage, Resources.CreateProjectDialog_CannotCreateProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (!IsGdbNameAvailable())
            {
                DialogManager.ShowMessageBox(string.Format(Resources.CreateProjectDialog_GdbFilenameExistsMessage, GetGdbPath()), Resources.CreateProjectDialog_CannotCreateProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (!IsTbxNameAvailable())
            {
                DialogManager.ShowMessageBox(string.Format(Resources.CreateProjectDialog_TbxFilenameExistsMessage, GetTbxPath()), Resources.CreateProjectDialog_CannotCreateProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);               
                return;
            }

            // This is reached only after every check passes; the change is published through
            // SetProperty.
            this.DialogResult = true;
        }

        public System.Windows.Input.ICommand CreateProjectCmd
        {
            get { return this._createCmd; }
        }

        public ProjectDefaults ProjectDefaultNames { get; set; }
        public string CreateFolderName { get; set; } //Default to project name

        // Whether the button should be enabled or not
        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set { SetProperty(ref this._isEnabled, value, () => IsEnabled); }
        }
              
        public System.Windows.Input.ICommand BrowseProjectLocationCommand
        {
            get
            {
                // Each read builds a new command that can always execute.
                return new RelayCommand(() => InvokeProjectLocationCommand(), true);
            }
        }

        private void InvokeProjectLocationCommand()
        {
            var initialLocation = "";
            try
            {
                // Browsing starts in the default project location, or in Location when that folder
                // exists; an error keeps whatever value was reached, possibly empty.
                initialLocation = ProjectUtil.GetProjectOptionDefaults(null).LocationPath;
                if (System.IO.Directory.Exists(this.Location))
                    initialLocation = this.Location;
            }
            catch { }
            BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_folders") 
            {
                IsSaveMode = false,
                Title = Resources.FolderBrowserDialogDescription,
                InitialLocation = initialLocation,
            };
            bool? result = BrowseDialog.ShowDialog(env);
            // A cancelled or dismissed browse leaves Location unchanged.
            if (!result.HasValue || (result.HasValue && !result.Value))
                return;

            var selectedItem = env.SelectedItems.FirstOrDefault();
            string path = "";
            if (selectedItem != null)
                path = selectedItem.Path;
            // If the selected item gives no existing folder, the typed text is tried relative to
            // the current root; Location changes only if the final path exists.
            if (!System.IO.Directory.Exists(path))
                path = System.IO.Path.Combine(env.CurrentRootPath, env.SelectedText);
            if (System.IO.Directory.Exists(path))
                this.Location = path;
        }

        public string Title
        {
            get { return this._title; }
            set { SetProperty(ref this._title, value, () => Title); }
        }

        public bool? DialogResult
        {
            get { return this._dialogResult; }
            set { SetProperty(ref this._dialogResult, value, () => DialogResult); }
        }

        public bool CreateDefaultGDBName { get; set; }
        public string DefaultGeodatabaseName { get; set; }
        public bool CreateDefaultToolboxName { get; set; }
        public string DefaultToolboxName { get; set; }
        public ICollection<string> GDBHistroy { get; set; }

        private string _projectName;
        public string ProjectName
        {
            get { return _projectName; }
            set 
            {
                SetProperty(ref this._projectName, value, () => ProjectName);
                // Setting a project name resets the folder name and, when their flags are set, the
                // geodatabase and toolbox names. Example: "Roads" gives folder "Roads",
                // "Roads.gdb" and "Roads.tbx".
                CreateFolderName = value;
                if (CreateDefaultGDBName)
                    DefaultGeodatabaseName = value + ".gdb";
                if (CreateDefaultToolboxName)
                    DefaultToolboxName = value + ".tbx";
            }
        }

        private string _location;
        public string Location
        {
            get { return _location; }
            set
            {
                SetProperty(ref this._location, value, () => Location);
            }
        }
      
        /// <summary>
        /// Rejects the name when the full .aprx path is longer than MAX_PATH or cannot be built.
        /// Example: Location "C:\P", folder "Roads" and name "Roads" give "C:\P\Roads\Roads.aprx",
        /// 21 characters, which passes.
        /// </summary>
        public bool IsNameValid()
        {
            string testLocation = this.Location;

            try
            {
                //Store the location + project folder for validation. The project name is not part of this. 
                if (this.CreateProjectFolder)
                    testLocation = Path.Combine(this.Location, this.CreateFolderName);

                //Test including the file name.
                var projectName = FixProjectName() + ".aprx";
                var pathLength = Path.Combine(testLocation, projectName).Length;

                if (pathLength > NewProjectDialogViewModel.MAX_PATH)
                    return false;
            }
            catch (Exception exc)
            {
                // A failure to combine the paths is logged and treated as invalid.
                ModuleICAP.Instance.EventLogger.EventLogException(exc, nameof(IsNameValid));
                return false;
            }
            return true;
        }

        // Whether the name exists
        public bool IsNameAvailable()
        {
            string path = this.Location;

            if (this.CreateProjectFolder)
            {
                try
                {
                    path = System.IO.Path.Combine(path, CreateFolderName);
                }
                catch (Exception exc)
                {
                    ModuleICAP.Instance.EventLogger.EventLogException(exc, nameof(IsNameAvailable));
                    return false;
                }
            }
            // The separator is appended by hand to give the .aprx path that creation would write;
            // any error while checking it counts as unavailable.
            string fullyQualifiedProjName = path + System.IO.Path.DirectorySeparatorChar +
                                            FixProjectName() + ".aprx";
            
            try
            {
                if (!System.IO.File.Exists(fullyQualifiedProjName))
                    return true;
            }
            catch
            {
                return false;
            }

            return false;
        }
        /// <summary>
        /// Builds the geodatabase path from the same parts as the project file; a combine failure
        /// is logged and rethrown, and IsGdbNameAvailable turns it into false.
        /// </summary>
        private string GetGdbPath()
        {
            string path = this.Location;

            if (this.CreateProjectFolder)
            {
                try
                {
                    path = System.IO.Path.Combine(this.Location, CreateFolderName);
                }
                catch (Exception e)
                {
                    ModuleICAP.Instance.EventLogger.EventLogException(e, nameof(GetGdbPath));
                    throw e;
                }
            }
            path = path + System.IO.Path.DirectorySeparatorChar + FixProjectName() + ".gdb";
            return path;
        }

        public bool IsGdbNameAvailable()
        {
            string path = string.Empty;
            try
            {
                path = GetGdbPath();
            }
            catch (Exception exc)
            {
                ModuleICAP.Instance.EventLogger.EventLogException(exc, nameof(IsGdbNameAvailable));
                return false;
            }

            // A file geodatabase is a folder, so it is tested with Directory.Exists, while the
            // toolbox uses File.Exists.
            if (Directory.Exists(path))
                return false;

            return true;
        }

        /// <summary>
        /// Uses the same path rule as GetGdbPath with a .tbx extension; the result also fills the
        /// error message when the name is taken.
        /// </summary>
        private string GetTbxPath()
        {
            string path = this.Location;

            if (this.CreateProjectFolder)
            {
                try
                {
                    path = System.IO.Path.Combine(this.Location, CreateFolderName);
                }
                catch (Exception e)
                {
                    ModuleICAP.Instance.EventLogger.EventLogException(e, nameof(GetTbxPath));
                    throw e;
                }
            }
            path = path + System.IO.Path.DirectorySeparatorChar + FixProjectName() + ".tbx";
            return path;
        }

        public bool IsTbxNameAvailable()
        {
            string path = string.Empty;
            try
            {
                path = GetTbxPath();
            }
            catch (Exception exc)
            {
                ModuleICAP.Instance.EventLogger.EventLogException(exc, nameof(IsTbxNameAvailable));
                return false;
            }

            if (File.Exists(path))
                return false;

            return true;
        }

        /// <summary>
        /// Returns true at once when the target folder exists; otherwise it shows the folder can be
        /// made by creating it and then removing what it made.
        /// </summary>
        public bool IsLocationValid()
        {
            string path = this.Location;

            if (this.CreateProjectFolder)
            {
                try
                {
                    path = System.IO.Path.Combine(this.Location, CreateFolderName);
                }
                catch (Exception e)
                {
                    ModuleICAP.Instance.EventLogger.EventLogException(e, nameof(IsLocationValid));
                    return false;
                }
            }

            // for testing network locations, and if location is readwrite
            // we attempt to create the directory. This could have been done
            // in the create, but we would like early validation to tell users
            // a bad location is the issue. In either situation, an exception
            // can occur, and be handled in create project.
            try
            {
                if (System.IO.Directory.Exists(path))
                    return true;
            }
            catch(Exception exc)
            {
                ModuleICAP.Instance.EventLogger.EventLogException(exc, nameof(IsLocationValid));
                return false;
            }

            // topCreated walks up to the highest missing ancestor, so cleanup knows where to stop.
            // Example: with only C:\P existing and target C:\P\A\B, topCreated becomes C:\P\A.
            string topCreated = path;
            try
            {
                var parent = System.IO.Path.GetDirectoryName(topCreated);
                while (!string.IsNullOrEmpty(parent) && !System.IO.Directory.Exists(parent))
                {
                    topCreated = parent;
                    parent = System.IO.Path.GetDirectoryName(topCreated);
                }
                // Any failure here, such as no write access, makes the location invalid, and the
                // finally block still runs.
                System.IO.Directory.CreateDirectory(path);
            }
            catch { return false; }
            finally
            {
                try
                {
                    // Runs even when creation failed. The last folder and any parents created with
                    // it are removed, each only if it is empty. Errors are ignored.
                    var dir = path;
                    while (!string.IsNullOrEmpty(dir))
                    {
                        if (System.IO.Directory.Exists(dir))
                            System.IO.Directory.Delete(dir);
                        // Stopping at topCreated keeps folders that already existed, such as C:\P
                        // in the example, from being deleted.
                        if (dir == topCreated)
                            break;
                        dir = System.IO.Path.GetDirectoryName(dir);
                    }
                }
                catch { }
            }
            return true;
        }

        /// <summary>
        /// Strips the last extension and the leading path from ProjectName. Example: "Roads.aprx"
        /// gives "Roads", while a dot at index 0 or 1, as in "a.b", is kept.
        /// </summary>
        private string FixProjectName()
        {
            var projectName = ProjectName;
            //remove the last extension if needed...
            //find the last '.' ... and get everything after it...
            var indexOfNameStart = projectName.LastIndexOf('.');
            if (indexOfNameStart > 1)
                projectName = projectName.Substring(0, indexOfNameStart);

            var last = projectName.LastIndexOf("/");
            if (last > 0) //Do not clip anything if we have a /Template.apr
                projectName = projectName.Substring(last);
            last = projectName.LastIndexOf("\\");
            if (last > 0)
                projectName = projectName.Substring(last);
            return projectName;
        }

       
    }
}
