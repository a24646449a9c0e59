/*
 * Backs the start page for creating and opening projects, both on and off the backstage. On
 * construction it builds the two built-in templates and scans the user's
 * Documents\ArcGIS\ProjectTemplates folder for .aptx templates. It then wraps pinned and recent
 * projects in one filterable, sortable view and restores the last sort choice from the alerting
 * settings. Commands are created on first read and released in Dispose. Opening a recent project
 * checks that the file still exists, offers to drop missing entries from the recent list, and
 * reports failed opens through the event log and a message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Intelligence;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Properties;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Internal.Intelligence.Common.Comparers;
using CoreResources = ArcGIS.Desktop.Internal.Core.Properties.Resources;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
    internal sealed partial class StartPageViewModel : BackstageTab, IDisposable
    {
        #region Fields

        /// <summary>
        /// Merges pinned and recent backstage projects and supplies the list view, the filter text
        /// and the item count used by this page.
        /// </summary>
        private CombinedProjectsCollection _combinedProjects;
        /// <summary>
        /// Backing field for ProjectSort; this class sets it only through that property, so the
        /// choice is always saved and the view re-sorted.
        /// </summary>
        private ProjectCategorySort _projectSort;
        private BackstageProject _currentlySelected;
        private RelayCommand _openProjectCommand;
        private RelayCommand _openTemplateCommand;
        private RelayCommand _helpCommand;
        private RelayCommand _aboutCommand;
        private RelayCommand _recentProjectItemClickedCommand;
        private RelayCommand _removeProjectCommand;
        private RelayCommand _projectSortCommand;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Same as passing false for isOnBackStage.
        /// </summary>
        public StartPageViewModel() : this(false)
        {            
        }

        /// <summary>
        /// constructor
        /// </summary>
        public StartPageViewModel(bool isOnBackStage = false)
        {
            IsOnBackStage = isOnBackStage;           

            SystemProjectTemplates = BuildSystemProjectTemplates();
            IntelligenceUserProjectTemplates = BuildIntelligenceUserProjectTemplates();

            // This must run before ProjectSort is assigned below. The ProjectSort setter re-sorts
            // RecentProjectsListCollectionView, which would still be null at that point.
            InitRecentProjectsCollection();

            // The saved setting is an int and is cast back to the enum. Assigning through the
            // property writes the same value back and applies the sort.
            ProjectSort = (ProjectCategorySort) ModuleICAP.Instance.AlertingSettings.ProjectCategorySort;
        }
        #endregion Constructor

        #region Properties
        public string ProjectTemplateLearnMoreContextID { get; } = "120001536";

        /// <summary>
        /// Disconnects and drops every command created so far. A command property read after this
        /// builds a fresh command, because its backing field is null again.
        /// </summary>
        public void Dispose()
        {
            _aboutCommand?.Disconnect();
            _aboutCommand = null;

            _openTemplateCommand?.Disconnect();
            _openTemplateCommand = null;

            _helpCommand?.Disconnect();
            _helpCommand = null;

            _openProjectCommand?.Disconnect();
            _openProjectCommand = null;

            _recentProjectItemClickedCommand?.Disconnect();
            _recentProjectItemClickedCommand = null;

            _removeProjectCommand?.Disconnect();
            _removeProjectCommand = null;

            _projectSortCommand?.Disconnect();
            _projectSortCommand = null;
        }

        private void InitRecentProjectsCollection()
        {
            // Pinned and recent projects from the core module are combined into one collection,
            // and its ListCollectionView becomes the view this page exposes.
            _combinedProjects = new CombinedProjectsCollection(new[]
            {
                CoreModule.Current.PinnedBackstageProjects,
                CoreModule.Current.RecentBackstageProjects
            });

            RecentProjectsListCollectionView = _combinedProjects.ListCollectionView;
        }

        public bool IsOnBackStage { get; }

        /// <summary>
        /// True when at least one template exists among the user templates from the folder, the
        /// recent templates or the pinned templates; it is computed on each read.
        /// </summary>
        public bool HasCustomProjectItems => IntelligenceUserProjectTemplates.Count > 0 || RecentTemplates.Count > 0 || PinnedTemplates.Count > 0;

        /// <summary>
        /// Counts pinned and recent projects together, as held by the combined collection.
        /// </summary>
        public bool HasRecentProjectItems => _combinedProjects.Count > 0;

        public ICollection<ProjectTemplate> SystemProjectTemplates { get; }

        public ICollection<ProjectTemplate> IntelligenceUserProjectTemplates { get; }

        public ICollection<BackstageProject> PinnedTemplates => CoreModule.Current.PinnedProjectTemplates;

        public ICollection<BackstageProject> RecentTemplates => CoreModule.Current.RecentProjectTemplates;

        public ProjectCategorySort ProjectSort
        {
            //Remembers previous sort on close
            get => _projectSort;
            set
            {
                // The field is updated first because UpdateCollectionViewSorting reads ProjectSort
                // rather than its argument, so the comparer is built from the new value. The int
                // is then saved to the alerting settings, so the next page opens with the same
                // sort.
                SetProperty(ref _projectSort, value, nameof(ProjectSort));
                ModuleICAP.Instance.AlertingSettings.ProjectCategorySort = (int) value;

                UpdateCollectionViewSorting(value);
            }
        }

        public string SearchFilterText
        {
            get => _combinedProjects.FilterText;
            // Filtering is handed to the combined collection; this class keeps no copy of the
            // text.
            set => _combinedProjects.FilterText = value;
        }

        public BackstageProject CurrentlySelected
        {
            get => _currentlySelected;
            set => SetProperty(ref _currentlySelected, value, nameof(CurrentlySelected));
        }

        /// <summary>
        /// Each command is created on first read and cached in its field until Dispose. This one
        /// runs the core open-project command by its DAML ID.
        /// </summary>
        public RelayCommand OpenProjectCommand => _openProjectCommand ?? (_openProjectCommand = new RelayCommand(args =>
        {
            CoreService.ExecuteCommandByDamlId("esri_core_openProjectButton");
        }, () => true, true, true));

        public RelayCommand OpenTemplateCommand => _openTemplateCommand ?? (_openTemplateCommand = new RelayCommand(args =>
            {
                // Starts the local project template browser without awaiting it, so the command
                // handler returns at once.
                ProHelper.NonAwaitCall(() => { return CoreModule.Current.OpenProjectTemplateAsyncVM(BrowseTarget.Local); });              
            }, () => true, true, true));

        public RelayCommand HelpCommand => _helpCommand ?? (_helpCommand = new RelayCommand(CoreService.ShowHelpTopic, () => true));

        /// <summary>
        /// Opens the core About tab in the backstage.
        /// </summary>
        public RelayCommand AboutElraVoCommand => _aboutCommand ?? (_aboutCommand = new RelayCommand(() => { FrameworkApplication.OpenBackstage("esri_core_aboutTab"); }));

        public RelayCommand RecentProjectItemClickedCommand => _recentProjectItemClickedCommand ?? (_recentProjectItemClickedCommand = new RelayCommand(OnRecentProjectItemClickedCommand, () => true));

        public RelayCommand RemoveProjectCommand => _removeProjectCommand ?? (_removeProjectCommand = new RelayCommand(OnRemoveProject, () => true));

        public RelayCommand ProjectSortCommand => _projectSortCommand ?? (_projectSortCommand = new RelayCommand(OnProjectSort, () => true));

        private void OnProjectSort(Object obj)
        {
            // A parameter that is not a ProjectCategorySort is ignored, leaving the current sort.
            if (obj is ProjectCategorySort projectCategorySort)
            {
                ProjectCategorySort sort = projectCategorySort;
                ProjectSort = sort;
            }
        }

        #endregion Properties

        public ListCollectionView RecentProjectsListCollectionView
        {
            get;
            set;
        }

        private void UpdateCollectionViewSorting(ProjectCategorySort projectCategorySort)
        {
            // A new comparer is set on each change, and Refresh re-sorts the view immediately.
            RecentProjectsListCollectionView.CustomSort = new BackstageProjectComparer(ProjectSort);
            RecentProjectsListCollectionView.Refresh();
        }

        #region Commands

        private static async void OnRecentProjectItemClickedCommand(object sender)
        {
            // Parameters that are not projects are ignored. A missing file brings up the remove
            // prompt inside ProjectFileExists and stops here, so OpenRecentProject only runs for a
            // file that existed at this check.
            if (!(sender is BackstageProject project))
            {
                return;
            }

            if (!ProjectFileExists(project))
            {
                return;
            }

            await OpenRecentProject(project);
        }

        /// <summary>
        /// Returns true only for a non-null project whose Path exists. For a missing file it also
        /// asks whether to remove the entry from the recent list before returning false.
        /// </summary>
        private static bool ProjectFileExists(BackstageProject backstageProject)
        {
            if (backstageProject == null)
            {
                return false;
            }
            if (File.Exists(backstageProject.Path))
            {
                return true;
            }

            AskUserIfTheyWantToRemoveRecentProject(backstageProject);
            return false;
        }

        private static void AskUserIfTheyWantToRemoveRecentProject(BackstageProject backstageProject)
        {
            // Yes removes the entry from the recent list; No leaves it in place.
            var result = MessageBox.Show(Resources.MsgMissingProject, Resources.CaptionMissingProject, MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
                backstageProject.RemoveFromRecent();
        }

        /// <summary>
        /// Checks the file again on its own, so a path that is gone by now gets the remove prompt
        /// instead of an open attempt.
        /// </summary>
        private static async Task OpenRecentProject(BackstageProject backstageProject)
        {
            if (backstageProject == null)
            {
                return;
            }
            // The InvalidVersionException handler must stay above the general Exception handler,
            // since C# rejects a catch already covered by an earlier one.
            try
            {
                if (File.Exists(backstageProject.Path))
                {
                    // Sets the wait cursor before opening; a failed open clears it in the catch
                    // blocks below.
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    await Project.OpenAsync(backstageProject.Path);
                    return;
                }

                AskUserIfTheyWantToRemoveRecentProject(backstageProject);
            }
            catch (InvalidVersionException ex)
            {
                // Version errors show the exception's own message inside Exception_Error. The
                // general handler below shows only the path-based ProjectErrorOnOpen text. Both
                // clear the wait cursor and log the exception first.
                System.Windows.Input.Mouse.OverrideCursor = null;

                //Write the exception to the log file
                ModuleICAP.Instance.EventLogger.EventLogException(ex);

                //Message box that the project could not be opened
                MessageBox.Show(string.Format(Resources.Exception_Error, string.Format(Resources.ProjectErrorOnOpen, backstageProject.Path), ex.Message), Resources.ProjectOpenFailure,
                   MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                System.Windows.Input.Mouse.OverrideCursor = null;

                //Write the exception to the log file
                ModuleICAP.Instance.EventLogger.EventLogException(ex);

                //Message box that the project could not be opened
                MessageBox.Show(string.Format(Resources.ProjectErrorOnOpen, backstageProject.Path), Resources.ProjectOpenFailure,
                   MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private static void OnRemoveProject(object obj)
        {
            // Parameters that are not projects are ignored; a project is only taken off the recent
            // list.
            if (obj is BackstageProject project)
            {
                project.RemoveFromRecent();
            }
        }

        #endregion Commands

        /// <summary>
        /// Builds the two built-in entries, the map template followed by start-without-template.
        /// Both have empty paths and are told apart by their TemplateType.
        /// </summary>
        private static ObservableCollection<ProjectTemplate> BuildSystemProjectTemplates()
        {
            ObservableCollection<ProjectTemplate> templates = new ObservableCollection<ProjectTemplate>();

            ProjectTemplate mapTemplate = new ProjectTemplate(CoreResources.MapTemplateName, CoreResources.MapTemplateName, string.Empty,
                "Map32", ProjectTemplate.TemplateType.MapTemplate);
            templates.Add(mapTemplate);

            ProjectTemplate noTemplate = new ProjectTemplate(Resources.StartWithoutTemplate, Resources.StartWithoutATemplate,
                string.Empty, "launch32", ProjectTemplate.TemplateType.EmptyTemplate);
            templates.Add(noTemplate);

            return templates;
        }

        private static ObservableCollection<ProjectTemplate> BuildIntelligenceUserProjectTemplates()
        {
            ObservableCollection<ProjectTemplate> templates = new ObservableCollection<ProjectTemplate>();
            // Personal resolves to the user's Documents folder, giving
            // Documents\ArcGIS\ProjectTemplates. When that folder is absent, the returned list
            // stays empty.
            var templateDirectory = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ArcGIS", "ProjectTemplates");
            if (Directory.Exists(templateDirectory))
                AddToProjectTemplates(templates, templateDirectory);
            return templates;
        }

        private static void AddToProjectTemplates(ICollection<ProjectTemplate> projectTemplates, string path)
        {
            // Any exception from logging or file access ends the scan silently through the empty
            // catch below. Templates added before the exception stay in the list.
            try
            {
                ModuleICAP.Instance.EventLogger.EventLogWrite(Framework.Utilities.EventLog.EventType.Information, "Loading project templates from : " + path, true, "AddToProjectTemplates");
                if (Directory.Exists(path))
                {
                    // One template is added per .aptx file directly in path, named by its file
                    // name; subfolders are not searched.
                    foreach (string projectTemplatePath in Directory.GetFiles(path, "*.aptx"))
                    {
                        ProjectTemplate template = new ProjectTemplate(Path.GetFileName(projectTemplatePath),
                            CoreResources.Template, projectTemplatePath);
                        projectTemplates.Add(template);
                        ModuleICAP.Instance.EventLogger.EventLogWrite(Framework.Utilities.EventLog.EventType.Information, projectTemplatePath ?? "", true, "AddToProjectTemplates");
                    }
                }
                else
                {
                    // The caller in this class checks the folder first, so this warning is written
                    // only when the folder vanishes between the two checks.
                    ModuleICAP.Instance.EventLogger.EventLogWrite(Framework.Utilities.EventLog.EventType.Warning, "Folder does not exist, " + path, true, "AddToProjectTemplates");
                }
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
        }
    }
}
