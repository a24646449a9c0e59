/*
 * Drives the linked-properties tab of the job pane: it loads the job's linked tables, tracks which
 * table is expanded and which record is selected, and binds that record's fields into the editor
 * inherited from ExtPropCommonViewModel. Edits reach ci_PropertyChanged, which marks the pane
 * dirty, and lostfocus_PropertyChanged, which turns Save and Revert on or off from the base
 * class's change set and field-error list. InitializeAsync has to run before SetJobAsync, because
 * it sets ParentVM, which SetJobAsync casts and reads, and it creates the commands whose
 * can-execute state IsSavable and IsRevertable refresh. Saving and deleting record the current
 * table index so that a later non-forced reload re-expands the same table.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;
using Logger = ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses.Logger;
using LogType = ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses.LogType;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
    internal class LinkedPropertiesViewModel : ExtPropCommonViewModel, IJobPanelViewModel, ISaveJobPaneViewModel
    {
        private Job job;
        /// <summary>
        /// While true, ci_PropertyChanged ignores property changes, so resetting state in
        /// SetJobAsync does not mark the pane dirty.
        /// </summary>
        bool isInitializingProperties = true;
        private string tabName = Resources.ExtendedProperties;
        public string Name
        {
            get { return tabName; }
            set { SetProperty(ref tabName, value, () => Name); }
        }
        /// <summary>
        /// Filled from the second item of the tab info in LoadTabBasicInfoAsync and used to decide
        /// IsVisible; it stays false when the parent has no job ID.
        /// </summary>
        private bool hasLinkedProp = false;

        #region props
        /// <summary>
        /// Cleared only while Revert writes old values back, so lostfocus_PropertyChanged then
        /// skips the base change bookkeeping and only re-runs error checks.
        /// </summary>
        private bool isTrackingChanges = true;

        private bool isDirty;
        public bool IsDirty
        {
            get { return isDirty; }
            private set { SetProperty(ref isDirty, value, () => IsDirty); }
        }

        /// <summary>
        /// The sender of the most recent tracked edit; SaveAsync replays the lost-focus check on it
        /// to flush an edit that has not yet been validated.
        /// </summary>
        private object lastSender = null;
        /// <summary>
        /// In add mode this is the expanded table's EmptyRecord; otherwise it is that table's
        /// selected row. Both paths go through SelectedTable, so they need a loaded Tables
        /// collection with an expanded table.
        /// </summary>
        public AuxRecord SelectedRecord
        {
            get
            {
                if (CanAdd) return SelectedTable.EmptyRecord;
                return SelectedTable.SelectedItem;
            }
            set
            {
                // The setter ignores the assigned value and instead rebinds the editor from
                // SelectedTable.SelectedItem, on the UI thread because it rebuilds bound controls.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Switching records discards pending Save and Revert state before the new
                    // record is bound.
                    IsRevertable = false;
                    IsSavable = false;
                    // A missing selection or an ID of -1 means a new record is being entered, so
                    // the empty record is bound and add mode is switched on.
                    if (SelectedTable.SelectedItem == null || SelectedTable.SelectedItem.ID == -1)
                    {
                        CanAdd = true;
                        BindExtProp(parentVM.Path, new List<AuxRecord>() { SelectedTable.EmptyRecord }, true, true);
                        // A new record can be saved at once only when the base error list is empty
                        // after binding.
                        if (lstFieldsHasErrors.Count == 0)
                        {
                            IsSavable = true;
                        }
                    }
                    else
                    {
                        CanAdd = false;
                        BindExtProp(parentVM.Path, new List<AuxRecord>() { SelectedTable.SelectedItem }, true, true);
                    }
                }));
            }
        }

        private bool isExpanded;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                // Any assignment re-runs the SelectedRecord setter, which rebinds the editor for
                // the expanded table's current selection.
                SelectedRecord = null;    
            }
        }

        public LinkedTable SelectedTable
        {
            // Enumerable.First throws when no table is expanded, so callers rely on one table
            // always being expanded after a load.
            get { return Tables.First(table => table.IsExpanded); }
        }

        public bool canAdd;

        public bool CanAdd
        {
            get { return canAdd; }
            set { SetProperty(ref canAdd, value, () => CanAdd); }
        }

        public bool isSavable;
        public bool IsSavable
        {
            get { return isSavable; }
            private set
            {
                // The command is only told to re-query when SetProperty reports that the value
                // changed. The null check covers changes made before InitializeAsync creates the
                // command.
                if (SetProperty(ref isSavable, value, () => IsSavable))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (SaveLinkedPropCommand != null)
                        {
                            this.SaveLinkedPropCommand.RaiseCanExecuteChanged();
                        }
                    }));
                }
            }
        }

        private bool isRevertable;
        public bool IsRevertable
        {
            get { return isRevertable; }
            private set
            {
                // Same pattern as IsSavable: a real change refreshes the Revert command's enabled
                // state on the UI thread.
                if (SetProperty(ref isRevertable, value, () => IsRevertable))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (RevertLinkedPropCommand != null)
                        {
                            this.RevertLinkedPropCommand.RaiseCanExecuteChanged();
                        }
                    }));
                }
            }
        }
        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set { SetProperty(ref isVisible, value, () => IsVisible); }
        }

        private IJobViewModel parentVM;
        public IJobViewModel ParentVM
        {
            get { return parentVM; }
            set { SetProperty(ref parentVM, value, () => ParentVM); }
        }

        private ObservableCollection<LinkedTable> tables;
        public ObservableCollection<LinkedTable> Tables
        {
            get { return tables; }
            set { SetProperty(ref tables, value, () => Tables); }
        }
        #endregion

        #region Commands
        private RelayCommand saveLinkedPropCommand;
        public RelayCommand SaveLinkedPropCommand
        {
            get
            {
                return saveLinkedPropCommand;
            }
            set
            {
                SetProperty(ref saveLinkedPropCommand, value, () => SaveLinkedPropCommand);
            }
        }

        private RelayCommand revertLinkedPropCommand;
        public RelayCommand RevertLinkedPropCommand
        {
            get
            {
                return revertLinkedPropCommand;
            }
            set
            {
                SetProperty(ref revertLinkedPropCommand, value, () => RevertLinkedPropCommand);
            }
        }

        private RelayCommand deleteLinkedPropCommand;
        public RelayCommand DeleteLinkedPropCommand
        {
            get
            {
                return deleteLinkedPropCommand;
            }
            set
            {
                SetProperty(ref deleteLinkedPropCommand, value, () => DeleteLinkedPropCommand);
            }
        }

        private RelayCommand cancelSelectionCommand;
        public RelayCommand CancelSelectionCommand
        {
            get
            {
                return cancelSelectionCommand;
            }
            set
            {
                SetProperty(ref cancelSelectionCommand, value, () => CancelSelectionCommand);
            }
        }

        private RelayCommand updateRecordCommand;
        public RelayCommand UpdateRecordCommand
        {
            get
            {
                return updateRecordCommand;
            }
            set
            {
                SetProperty(ref updateRecordCommand, value, () => UpdateRecordCommand);
            }
        }

        /// <summary>
        /// Workflow and status updates need no work here, so this returns a finished task.
        /// </summary>
        public Task WorkflowUpdatedAsync()
        {
            return Task.CompletedTask;
        }
        #endregion

        public Task JobExecutionStatusUpdatedAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Nothing to load on activation; the data is read in SetJobAsync.
        /// </summary>
        public Task ActivateAsync()
        {
            return Task.FromResult(0);
        }

        public async Task SetJobAsync(Job inJob, bool bForceRefresh)
        {
            // Setting the same job again does nothing, unless a forced refresh of the same job
            // object is asked for.
            if (job == inJob && !bForceRefresh) return;

            job = inJob;

            // The flag brackets only these resets, so the tables loaded next are already tracked
            // as user edits would be.
            isInitializingProperties = true;
            IsDirty = false;
            IsSavable = false;
            IsRevertable = false;
            isInitializingProperties = false;
            // With bForceRefresh the first table is expanded; otherwise the table at curTableIndex
            // is.
            await ReadJobLinkedPropAsync(bForceRefresh);

            // Tables have already been cleared when there is no job, so the permission check is
            // skipped.
            if (job == null) return;

            bool isOffline = (parentVM as JobViewModel).IsOffline;
            UserDetails thisUserDetails = WorkflowModule.GetUser(parentVM.Path);
            bool isHeldJob = job.ActiveHolds.Count != 0;
            // A held job can be edited only by a user holding the CanUpdatePropsForHeldJobs
            // privilege; an unknown user counts as lacking it.
            bool userCanUpdate = thisUserDetails != null && thisUserDetails.HasPrivilege("CanUpdatePropsForHeldJobs");

            // The current value is ANDed in, so this line can only turn editing off. Example: an
            // open, online job with one active hold and a user without the privilege gives false.
            CanUpdateExtendedProperties = CanUpdateExtendedProperties && !job.IsJobClosed() && !isOffline && (!isHeldJob || userCanUpdate);
        }

        /// <summary>
        /// Asks the jobs manager for the tab's display name and whether the job has linked
        /// properties, and stores both.
        /// </summary>
        private async Task LoadTabBasicInfoAsync(string jobID)
        {
            Tuple<string, bool> linkedPropInfo = await WorkflowModule.GetManager<JobsManager>(parentVM.Path).GetJobLinkedPropertiesTabNameAsync(jobID);
            Name = linkedPropInfo.Item1;
            hasLinkedProp = linkedPropInfo.Item2;
        }

        public async Task InitializeAsync(IJobViewModel parent)
        {
            ParentVM = parent;
            // Lets WPF bindings read the base class's property-set collection while it is changed
            // off the UI thread, guarded by the same lock object.
            BindingOperations.EnableCollectionSynchronization(extPropSets, extPropSetLock);
            if (parent.Job != null && parent.Job.ID != null)
                await LoadTabBasicInfoAsync(parent.Job.ID);

            var configManager = WorkflowModule.GetManager<ConfigurationManager>(parent.Path);
            // The tab shows only when the job reported linked properties; without a job ID it
            // stays hidden.
            IsVisible = hasLinkedProp;

            SaveLinkedPropCommand = new RelayCommand(async () =>
            {
                try
                {
                    // The table position is saved before the save so that a later non-forced
                    // reload re-expands the same table.
                    curTableIndex = Tables.IndexOf(SelectedTable);
                    await SaveAsync();
                }
                catch (ExtPropNotFoundException ex)
                {
                    Logger.Log(() => "Failed to save linked properties: " + ex.Message, LogType.Error, "InitializeAsync");
                    DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Error);
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to save linked properties: " + ex.Message, LogType.Error, "InitializeAsync");
                    DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Error);
                }
            }, () => IsSavable, false);

            RevertLinkedPropCommand = new RelayCommand(async () =>
            {
                try
                {
                    await Revert();
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to revert linked properties: " + ex.Message, LogType.Error, "InitializeAsync");
                    DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Error);
                }

            }, () => IsRevertable, false);

            CancelSelectionCommand = new RelayCommand(() =>
            {
                try
                {
                    // Clearing the row first makes the SelectedRecord setter see no selection and
                    // switch to entering a new record.
                    SelectedTable.SelectedItem = null;
                    SelectedRecord = null;
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to cancel selection: " + ex.Message, LogType.Error, "InitializeAsync");
                    DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Error);
                }
            }, () => true, false);

            DeleteLinkedPropCommand = new RelayCommand(async () =>
            {
                try
                {
                    string question = string.Format(Resources.DeleteRecord);
                    string caption = Resources.ConfirmDeletion;
                    MessageBoxResult result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(question, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Stored so that a later non-forced reload returns to the table the record
                        // was deleted from.
                        curTableIndex = Tables.IndexOf(SelectedTable);
                        // Deletion is skipped without a message when there is no job or the job is
                        // closed.
                        if (job != null && !job.IsJobClosed())
                        {
                            // The progressor source is disposed once the delete call completes or
                            // throws.
                            using (var progSource = new ProgressorSource(Resources.UpdatingRecords, false))
                                await job.DeleteLinkedPropAsync(progSource.Progressor, SelectedRecord.ID, SelectedRecord.RecordContainer);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to delete selected linked prop: " + ex.Message, LogType.Error, "InitializeAsync");
                    DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Error);
                }
            }, () => true, false);

        }

        /// <summary>
        /// Replaces Tables with a fresh collection from the job, expands one table and resets the
        /// editor to add mode. Any failure, including an empty result or a stale index, is shown in
        /// a dialog and leaves the pane as it stands.
        /// </summary>
        private async Task ReadJobLinkedPropAsync(bool bForceRefresh)
        {
            if (job == null)
            {
                this.Tables = null;
                return;
            }

            try
            {
                IEnumerable<LinkedTable> tables = await job.GetJobLinkedPropertiesAsync();
                this.Tables = new ObservableCollection<LinkedTable>(tables);
                // curTableIndex is 0 until a save or delete sets it. Example: after saving in the
                // third table it is 2, so a non-forced reload expands Tables[2].
                if (bForceRefresh)
                    Tables.First().IsExpanded = true;
                else
                    Tables[curTableIndex].IsExpanded = true;
                // Expanding a table already selects its empty record; setting it again and then
                // assigning SelectedRecord binds that empty record into the editor.
                this.SelectedTable.SelectedItem = this.SelectedTable.EmptyRecord;
                this.SelectedRecord = null;
                this.CanAdd = true;
            }
            catch (Exception ex)
            {
                DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Error);
                return;
            }
        }

        /// <summary>
        /// Index into Tables of the table to re-expand on a non-forced reload; it defaults to 0.
        /// </summary>
        int curTableIndex;

        /// <summary>
        /// Writes the edited record back to the job, then clears the change set and all three
        /// flags. It does nothing when nothing is dirty, or when validation still fails after
        /// re-checking the last edited field.
        /// </summary>
        public async Task SaveAsync()
        {
            if (!IsDirty) return;
            if (!IsSavable)
            {
                // An edit may be dirty without its lost-focus check having run yet; replaying it
                // can enable Save.
                lostfocus_PropertyChanged(lastSender);
                if (!IsSavable) return;
            }

            if (job != null && !job.IsJobClosed())
            {
                // The three lists come from the base class's editor state and are passed as they
                // are, together with the selected record's ID. In add mode that record is the
                // table's empty record.
                Tuple<List<string>, List<string>, List<string>> correctResult = WriteOutExtProp();
                using (var progSource = new ProgressorSource(Resources.UpdatingRecords, false))
                    await job.SaveLinkedPropAsync(progSource.Progressor, SelectedRecord.ID, correctResult.Item1, correctResult.Item2, correctResult.Item3);

                CleanUpChangeSet();
                IsDirty = false;
                IsSavable = false;
                IsRevertable = false;
            }
            else
            {
                DialogHelper.ShowDialog(Resources.Error, Resources.ErrorSavingJob, MessageType.Error);
            }
        }

        /// <summary>
        /// Restores each changed field from the saved copy in curPropSets, then clears the change
        /// set and the Save, Revert and dirty flags.
        /// </summary>
        private async Task Revert()
        {
            if (!IsRevertable) return;

            if (job != null && !job.IsJobClosed())
            {
                foreach (int auxChangedIdx in changedPropSets)
                {
                    var recordFieldValue = recFieldValueMap[auxChangedIdx];
                    // With tracking off, the change the assignment triggers only re-runs error
                    // checks. The base bookkeeping therefore does not run while changedPropSets is
                    // being enumerated.
                    isTrackingChanges = false;
                    try
                    {
                        recordFieldValue.PropValue = curPropSets[auxChangedIdx];
                        // List-valued fields keep extra state that has its own Revert, awaited
                        // after the value is reset.
                        if (recordFieldValue is AuxRecordFieldValueList)
                            await ((AuxRecordFieldValueList)recordFieldValue).Revert();
                        // The restored value may clear or raise a field error, so validation is
                        // re-run for that field.
                        errorCheck_PropertyChanged(auxChangedIdx);
                    }
                    finally
                    {
                        // Restored in finally so that a failed revert does not leave change
                        // tracking switched off.
                        isTrackingChanges = true;
                    }
                }

                // A new set is assigned after the loop, because clearing inside it would break the
                // enumeration.
                changedPropSets = new HashSet<int>();
                IsRevertable = false;
                IsDirty = false;
                IsSavable = false;
            }
            else
            {
                DialogHelper.ShowDialog(Resources.Error, Resources.ErrorSavingJob, MessageType.Error);
            }
        }

        /// <summary>
        /// Any field change after initialization marks the pane dirty and remembers the sender for
        /// SaveAsync. With no job, changes are ignored.
        /// </summary>
        protected override void ci_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (isInitializingProperties) return;
            if (job == null) return;
            IsDirty = true;
            lastSender = sender;
        }

        /// <summary>
        /// Runs when a field loses focus. After the base class updates its change set and error
        /// list, this sets Save and Revert.
        /// </summary>
        protected override void lostfocus_PropertyChanged(object sender)
        {
            // do not change attributes if properties are being initialized
            if(!isTrackingChanges)
            {
                // still need to check error
                errorCheck_PropertyChanged(sender);
                return;
            }

            base.lostfocus_PropertyChanged(sender);

            // Nothing differs from the stored values any more, so Save and Revert are both turned
            // off.
            if (changedPropSets.Count == 0)
            {
                if (IsSavable)
                    IsSavable = false;

                if (IsRevertable)
                {
                    IsRevertable = false;
                    return;
                }
            }
            else
            {
                // Save & Undo
                // determine whether the save should be activated
                if (lstFieldsHasErrors.Count > 0 && IsSavable)
                    IsSavable = false;
                // validation check pass, and there are new changes
                else if (lstFieldsHasErrors.Count == 0 && !IsSavable && !isInitializingProperties && job != null)
                {
                    // Example: one changed field and no errors, with Save off, turns on both Save
                    // and Revert.
                    IsSavable = true;
                    IsRevertable = true;
                }
                // Any pending change keeps Revert available, even when an error keeps Save off.
                if (!IsRevertable)
                    IsRevertable = true;
            }
        }

    }
}
