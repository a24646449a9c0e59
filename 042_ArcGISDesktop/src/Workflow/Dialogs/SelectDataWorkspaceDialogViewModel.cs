/*
 * Backs the dialog that lets the user pick a data workspace for a given path. InitializeAsync
 * loads the workspaces from that path's ConfigurationManager, sorts them by name, puts a
 * placeholder entry with an empty ID first and preselects the current workspace. It then creates
 * the OK and Cancel commands; both close the dialog by setting DialogResult to true, and Response
 * records which one was used. Dispose disconnects those commands, so it expects InitializeAsync to
 * have run first, and a disposed instance refuses to initialize again.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    /// <summary>
    /// View Model for the Datasets Dialog
    /// </summary>
    internal class SelectDataWorkspaceDialogViewModel : ViewModelBase, IDisposable
    {
        public enum UserResponse { OK, Cancel, None }

        private bool disposed;
        private UserResponse response = UserResponse.None;
        private List<DataWorkspaceInfo> dataWorkspaces;
        private DataWorkspaceInfo selectedDataWorkspace;
        private bool dataWorkspaceSelected;
        private bool? dialogResult = null;


        public List<DataWorkspaceInfo> DataWorkspaces
        {
            get { return this.dataWorkspaces; }
            set { SetProperty(ref this.dataWorkspaces, value, () => this.DataWorkspaces); }
        }

        public DataWorkspaceInfo SelectedDataWorkspace
        {
            get { return this.selectedDataWorkspace; }
            set
            {
                SetProperty(ref this.selectedDataWorkspace, value, () => this.SelectedDataWorkspace);

                // This reads value.ID, so a null selection throws. Only an entry with a non-empty
                // ID counts as selected, which makes the placeholder report false.
                this.DataWorkspaceSelected = !string.IsNullOrEmpty(value.ID);
            }
        }

        public bool DataWorkspaceSelected
        {
            get
            {
                return this.dataWorkspaceSelected;
            }

            set
            {
                SetProperty(ref this.dataWorkspaceSelected, value, () => this.DataWorkspaceSelected);
            }
        }

        public UserResponse Response
        {
            get { return this.response; }
            set { SetProperty(ref this.response, value, () => this.Response); }
        }

        #region IDialog Members

        public RelayCommand OKCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public bool? DialogResult
        {
            get { return this.dialogResult; }
            set { SetProperty(ref this.dialogResult, value, () => this.DialogResult); }
        }
        #endregion

        #region Custom Methods

        public async Task InitializeAsync(string path, string workspace)
        {
            if (this.disposed)
            {
                // Blocks reuse after Dispose, which has already disconnected and cleared the
                // commands.
                throw new ObjectDisposedException("SelectDataWorkspaceDialogViewModel");
            }

            await InitializeDataWorkspacesAsync(path, workspace);

            // Commands
            this.OKCommand = new RelayCommand(() =>
            {
                this.Response = UserResponse.OK;
                this.DialogResult = true;
            }, () =>
            {
                return true;
            }, false, false);

            this.CancelCommand = new RelayCommand(() =>
            {
                this.Response = UserResponse.Cancel;
                // Cancel also sets DialogResult to true, so callers must check Response rather
                // than DialogResult to tell OK from Cancel.
                this.DialogResult = true;
            }, () =>
            {
                return true;
            }, true, false);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Disconnect the commands from the property 'CanExecute' 
            // and 'Execute' events (which reference the present instance.
            this.OKCommand.Disconnect();
            this.OKCommand = null;
            this.CancelCommand.Disconnect();
            this.CancelCommand = null;

            // Current instance is now disposed and can no longer be accessed (i.e. raising events).
            this.disposed = true;
        }
        #endregion

        #region Helper Methods

        private async Task InitializeDataWorkspacesAsync(string path, string currentDataWorkspaceID)
        {
            var dataWorkspaces = await WorkflowModule.GetManager<ConfigurationManager>(path).GetDataWorkspacesAsync(false);
            this.DataWorkspaces = dataWorkspaces.Values.OrderBy(x => x.Name).ToList();
            // The placeholder is inserted after sorting so that it stays at index 0 whatever the
            // workspace names are.
            this.DataWorkspaces.Insert(0, new DataWorkspaceInfo("", Resources.NoDataWorkspaceSelected, "", false, false));
            var match = this.DataWorkspaces.Find(x => x.ID == currentDataWorkspaceID);
            // If no workspace has the current ID, the placeholder is selected; FirstOrDefault
            // cannot return null here because the list always holds at least the placeholder. For
            // example, passing an empty ID matches the placeholder itself and leaves
            // DataWorkspaceSelected false.
            this.SelectedDataWorkspace = match != null ? match : this.DataWorkspaces.FirstOrDefault();
        }
        #endregion
    }
}
