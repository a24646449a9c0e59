/*
 * Backs a job pane panel that shows a job's linked tables of records and lets the user add, edit,
 * revert and delete records in the table that is expanded. SetJobAsync loads the tables through
 * the job and drops the pane into new-record mode. The SelectedRecord setter then binds either the
 * table's EmptyRecord or the grid selection into the editable fields through the inherited
 * BindExtProp. Field edits flow through ci_PropertyChanged and lostfocus_PropertyChanged, which
 * derive IsDirty, IsSavable and IsRevertable from the inherited change and error sets, and the
 * commands act on those flags. ParentVM must be set by InitializeAsync before a job is set, since
 * SelectedRecord and SetJobAsync read it. LinkedTable holds one table's columns, records, empty
 * record and selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.JobPane.JobPanels;
using Res = ArcGIS.Desktop.Internal.Workflow.Properties.Resources;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
    internal class LinkedPropertiesViewModel : Internal.Workflow.Dialogs.ExtPropCommonViewModel, IJobPanelViewModel, ISaveJobPaneViewModel
    {
        /// <summary>
        /// Job whose tables are shown; null leaves Tables null and makes SetJobAsync skip the
        /// privilege checks.
        /// </summary>
        private Job job = null;
        /// <summary>
        /// Filled by LoadTabBasicInfoAsync and read only once, when InitializeAsync sets IsVisible.
        /// </summary>
        private bool hasLinkedProp = false;
        /// <summary>
        /// Field that last raised an edit while a job was set; SaveAsync replays validation on it.
        /// </summary>
        private object lastSender = null;

        /// <summary>
        /// Position of the expanded table, captured before a save or delete; a non-forced reload
        /// expands this index again. It starts at 0.
        /// </summary>
        private int curTableIndex;

        private bool isDirty;
        private bool isExpanded;
        public bool canAdd;
        public bool isSavable;
        private bool isRevertable;
        private bool isVisible;
        private IJobViewModel parentVM;
        private ObservableCollection<Internal.Workflow.JobPane.JobPanels.LinkedTable> tables;

        /// <summary>
        /// Starts true, so edits are ignored until the first SetJobAsync turns it off after
        /// resetting the flags.
        /// </summary>
        private bool isInitializingProperties = true;
        private string tabName = Res.ExtendedProperties;
        /// <summary>
        /// Cleared by Revert while restoring values, so the field callbacks this triggers only
        /// re-run error checks instead of recomputing the save and revert flags.
        /// </summary>
        private bool isTrackingChanges = true;

        public LinkedPropertiesViewModel()
        {
        }

        #region Commands

        private RelayCommand saveLinkedPropCommand;
        private RelayCommand revertLinkedPropCommand;
        private RelayCommand deleteLinkedPropCommand;
        private RelayCommand cancelSelectionCommand;
        private RelayCommand updateRecordCommand;

        #endregion Commands

        #region Properties

        public string Name
        {
            get { return tabName; }
            set
            {
                SetProperty(ref tabName, value, () => Name);
            }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            private set
            {
                SetProperty(ref isDirty, value, () => IsDirty);
            }
        }
        /// <summary>
        /// While CanAdd is true this returns the expanded table's EmptyRecord, the blank entry for
        /// a new record; otherwise it returns the grid selection.
        /// </summary>
        public AuxRecord SelectedRecord
        {
            get
            {
                if (!CanAdd)
                    return SelectedTable.SelectedItem;
                return SelectedTable.EmptyRecord;
            }
            // The assigned value is ignored. The record to bind is chosen from
            // SelectedTable.SelectedItem, and the work runs synchronously on the UI thread.
            set
            {             
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    IsRevertable = false;
                    IsSavable = false;
                    // A null selection or an ID of -1 means new-record mode. Only that mode makes
                    // the blank form savable at once, and only when binding left no field errors.
                    if ((SelectedTable.SelectedItem == null) || (SelectedTable.SelectedItem.ID == -1))
                    {
                        CanAdd = true;
                        BindExtProp(ParentVM.Path, new List<AuxRecord>() { SelectedTable.EmptyRecord }, enforcePrivs: true, isLinkedProp: true);
                        if (lstFieldsHasErrors.Count == 0)
                            IsSavable = true;
                    }
                    else
                    {
                        CanAdd = false;
                        BindExtProp(ParentVM.Path, new List<AuxRecord>() { SelectedTable.SelectedItem }, enforcePrivs: true, isLinkedProp: true);
                    }
                }));
            }
        }
        /// <summary>
        /// Assigning any value only rebinds the editor to the current selection through
        /// SelectedRecord; the value itself is not stored.
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                SelectedRecord = null;
            }
        }
        /// <summary>
        /// First expanded table. First throws InvalidOperationException when no table is expanded,
        /// and Tables being null throws as well.
        /// </summary>
        public Internal.Workflow.JobPane.JobPanels.LinkedTable SelectedTable
        {
            get
            {
                return Tables.First(table => table.IsExpanded == true);
            }
        }

        public bool CanAdd
        {
            get { return canAdd; }
            set
            {
                SetProperty(ref canAdd, value, () => CanAdd);
            }
        }

        /// <summary>
        /// Only an actual change re-queries the save command on the UI thread, because that
        /// command's can-execute reads this flag.
        /// </summary>
        public bool IsSavable
        {
            get { return isSavable; }
            private set
            {
                if (!SetProperty(ref isSavable, value, () => IsSavable))
                    return;
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    if (SaveLinkedPropCommand != null)
                        SaveLinkedPropCommand.RaiseCanExecuteChanged();
                }));
            }
        }

        /// <summary>
        /// Same pattern as IsSavable, for the revert command.
        /// </summary>
        public bool IsRevertable
        {
            get { return isRevertable; }
            private set
            {
                if (!SetProperty(ref isRevertable, value, () => IsRevertable))
                    return;
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    if (RevertLinkedPropCommand != null)
                        RevertLinkedPropCommand.RaiseCanExecuteChanged();
                }));
            }
        }

        public bool IsVisible
        {
            set
            {
                SetProperty(ref isVisible, value, () => IsVisible);
            }
            get
            {
                return isVisible;
            }
        }

        public IJobViewModel ParentVM
        {
            get { return parentVM; }
            set
            {
                SetProperty(ref parentVM, value, () => ParentVM);
            }
        }

        public ObservableCollection<Internal.Workflow.JobPane.JobPanels.LinkedTable> Tables
        {
            get { return tables; }
            set
            {
                SetProperty(ref tables, value, () => Tables);
            }
        }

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

        #endregion Properties

        #region Methods

        public Task WorkflowUpdatedAsync()
        {
            return Task.CompletedTask;
        }

        public Task JobExecutionStatusUpdatedAsync()
        {
            return Task.CompletedTask;
        }

        public Task ActivateAsync()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Reloads the tables and then narrows the inherited CanUpdateExtendedProperties.
        /// </summary>
        public async Task SetJobAsync(Job inJob, bool bForceRefresh)
        {
            // Setting the same job again does nothing and does not reload its tables, unless
            // bForceRefresh is true.
            if (this.job == inJob && !bForceRefresh)
                return;

            job = inJob;

            // The flags are reset before the reload so state from the previous job cannot enable
            // saving.
            isInitializingProperties = true;
            IsDirty = false;
            IsSavable = false;
            IsRevertable = false;
            isInitializingProperties = false;

            await ReadJobLinkedPropAsync(bForceRefresh);

            if (job == null)
                return;

            // The as-cast yields null when the parent is not a JobViewModel, and reading IsOffline
            // then throws.
            bool isOffline = ((parentVM as JobViewModel)).IsOffline;
            UserDetails user = WorkflowModule.GetUser(parentVM.Path);
            bool bOnHold = job.ActiveHolds.Count > 0;
            bool bHasPriv = (user != null) && user.HasPrivilege("CanUpdatePropsForHeldJobs");
            // This ANDs with the current value, so it can only turn false here. For example, a job
            // with one active hold and a user without CanUpdatePropsForHeldJobs ends up false even
            // while the job is open and online.
            CanUpdateExtendedProperties = CanUpdateExtendedProperties && 
                                            !job.IsJobClosed() &&
                                            !isOffline &&
                                            ((!bOnHold) || bHasPriv);
        }

        /// <summary>
        /// Sets the parent first, because LoadTabBasicInfoAsync and the commands read its Path. It
        /// then loads the tab name and visibility and creates the five commands.
        /// </summary>
        public async Task InitializeAsync(IJobViewModel parent)
        {
            ParentVM = parent;

            // Registers the inherited lock for extPropSets so WPF can bind to that collection
            // while it is changed off the UI thread.
            BindingOperations.EnableCollectionSynchronization(extPropSets, extPropSetLock);

            if (parent.Job != null && parent.Job.ID != null)
                await LoadTabBasicInfoAsync(parent.Job.ID);
            ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(parent.Path);
            IsVisible = hasLinkedProp;

            // Saving records which table is expanded so the next non-forced reload re-expands it.
            // Failures are logged and shown rather than thrown, and can-execute follows IsSavable.
            SaveLinkedPropCommand = new RelayCommand(async () =>
            {
                try
                {   
                    curTableIndex = Tables.IndexOf(SelectedTable);
                    await SaveAsync();
                }
                catch (ExtPropNotFoundException e)
                {
                    Logger.Log(() => { return "Failed to save linked properties: " + e.Message; }, LogMessageType.ERROR, "InitializeAsync");
                    DialogHelper.ShowDialog(Res.Error, e.Message, MessageType.Exclamation);
                }
                catch (Exception e)
                {
                    Logger.Log(() => { return "Failed to save linked properties: " + e.Message; }, LogMessageType.ERROR, "InitializeAsync");
                    DialogHelper.ShowDialog(Res.Error, e.Message, MessageType.Exclamation);
                }
            }, () => { return IsSavable; });

            // Revert failures are logged and shown; can-execute follows IsRevertable.
            RevertLinkedPropCommand = new RelayCommand(async () =>
            {
                try
                {
                    await Revert();
                }
                catch (Exception e)
                {
                    Logger.Log(() => { return "Failed to revert linked properties: " + e.Message; }, LogMessageType.ERROR, "InitializeAsync");
                    DialogHelper.ShowDialog(Res.Error, e.Message, MessageType.Exclamation);
                }
            }, () => { return IsRevertable; });

            // Clearing the grid selection and then running the SelectedRecord setter puts the pane
            // into new-record mode with the blank record bound.
            CancelSelectionCommand = new RelayCommand(() =>
            {
                try
                {
                    SelectedTable.SelectedItem = null;
                    SelectedRecord = null;
                }
                catch (Exception e)
                {
                    Logger.Log(() => { return "Failed to cancel selection: " + e.Message; }, LogMessageType.ERROR, "InitializeAsync");
                    DialogHelper.ShowDialog(Res.Error, e.Message, MessageType.Exclamation);
                }
            }, () => { return true; });

            // Deletes after a Yes confirmation, and only while the job is open.
            DeleteLinkedPropCommand = new RelayCommand(async () =>
            {
                try
                {
                    string sMsg = String.Format(Res.DeleteRecord);
                    string sCap = Res.ConfirmDeletion;
                    MessageBoxResult msgResult = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(sMsg, sCap, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (msgResult == MessageBoxResult.Yes)
                    {
                        curTableIndex = Tables.IndexOf(SelectedTable);
                        if (job != null && !job.IsJobClosed())
                        {
                            using (ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource progSource = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource(Res.UpdatingRecords))
                                await job.DeleteLinkedPropAsync(progSource.Progressor, SelectedRecord.ID, SelectedRecord.RecordContainer);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(() => { return "Failed to delete selected linked prop: " + e.Message; }, LogMessageType.ERROR, "InitializeAsync");
                    DialogHelper.ShowDialog(Res.Error, e.Message, MessageType.Exclamation);
                }
            }, () => { return true; });
        }

        /// <summary>
        /// Does nothing unless something was edited. It writes the bound fields back through the
        /// job and then clears the change set and all three flags.
        /// </summary>
        public async Task SaveAsync()
        {
            if (!IsDirty)
                return;

            // The flag may still be false because no focus loss ran after the last edit. Replaying
            // validation on the last edited field can turn it true, and if it stays false the save
            // is dropped silently.
            if (!IsSavable)
            {
		        //manual trigger to force validation of the fields since we can no longer response to LostFocus event
                lostfocus_PropertyChanged(lastSender);
                if (!IsSavable)
                    return;
            }

            if (job != null && !job.IsJobClosed())
            {
                // The three values built by the inherited WriteOutExtProp are passed to
                // SaveLinkedPropAsync unchanged, alongside the record ID.
                var tuple = WriteOutExtProp();
                using (ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource progSource = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource(Res.UpdatingRecords))
                    await job.SaveLinkedPropAsync(progSource.Progressor, SelectedRecord.ID, tuple.Item1, tuple.Item2, tuple.Item3);

                CleanUpChangeSet();

                IsDirty = false;
                IsSavable = false;
                IsRevertable = false;
            }
            else
            {
                // A null or closed job only gets an error dialog, and the dirty state is kept.
                DialogHelper.ShowDialog(Res.Error, Res.ErrorSavingJob, MessageType.Exclamation);
            }
        }

        /// <summary>
        /// Restores each changed field from curPropSets, keyed by the same index as
        /// recFieldValueMap, then clears the change set and the flags.
        /// </summary>
        private async Task Revert()
        {
            if (!IsRevertable)
                return;

            if (job != null && !job.IsJobClosed())
            {
                foreach (var auxChangedIdx in changedPropSets)
                {
		            AuxRecordFieldValueText auxPropValue = recFieldValueMap[auxChangedIdx];
                    isTrackingChanges = false;
                    try
                    {
                        auxPropValue.PropValue = curPropSets[auxChangedIdx];
                        // List-valued fields also hold their own state, so they get their own
                        // Revert after the value is restored.
                        if (auxPropValue is AuxRecordFieldValueList)
                        {
                            await ((AuxRecordFieldValueList)auxPropValue).Revert();
                        }
                        // Re-checks the restored value so stale error markers for that field are
                        // cleared.
                        errorCheck_PropertyChanged(auxChangedIdx);
                    }
                    finally
                    {
                        // The finally resets tracking even if a list revert throws; otherwise
                        // every later edit would skip the save and revert logic.
                        isTrackingChanges = true;
                    }
                }
                // Replaced with an empty set so the next lostfocus sees no pending changes.
                changedPropSets = new HashSet<int>();
                IsRevertable = false;
                IsDirty = false;
                IsSavable = false;
            }
            else
            {
                DialogHelper.ShowDialog(Res.Error, Res.ErrorSavingJob, MessageType.Exclamation);
            }
        }

        #endregion Methods

        #region Overrides

        /// <summary>
        /// Any field change marks the pane dirty once a job is set and initialization has finished,
        /// and remembers the field for SaveAsync.
        /// </summary>
        protected override void ci_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (isInitializingProperties)
                return;

            if (job != null)
            {
                IsDirty = true;
                lastSender = sender;
            }
        }

        /// <summary>
        /// Recomputes IsSavable and IsRevertable from changedPropSets and lstFieldsHasErrors after
        /// the base handler has run for this field.
        /// </summary>
        protected override void lostfocus_PropertyChanged(object sender)
        {
            if (!isTrackingChanges)
            {
                //inside clean up activity BindExtProp will be triggered even if IsTrackingChanges is false.
                //thus we will fire the same event to try to do error check on the reverted values
                errorCheck_PropertyChanged(sender);
                return;
            }

            base.lostfocus_PropertyChanged(sender);


            // With no pending changes, neither saving nor reverting is offered.
            if (changedPropSets.Count == 0)
            {
                if (IsSavable)
                    IsSavable = false;

                if (IsRevertable)
                {
                    IsRevertable = false;
                }
            }
            else
            {
                // Example: one changed field with one error gives savable false and revertable
                // true. One changed field with no errors, after initialization with a job set,
                // gives both true.
                if (lstFieldsHasErrors.Count > 0 && IsSavable)
                {
                    IsSavable = false;
                }
                else if (lstFieldsHasErrors.Count == 0 && !IsSavable && !isInitializingProperties && job != null)
                {
                    IsSavable = true;
                    IsRevertable = true;
                }

                // Any pending change keeps revert available, whatever the error count.
                if (!IsRevertable)
                {
                    IsRevertable = true;
                }
            }

        }

        #endregion Overrides

        /// <summary>
        /// A null job clears Tables. Otherwise the tables are fetched and one is expanded, and the
        /// pane is put into new-record mode. Any exception, including First failing on an empty
        /// result, is shown in a dialog and not rethrown.
        /// </summary>
        private async Task ReadJobLinkedPropAsync(bool bForceRefresh)
        {
            if (job == null)
            {
                Tables = null;
                return;
            }

            try
            {
                var tables = await job.GetJobLinkedPropertiesAsync();
                Tables = new ObservableCollection<Internal.Workflow.JobPane.JobPanels.LinkedTable>(tables);

                if (bForceRefresh)
                {
                    // A forced refresh starts from the first table. Setting IsExpanded on a
                    // LinkedTable also sets its SelectedItem to EmptyRecord.
                    Tables.First().IsExpanded = true;
                }
                else
                {
                    // A non-forced load re-expands the table that was current when the last save
                    // or delete ran.
                    Tables[curTableIndex].IsExpanded = true;
                }
                // With the blank record selected, the SelectedRecord setter (its value is ignored)
                // binds that record, and CanAdd is set for add mode.
                SelectedTable.SelectedItem = SelectedTable.EmptyRecord;
                SelectedRecord = null;
                CanAdd = true;
            }
            catch (Exception ex)
            {
                DialogHelper.ShowDialog(Res.Error, ex.Message, MessageType.Exclamation);
            }
        }

        /// <summary>
        /// Reads the tab caption and whether the job has linked properties. It uses parentVM, so it
        /// must run after ParentVM is set.
        /// </summary>
        private async Task LoadTabBasicInfoAsync(string jobID)
        {
            JobsManager jobsManager = WorkflowModule.GetManager<JobsManager>(parentVM.Path);
            Tuple<string, bool> tuple = await jobsManager.GetJobLinkedPropertiesTabNameAsync(jobID);
            Name = tuple.Item1;
            hasLinkedProp = tuple.Item2;
        }
    }

    /// <summary>
    /// One linked table: its container and alias, grid columns, records, blank record for adding,
    /// and current selection.
    /// </summary>
    internal class LinkedTable : PropertyChangedBase
    {
        #region Properties

        public string RecordContainer
        {
            get;

            internal set;
        }

        public string TableAlias
        {
            get;

            internal set;
        }

        public ReadOnlyObservableCollection<DataGridColumn> FieldDefs
        {
            get { return fieldDefs; }
            set
            {
                SetProperty(ref fieldDefs, value, () => FieldDefs);
            }
        }

        /// <summary>
        /// Blank record bound when adding. It is selected whenever the table is expanded, and the
        /// view model treats it as new through its null-or-minus-one ID test.
        /// </summary>
        public AuxRecord EmptyRecord
        {
            get;
            set;
        }

        public ObservableCollection<AuxRecord> Records
        {
            get { return records; }
            set
            {
                SetProperty(ref records, value, () => Records);
            }
        }

        /// <summary>
        /// Only a real change has side effects: expanding selects EmptyRecord, collapsing clears
        /// the selection, and SelectedItem is then notified explicitly.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (SetProperty(ref isExpanded, value, () => IsExpanded))
                {
                    if (value)
                    {
                        SelectedItem = EmptyRecord;
                    }
                    else
                    {
                        SelectedItem = null;
                    }
                    NotifyPropertyChanged(() => SelectedItem);
                }
            }
        }

        public AuxRecord SelectedItem
        {
            get { return selectedItem; }
            set
            {
                SetProperty(ref selectedItem, value, () => SelectedItem);
            }
        }

        private ReadOnlyObservableCollection<DataGridColumn> fieldDefs;
        private ObservableCollection<AuxRecord> records;
        private bool isExpanded;
        private AuxRecord selectedItem;

        /// <summary>
        /// Builds one text column per field of fieldDef on the UI thread, in field order. Each
        /// column has a fixed 50 width, an 80 minimum and a format prefixed with a space. For three
        /// fields, columns 0 and 1 stay at width 50 and column 2 takes the remaining star width. A
        /// record with no fields yields an empty collection.
        /// </summary>
        public ReadOnlyObservableCollection<DataGridColumn> CreateColumns(AuxRecord fieldDef)
        {
            return Application.Current.Dispatcher.Invoke<ReadOnlyObservableCollection<DataGridColumn>>(() =>
            {
                List<DataGridColumn> columns = new List<DataGridColumn>();
                for (int i = 0; i < fieldDef.RecValue.Count; i++)
                {
                    AuxRecordFieldValueText fieldValue = fieldDef.RecValue[i];
                    DataGridTextColumn column = new DataGridTextColumn();
                    column.DisplayIndex = i;
                    column.Header = fieldValue.DisplayName;
                    column.MinWidth = 80;
                    column.Width = new DataGridLength(50);
                    // For i = 2 the path is RecValue[2].GridDisplayValue, so each row is read from
                    // its own record's field at the same position.
                    column.Binding = new System.Windows.Data.Binding("RecValue[" + i + "].GridDisplayValue");
                    if (fieldValue.DisplayType == ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType.Date)
                    {
                        // Date fields use the current culture's short date pattern and sort on
                        // Ticks rather than on the formatted text.
                        column.Binding.StringFormat = " " + DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                        column.SortMemberPath = "RecValue[" + i + "].GridDisplayValue.Ticks";//note that sortmempath bind to property, not field
                    }
                    else
                        column.Binding.StringFormat = " " + "{0}";
                    // Only the last column is star-sized, so it fills the width left by the
                    // others.
                    if (i == (fieldDef.RecValue.Count - 1))
                    {
                        column.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    }
                    columns.Add(column);
                }
                return new ReadOnlyObservableCollection<DataGridColumn>(new ObservableCollection<DataGridColumn>(columns));
            });
        }
        #endregion Properties
    }
}
