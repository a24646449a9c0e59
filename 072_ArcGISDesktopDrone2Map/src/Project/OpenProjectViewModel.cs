/*
 * Backs the open project page, which lists recent project files and lets the user browse for one.
 * Both commands run their work through Drone2MapModule.NonAwaitCall and end in OpenAsync.
 * OpenAsync hands the path to Drone2MapModule.Instance.OpenD2mxProject and logs any failure
 * instead of rethrowing it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// The open project page: the recent projects and a browse for a project file; the chosen
    /// project opens with its drone project.
    /// </summary>
    internal class OpenProjectViewModel : PropertyChangedBase
    {
        private bool _showHeader = true;

        public OpenProjectViewModel()
        {
            BrowseCommand = new RelayCommand(() => Drone2MapModule.NonAwaitCall(BrowseAsync), true);
            // The command parameter is cast with as, so a parameter that is not a string reaches
            // OpenAsync as null and is ignored there.
            OpenRecentCommand = new RelayCommand(param => Drone2MapModule.NonAwaitCall(() => OpenAsync(param as string)), true);
        }

        public bool ShowHeader
        {
            get => _showHeader;
            set => SetProperty(ref _showHeader, value, () => ShowHeader);
        }

        /// <summary>
        /// The projects opened lately that still exist.
        /// </summary>
        public string[] RecentProjects => ArcGIS.Desktop.Core.Project.GetRecentProjects()?.Where(File.Exists).ToArray() ?? Array.Empty<string>();

        public RelayCommand BrowseCommand { get; }

        public RelayCommand OpenRecentCommand { get; }

        private Task BrowseAsync()
        {
            var environment = new BrowseEnvironment("esri_browseDialogFilters_projects_d2mx")
            {
                Title = Properties.Strings.OpenProject,
                FileExtension = Constants.c_D2mxExtension
            };
            // ShowDialog returns a nullable bool, so both a cancel (false) and null end here
            // without opening anything.
            if (BrowseDialog.ShowDialog(environment) != true)
                return Task.CompletedTask;
            // With no selected item the path is null, and OpenAsync returns at its blank check.
            return OpenAsync(environment.SelectedItems.FirstOrDefault()?.Path);
        }

        internal async Task OpenAsync(string projectUri)
        {
            // A null, empty or whitespace path is dropped before any open is tried.
            if (string.IsNullOrWhiteSpace(projectUri))
                return;
            try
            {
                await Drone2MapModule.Instance.OpenD2mxProject(projectUri);
            }
            catch (Exception ex)
            {
                // The exception is logged with the class and method names and then swallowed, so
                // the returned task still completes normally for the command that started it.
                Drone2MapLogger.Error(ex, nameof(OpenProjectViewModel), nameof(OpenAsync));
            }
        }
    }
}
