/*
 * View model for a dialog that picks a version of a Reviewer workspace. It holds the workspace
 * path and the preselected version. InitializeAsync fills Versions with the names returned by the
 * workspace manager, and ChangeVersion sets DialogResult to true to confirm the choice. Properties
 * raise change notifications through SetProperty so that bound controls follow updates.
 */
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System;
using ArcGIS.Desktop.DataReviewer.Exceptions;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    internal class UpdateVersionViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as an empty collection, so bindings have something to show before InitializeAsync
        /// completes.
        /// </summary>
        private ObservableCollection<string> _versions = new ObservableCollection<string>();
        private string _selectedVersion;
        private bool? _dialogResult;

        public UpdateVersionViewModel(string workspacePath, string selectedVersion)
        {
            WorkspaceConnectionPath = workspacePath;
            this.SelectedVersion = selectedVersion;
        }

        private void ChangeVersion()
        {
            DialogResult = true;
        }

        public string SelectedVersion
        {
            get => _selectedVersion;
            set => SetProperty(ref _selectedVersion, value, () => SelectedVersion);
        }

        public ObservableCollection<string> Versions
        {
            get => _versions;
            set => SetProperty(ref _versions, value, () => Versions);
        }

        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        public string WorkspaceConnectionPath { get; }

        #region Public Methods
        /// <summary>
        /// Callers await this once after construction; it always yields true, even when no versions
        /// were found.
        /// </summary>
        public async Task<bool> InitializeAsync()
        { 
            await GetVersions();
            return true;
        }

        public async Task GetVersions()
        {
            List<string> versions = new List<string>();
            // GetVersionInfos checks the calling thread, so it is run on QueuedTask. Any error is
            // swallowed and leaves the list empty, and only public or owned versions appear
            // because of the filter in GetVersionInfos.
            await QueuedTask.Run(() =>
            {
                try
                {
                    var verList = DataReviewerModule.ReviewerWorkspaceManager.GetVersionInfos(WorkspaceConnectionPath);
                    if (verList != null && verList.Count > 0)
                    {
                        foreach (var ver in verList)
                        {
                            string txt = ver.Name;
                            versions.Add(txt);
                        }
                    }
                }
                catch (Exception) { }
            });
            // Replaces the whole collection after the await instead of adding items, so bindings
            // get a single change notification for Versions.
            this.Versions = versions.ToObservableCollection();
        }
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// True for any non-null, non-empty selection; an empty string or null disables the change.
        /// </summary>
        private bool CanExecuteChangeVersionCommand()
        {
            if ((SelectedVersion != null) && (SelectedVersion != string.Empty))
            {
                return true;
            }
            else
                return false;
        }
        #endregion Private Methods
    }
}
