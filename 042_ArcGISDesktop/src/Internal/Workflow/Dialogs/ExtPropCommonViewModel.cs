/*
 * Holds the editable property values of auxiliary records for a dialog and tracks which of them
 * the user has changed or left in error. BindExtProp loads the records and drops any field not
 * allowed by RestrictProperties. It then fills maps keyed by each field's auxRecId: the field
 * object, its value at bind time, and the error list. Edits come in through LostFocusCommand,
 * either directly or after a folder, file or dataset picker sets a value, and the current value is
 * compared with the bind-time value to update the change set. A subclass reads results with
 * WriteOutExtProp or WriteOutRelProp and then calls CleanUpChangeSet to make the saved values the
 * new baseline.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Specialized;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Workflow;
using Microsoft.Win32;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    internal class ExtPropCommonViewModel : ViewModelBase
    {
        #region Members / Properties 
        protected object extPropSetLock = new object();
        /// <summary>
        /// Records shown in the dialog; after BindExtProp it holds only records with at least one
        /// visible field.
        /// </summary>
        protected ObservableCollection<AuxRecord> extPropSets = new ObservableCollection<AuxRecord>();
        /// <summary>
        /// Maps auxRecId to its field object; every command parameter is looked up here, so an id
        /// that was not bound throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<int, AuxRecordFieldValueText> recFieldValueMap = new Dictionary<int,AuxRecordFieldValueText>();
        /// <summary>
        /// Baseline value of each field at bind time or at the last CleanUpChangeSet, used to
        /// decide whether an edit is a real change.
        /// </summary>
        protected Dictionary<int, string> curPropSets = new Dictionary<int, string>();
        /// <summary>
        /// Ids whose current value differs from the baseline; being a set, repeated edits to one
        /// field record its id once.
        /// </summary>
        protected HashSet<int> changedPropSets = new HashSet<int>();
        /// <summary>
        /// Ids of fields whose HasError is set; errorCheck_PropertyChanged keeps it free of
        /// duplicates.
        /// </summary>
        protected List<int> lstFieldsHasErrors = new List<int>();

        private bool canUpdateExtProperties = false;
        /// <summary>
        /// Null means every field is shown; otherwise BindExtProp keeps only fields named here.
        /// </summary>
        protected ICollection<string> visibleProps = null;

        public ObservableCollection<ArcGIS.Desktop.Workflow.Models.JobModels.AuxRecord> ExtPropSets {
            get { return extPropSets; }
            set { SetProperty(ref extPropSets, value, () => ExtPropSets); }
        }

        /// <summary>
        /// Set by BindExtProp from the current user's privileges each time records are bound.
        /// </summary>
        public bool CanUpdateExtendedProperties
        {
            get { return canUpdateExtProperties; }
            set { SetProperty(ref canUpdateExtProperties, value, () => CanUpdateExtendedProperties); }
        }
        #endregion

        #region Constructor
        public ExtPropCommonViewModel()
        {
            // Hooks the add handler once, so every record later added to the collection gets its
            // PropertyChanged wired to ci_PropertyChanged.
            ExtPropSets.CollectionChanged += new NotifyCollectionChangedEventHandler(recSets_CollectionChanged);
        }
        #endregion

        #region Commands
        //Open Folder Dialog Button
        private RelayCommand openFolderCommand = null;
        public RelayCommand OpenFolderCommand
        {
            get
            {
                // Created on first read and reused afterwards; its can-execute check always
                // returns true.
                if (openFolderCommand == null)
                {
                    openFolderCommand = new RelayCommand((param) => { OpenFolderDialog(param); }, () => { return true; }, true, true);
                }
                return openFolderCommand;
            }
            set { SetProperty(ref openFolderCommand, value, () => OpenFolderCommand); }
        }

        //Open File Dialog Button
        private RelayCommand openFileCommand = null;
        public RelayCommand OpenFileCommand
        {
            get
            {
                if (openFileCommand == null)
                {
                    openFileCommand = new RelayCommand((param) => { OpenFileDialog(param); }, () => { return true; }, true, true);
                }
                return openFileCommand;
            }
            set { SetProperty(ref openFileCommand, value, () => OpenFileCommand); }
        }
        //Open Geo Dataset Dialog Button
        private RelayCommand openGeoDatasetCommand = null;
        public RelayCommand OpenGeoDatasetCommand
        {
            get
            {
                if (openGeoDatasetCommand == null)
                {
                    openGeoDatasetCommand = new RelayCommand((param) => { OpenGeoDatasetDialog(param); }, () => { return true; }, true, true);
                }
                return openGeoDatasetCommand;
            }
            set { SetProperty(ref openGeoDatasetCommand, value, () => OpenGeoDatasetCommand); }
        }
        private RelayCommand lostFocusCommand = null;
        /// <summary>
        /// Its parameter must be a field's auxRecId as a boxed int; the pickers also run it after
        /// setting a value, so every path that changes a value goes through the same error and
        /// change tracking.
        /// </summary>
        public RelayCommand LostFocusCommand
        {
            get
            {
                if (lostFocusCommand == null)
                {
                    lostFocusCommand = new RelayCommand((param) => { LostPropFocus(param); }, () => { return true; }, true, true);
                }

                return lostFocusCommand;
            }
            set { SetProperty(ref lostFocusCommand, value, () => LostFocusCommand); }
        }
        #endregion

        /// <summary>
        /// Shows a folder picker for the field with the given auxRecId; on OK it stores the path
        /// and runs LostFocusCommand, while cancelling leaves both the value and the change set
        /// untouched.
        /// </summary>
        private void OpenFolderDialog(object aParameter)
        {
            // Unboxing cast: a parameter that is not an int throws InvalidCastException.
            int auxRecId = (int)aParameter;

            AuxRecordFieldValueText recValue = recFieldValueMap[auxRecId];

            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.ShowNewFolderButton = true;
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    recValue.PropValue = folderBrowserDialog.SelectedPath;
                    LostFocusCommand.Execute(auxRecId);
                }
            }
        }

        private void OpenFileDialog(object aParameter)
        {
            int auxRecId = (int)aParameter;

            AuxRecordFieldValueText recValue = recFieldValueMap[auxRecId];

            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.RestoreDirectory = true;

            // The field's own filter string is used only when it is non-empty; otherwise the
            // dialog keeps its default filter.
            string filters = recValue.Filter;
            if (filters.Length > 0)
                openFileDialog.Filter = filters;

            bool? choice = openFileDialog.ShowDialog();
            // ShowDialog gives true only when a file was chosen; false or null leaves the value
            // unchanged.
            if (choice.HasValue && choice.Value == true)
            {
                recValue.PropValue = openFileDialog.FileName;
                LostFocusCommand.Execute(auxRecId);
            }
        }
        
        private void OpenGeoDatasetDialog(object aParameter)
        {
            int auxRecId = (int)aParameter;

            AuxRecordFieldValueText recValue = recFieldValueMap[auxRecId];

            // Single selection in open mode, so at most one selected item comes back.
            BrowseEnvironment browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_composite_addToMap");
            browseEnvironment.IsMultipleSelect = false;
            browseEnvironment.IsSaveMode = false;
            bool? result = BrowseDialog.ShowDialog(browseEnvironment);
            // A false result returns here, and a null result fails the next check too, so neither
            // changes the value.
            if (result.HasValue && result.Value == false) return;
            if (result.HasValue && result.Value == true)
            {
                // Like the folder and file pickers, this runs LostFocusCommand, so the new value is
                // checked for errors and recorded in the change set.
                recValue.PropValue = browseEnvironment.SelectedItems.First().Path;
                LostFocusCommand.Execute(auxRecId);
            }
        }

        /// <summary>
        /// Forwards to the virtual lostfocus_PropertyChanged so subclasses can add their own
        /// handling.
        /// </summary>
        private void LostPropFocus(object aParameter)
        {
            lostfocus_PropertyChanged(aParameter);
        }

        /// <summary>
        /// Rebinds the dialog to a new set of records, resetting all tracking state. Each RecValue
        /// entry must be an AuxRecordFieldValueText, and auxRecIds must be unique across all
        /// results. The passed records are changed in place, because hidden fields are removed from
        /// their RecValue lists.
        /// </summary>
        protected void BindExtProp(string path, IEnumerable<AuxRecord> results, bool enforcePrivs = true, bool isLinkedProp = false)
        {
            UserDetails user = WorkflowModule.GetUser(path);
            // Null user means no updates. With enforcePrivs false, any user who is found may
            // update. Otherwise linked properties need ManageLinkedProperties and all others need
            // ManageExtendedProperties.
            CanUpdateExtendedProperties = (user != null && (!enforcePrivs || (isLinkedProp ? (user.HasPrivilege("ManageLinkedProperties")) : (user.HasPrivilege("ManageExtendedProperties")))));
            // Unsubscribed by hand because Clear raises a Reset without the old items, and the
            // collection handler only processes Add.
            foreach (AuxRecord oldRec in ExtPropSets)
                oldRec.PropertyChanged -= new PropertyChangedEventHandler(ci_PropertyChanged);
            ExtPropSets.Clear();
            curPropSets.Clear();
            recFieldValueMap.Clear();
            changedPropSets.Clear();
            lstFieldsHasErrors.Clear();
            foreach (AuxRecord ci in results)
            {
                // Walks backward so that RemoveAt does not shift entries that have not been
                // visited yet.
                for (int i = ci.RecValue.Count - 1; i >= 0; i--)
                {
                    AuxRecordFieldValueText avt = (AuxRecordFieldValueText)ci.RecValue[i];

                    if (visibleProps != null)
                    {
                        string auxContainer = ci.RecordContainer;
                        string auxExpr = "." + avt.FieldName;
                        // Example: container "a.b.Table" and field "Status" give "Table.Status"
                        // and "a.b.Table.Status", and the field is kept if either is listed; a
                        // container without a dot gives the same string twice, because LastIndexOf
                        // returns -1.
                        string gpExpr1 = auxContainer.Substring(auxContainer.LastIndexOf(".") + 1) + auxExpr;
                        string gpExpr2 = auxContainer + auxExpr;
                        if (!visibleProps.Contains(gpExpr1) && !visibleProps.Contains(gpExpr2))
                        {
                            ci.RecValue.RemoveAt(i);
                            continue;
                        }
                    }

                    int recId = avt.auxRecId;
                    // Dictionary.Add throws ArgumentException if the same auxRecId appears twice.
                    curPropSets.Add(recId, avt.PropValue);
                    recFieldValueMap.Add(recId, avt);
                    // Seeds the error list from each field's state at bind time.
                    if (avt.HasError) { lstFieldsHasErrors.Add(recId); }
                }
                // A record whose fields are all hidden is not shown.
                if (ci.RecValue.Count > 0) ExtPropSets.Add(ci);
            }
        }

        /// <summary>
        /// Returns three parallel lists in which the same index refers to the same field, covering
        /// only changed fields, in the set's enumeration order.
        /// </summary>
        protected Tuple<List<string>, List<string>, List<string>> WriteOutExtProp()
        {
            List<string> parContainers = new List<string>();
            List<string> fields = new List<string>();
            List<string> propValues = new List<string>();
            foreach (int ci in changedPropSets)
            {
                AuxRecordFieldValueText avt = recFieldValueMap[ci];
                parContainers.Add(avt.ParentContainer);
                fields.Add(avt.FieldName);
                propValues.Add(avt.PropValue);
            }
            return Tuple.Create(parContainers, fields, propValues);
        }

        /// <summary>
        /// Like WriteOutExtProp, but it covers every bound field whether or not it changed.
        /// </summary>
        protected Tuple<List<string>, List<string>, List<string>> WriteOutRelProp()
        {
            List<string> parContainers = new List<string>();
            List<string> fields = new List<string>();
            List<string> propValues = new List<string>();
            foreach (AuxRecordFieldValueText recValue in recFieldValueMap.Values)
            {
                parContainers.Add(recValue.ParentContainer);
                fields.Add(recValue.FieldName);
                propValues.Add(recValue.PropValue);
            }
            return Tuple.Create(parContainers, fields, propValues);
        }

        /// <summary>
        /// Makes the current values of changed fields the new baseline. After this, editing a field
        /// back to its old value counts as a change.
        /// </summary>
        protected void CleanUpChangeSet()
        {
            foreach (int ci in changedPropSets)
            {
                AuxRecordFieldValueText avt = recFieldValueMap[ci];
                curPropSets[ci] = avt.PropValue;
            }
            changedPropSets = new HashSet<int>();
        }

        #region  INotifyPropertyChanged 
        /// <summary>
        /// Only Add is handled here; BindExtProp removes the old records' PropertyChanged
        /// subscription before it clears the collection.
        /// </summary>
        protected void recSets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object item in e.NewItems)
                {
                    var propertyChanged = item as AuxRecord;
                    if (propertyChanged != null)
                        propertyChanged.PropertyChanged += new PropertyChangedEventHandler(ci_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Does nothing here; subclasses override it to react to edits on bound records.
        /// </summary>
        protected virtual void ci_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Example: baseline "A"; the user types "B", so the id is added to the change set; typing
        /// "A" again removes it. The comparison is an ordinal string comparison.
        /// </summary>
        protected virtual void lostfocus_PropertyChanged(object sender)
        {
            Tuple<int, AuxRecordFieldValueText> tRec = errorCheck_PropertyChanged(sender);
            int auxRecId = tRec.Item1;
            AuxRecordFieldValueText recValue = tRec.Item2;
            if (recValue.PropValue != curPropSets[auxRecId])
            {
                changedPropSets.Add(auxRecId);
            }
            else if (changedPropSets.Contains(auxRecId))
            {
                changedPropSets.Remove(auxRecId);
            }
        }

        /// <summary>
        /// Brings the error list into line with the field's HasError and returns the id and field
        /// so callers avoid a second lookup; an unbound id throws KeyNotFoundException.
        /// </summary>
        protected Tuple<int, AuxRecordFieldValueText> errorCheck_PropertyChanged(object sender)
        {
            int auxRecId = (int)sender;
            AuxRecordFieldValueText recValue = recFieldValueMap[auxRecId];
            if (recValue.HasError && !lstFieldsHasErrors.Contains(auxRecId)) { lstFieldsHasErrors.Add(auxRecId); }
            else if (!recValue.HasError && lstFieldsHasErrors.Contains(auxRecId)) { lstFieldsHasErrors.Remove(auxRecId); } 
            return (new Tuple<int, AuxRecordFieldValueText>(auxRecId, recValue));
        }
        #endregion

        /// <summary>
        /// Takes effect on the next BindExtProp. Entries are "Container.Field", using either the
        /// last dotted segment of the container or its full name, and null shows all fields again.
        /// </summary>
        public void RestrictProperties(ICollection<string> properties)
        {
            visibleProps = properties;
        }
    }

}
