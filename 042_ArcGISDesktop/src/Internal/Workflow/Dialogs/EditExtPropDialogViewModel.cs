/*
 * Backs a dialog for editing a job's extended properties, and falls back to the job's linked
 * properties when the job has no extended property sets. InitializeAsync must run before the
 * dialog is used: it loads the properties, records in IsRelatedProperties which kind was bound,
 * and only then creates OKCommand and CancelCommand. OK saves through the matching path and is
 * enabled by CanSave, which is recomputed from the base class's field-error and changed-set lists
 * whenever a field loses focus. Dispose disconnects both commands and makes any later
 * InitializeAsync call throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    internal class EditExtPropDialogViewModel : ExtPropCommonViewModel, IDisposable
    {
        private bool disposed = false;
        private Boolean? dialogResult = null;
        private string dialogName;
        private bool isDirty = false;
        /// <summary>
        /// Backing field for CanSave; the property's setter, not this field, notifies OKCommand.
        /// </summary>
        public bool canSave = false;
        public enum UserResponse { OK, Cancel, None };

        /// <summary>
        /// Set only while reading, so the OK command later saves through the same kind of
        /// properties that were bound.
        /// </summary>
        public bool IsRelatedProperties { get; private set; }
        private UserResponse response = UserResponse.None;
        public UserResponse Response
        {
            get
            {
                return response;
            }

            set
            {
                SetProperty(ref response, value, () => Response);
            }
        }

        public ArcGIS.Desktop.Framework.RelayCommand OKCommand { get; set; }

        public ArcGIS.Desktop.Framework.RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// Set to true by both OK and Cancel to close the dialog; Response is what tells the two
        /// apart.
        /// </summary>
        public Boolean? DialogResult
        {
            get
            {
                return dialogResult;
            }

            set
            {
                SetProperty(ref dialogResult, value, () => DialogResult);
            }
        }

        public String DialogName
        {
            get
            {
                return dialogName;
            }

            set
            {
                SetProperty(ref dialogName, value, () => DialogName);
            }
        }

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            private set
            {
                SetProperty(ref isDirty, value, () => IsDirty);
            }
        }

        public bool CanSave
        {
            get
            {
                return canSave;
            }
            private set
            {
                // SetProperty reports whether the value changed, so the OK button re-queries its
                // enabled state only on a real change, and only once the command exists.
                if (SetProperty(ref canSave, value, () => CanSave))
                {
                    if (OKCommand != null)
                    {
                        OKCommand.RaiseCanExecuteChanged();
                    }
                }

            }
        }

        public EditExtPropDialogViewModel()
        {
        }

        public async Task InitializeAsync(string path, string jobID, bool enforcePrivs = true)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("EditExtPropDialogViewModel");
            }

            DialogName = Resources.ExtendedProperties;
            // Properties are read before the commands are built, so OKCommand is still null for
            // any CanSave change made during loading.
            await ReadJobExtOrRelPropsAsync(path, jobID, enforcePrivs);

            OKCommand = new ArcGIS.Desktop.Framework.RelayCommand(async () =>
            {
                try
                {
                    // On the linked-properties path, SaveRelPropAsync handles its own errors,
                    // including a missing job, so the dialog still closes with OK afterwards.
                    if (IsRelatedProperties)
                    {
                        await SaveRelPropAsync(path, jobID);
                    }
                    else
                    {
                        await SaveExtPropAsync(path, jobID);
                    }
                }
                catch (ArcGIS.Desktop.Workflow.Models.Exceptions.ExtPropNotFoundException ex)
                {
                    string msg = IsRelatedProperties ? "Failed to save rel properties: " : "Failed to save ext properties: ";
                    Logger.Log(() => { return msg + ex.Message; }, 3, "InitializeAsync");
                    DialogHelper.ShowDialog(Resources.Error, ex.Message);
                }
                catch (Exception e)
                {
                    DialogHelper.ShowDialog(Resources.Error, e.Message);
                    return;
                }
                Response = UserResponse.OK;
                DialogResult = true;
            }, () => { return CanSave; });

            CancelCommand = new ArcGIS.Desktop.Framework.RelayCommand(() =>
            {
                Response = UserResponse.Cancel;
                DialogResult = true;
            }, () => { return true; });
        }

        #region IDisposable
        /// <summary>
        /// Only InitializeAsync checks the disposed flag; the commands are set to null after being
        /// disconnected.
        /// </summary>
        public void Dispose()
        {
            if (OKCommand != null)
            {
                OKCommand.Disconnect();
                OKCommand = null;
            }
            if (CancelCommand != null)
            {
                CancelCommand.Disconnect();
                CancelCommand = null;
            }
            disposed = true;
        }

        #endregion

        protected override void lostfocus_PropertyChanged(object sender)
        {
            // The base handling runs first, so CanSave is computed from the error and change lists
            // as they stand after it.
            base.lostfocus_PropertyChanged(sender);
            UpdateCanSave();
        }

        private void UpdateCanSave()
        {
            // For linked properties, CanSave simply mirrors whether any field has an error.
            if (IsRelatedProperties && lstFieldsHasErrors.Count > 0)
            {
                CanSave = false;
            }
            else if (IsRelatedProperties && lstFieldsHasErrors.Count == 0)
            {
                CanSave = true;
            }
            else if (changedPropSets.Count == 0 && CanSave == true)
            {
                CanSave = false;
            }
            else if (lstFieldsHasErrors.Count > 0 && CanSave == true)
            {
                CanSave = false;
            }
            else if (lstFieldsHasErrors.Count == 0 && CanSave == false)
            {
                CanSave = true;
            }
        }

        private async Task ReadJobExtOrRelPropsAsync(string path, string jobID, bool enforcePrivs)
        {
            JobsManager mgr = WorkflowModule.GetManager<JobsManager>(path);
            // Reset before reading, so a failed or empty read leaves the dialog in
            // extended-properties mode.
            IsRelatedProperties = false;
            try
            {
                //first try extended props 
                IEnumerable<AuxRecord> extProps = await mgr.GetJobExtPropertiesAsync(jobID);
                BindExtProp(path, extProps, enforcePrivs);
                if (ExtPropSets.Count() > 0)
                {
                    // This early return, like the error return below, skips UpdateCanSave, so
                    // CanSave keeps its starting value of false until a field first loses focus.
                    return;
                }
            }
            catch (Exception e)
            {
                DialogHelper.ShowDialog(Resources.Error, e.Message);
                return;
            }

            //if no extended props found, read linked props from base table
            try
            {
                Job job = await mgr.GetJobAsync(jobID);
                if (job is null)
                {
                    Logger.Log(() => { return String.Format("Failed to retrieve linked properties: job {0} not found", jobID); }, 3, "ReadJobExtOrRelPropsAsync");
                    DialogHelper.ShowDialog(Resources.Error, Resources.JobNotFound);
                    return;
                }

                // Each linked table contributes its EmptyRecord, so the dialog binds to blank
                // records shaped like the linked tables.
                IEnumerable<AuxRecord> extProps = (await job.GetJobLinkedPropertiesAsync()).Select((LinkedTable t) => { return t.EmptyRecord; });
                
                //assign a (unique) aux ID to each ext property field. 
                int i = 0;
                foreach (AuxRecord a in extProps)
                {
                    foreach (AuxRecordFieldValueText field in a.RecValue)
                    { 
                        field.auxRecId = i++;
                    }
                }
            
                BindExtProp(path, extProps, enforcePrivs);
                if (ExtPropSets.Count() > 0)
                {
                    // Stays false if the linked tables produce no property sets, even though the
                    // job was found.
                    IsRelatedProperties = true;
                }
            }
            catch (Exception ex)
            {
                DialogHelper.ShowDialog(Resources.Error, ex.Message);
            }

            UpdateCanSave();
        }

        private Task SaveExtPropAsync(string path, string jobID)
        {
            // WriteOutExtProp returns its changes as a three-part tuple, passed to
            // UpdateExtPropAsync part by part; any exception reaches the OK command's handlers.
            var changes = WriteOutExtProp();
            return WorkflowModule.GetManager<JobsManager>(path).UpdateExtPropAsync(
                jobID, changes.Item1,changes.Item2,changes.Item3);
        }

        private async Task SaveRelPropAsync(string path, string jobID)
        {            
            // The changes are collected before the job is fetched, so they are built even when the
            // job then turns out to be missing.
            var changedset = WriteOutRelProp();
            JobsManager mgr = WorkflowModule.GetManager<JobsManager>(path);
            try
            {
                Job job = await mgr.GetJobAsync(jobID);
                // A missing job is reported here and then returns normally, so the caller treats
                // the save as done.
                if (job is null)
                {
                    Logger.Log(() => { return String.Format("Failed to save linked properties: job {0} not found", jobID); }, 3, "SaveRelPropAsync");
                    DialogHelper.ShowDialog(Resources.Error, Resources.JobNotFound);
                    return;
                }

                await job.SaveLinkedPropAsync(Progressor.None, -1, changedset.Item1, changedset.Item2, changedset.Item3);
            }
            catch (ArcGIS.Desktop.Workflow.Models.Exceptions.ExtPropNotFoundException ex)
            {
                Logger.Log(() => { return "Failed to save linked properties: " + ex.Message; }, 3, "SaveRelPropAsync");
                DialogHelper.ShowDialog(Resources.Error, ex.Message);
            }
            catch (Exception ex)
            {
                Logger.Log(() => { return "Failed to save linked properties: " + ex.Message; }, 3, "SaveRelPropAsync");
                DialogHelper.ShowDialog(Resources.Error, ex.Message);
            }

        }
    }
}
