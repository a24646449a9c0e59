/*
 * Keeps a dock pane's tree of selected Data Reviewer results and its result inspector in step with
 * the selection in the reviewer results pane. SetTreeViewItemsList subscribes to the grid's
 * selection collection and loads the tree, and a Reset of that collection reloads it. A change of
 * tree selection runs RefreshInspector, which reads the distinct notes and lifecycle statuses of
 * the selected results, uses CheckSamplingRecords to class them as sampling, non-sampling or
 * mixed, and fills the inspector's status choices and notes. When the inspector reports
 * LifeCycleStatusChanged, the changed rows are written back to the grid grouped by status, the
 * tree is reloaded and a selection is restored. The _isSamplingRecord flag is shared state:
 * CheckSamplingRecords writes it, and AddStatusValues and the status-change handler read it.
 */
using System.Collections.Specialized;
using System.Threading.Tasks;
using System;
using System.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using System.Linq;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
    /// <summary>
    /// Dock pane view model that pairs a results tree with a result inspector. Neither child is
    /// replaced after construction, so the event subscriptions made in the constructor last for the
    /// pane's lifetime.
    /// </summary>
    internal class UpdateResultsViewModel : DockPane
    {
        #region Private Members

        /// <summary>
        /// Written only by CheckSamplingRecords. It is set true for an all-sampling selection and
        /// false for an all-non-sampling one. A mixed or empty selection leaves it holding the
        /// previous value.
        /// </summary>
        private bool _isSamplingRecord;
        private UpdateResultsTreeViewModel _activeResults;
        private ResultInspectorViewModel _activeInspector;
        #endregion

        internal UpdateResultsViewModel()
        {
            _activeResults = new UpdateResultsTreeViewModel(false);
            _activeInspector = new ResultInspectorViewModel();
            // Tree selection changes drive RefreshInspector through this handler.
            _activeResults.ItemSelection.SelectedItems.CollectionChanged += UpdateResultsTreeViewModel_CollectionChanged;
            // The inspector raises property changes, and the handler acts only on
            // LifeCycleStatusChanged.
            _activeInspector.PropertyChanged += UpdateResultsViewModel_PropertyChanged;
        }

        #region Event Handlers
        /// <summary>
        /// Runs after the inspector applies a lifecycle status change. It writes the changed rows
        /// to the grid, rebuilds the tree and reselects an item. Because the method is async void,
        /// every failure is caught here and shown as a warning rather than escaping.
        /// </summary>
        private async void UpdateResultsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LifeCycleStatusChanged" && _activeInspector.LifeCycleStatusChanged )
            {
                try
                {
                    // Detaching first stops ReloadTree, SelectItem and ClearSelection below from
                    // triggering a second, overlapping inspector refresh. The finally block
                    // reattaches the handler even when an update throws.
                    _activeResults.ItemSelection.SelectedItems.CollectionChanged -= UpdateResultsTreeViewModel_CollectionChanged;

                    // Each entry in ResultsToUpdate is cast to ReviewerResultViewModel. An item of
                    // another type throws InvalidCastException, which the catch below reports.
                    List<IListItem> updateRowResults = _activeInspector.ResultsToUpdate.Select(i => ((ReviewerResultViewModel)i).PagedItem).ToList();
                    // Grouping by LIFECYCLESTATUS makes each UpdateItems call carry rows that
                    // share one status. For example, rows with statuses 1, 1 and 4 give two calls:
                    // one with two rows and one with a single row.
                    IEnumerable<IGrouping<int, IListItem>> itemAttributeStatus = updateRowResults.GroupBy(item => item.GetValue<int>("LIFECYCLESTATUS"));
                    // If the results pane or its grid cannot be found, nothing is written,
                    // reloaded or refreshed.
                    if (_reviewerResultsPane != null && _reviewerResultsPane.GridViewModel != null)
                    {
                        foreach (var statusGroup in itemAttributeStatus)
                        {
                            // Groups are awaited one after another, in the order their statuses
                            // first appear.
                            await _reviewerResultsPane.GridViewModel.Rows.UpdateItems(statusGroup.ToList());
                        }
                        if (_activeInspector.LifeCycleStatusChanged)
                        {
                            // ReloadTree returns the index of the group to show, or -1 when there
                            // is none.
                            int activeGroup = _activeResults.ReloadTree(_activeInspector.ResultsToUpdate);

                            if (activeGroup != -1 && _activeResults.ReviewerResultsTree[activeGroup].Children.Count > 0)
                            {
                                _activeInspector.DisplayNoResultMessage = false;
                                // A non-sampling selection, or a sampling one outside the verified
                                // group, gets the group's first child selected. Since the
                                // selection handler is detached, the inspector is refreshed
                                // explicitly right after.
                                if (_isSamplingRecord && _activeResults.ReviewerResultsTree[activeGroup].GroupName != UpdateResultsRes.TreeGroupVerfied || !_isSamplingRecord)
                                {
                                    _activeResults.ItemSelection.SelectItem(_activeResults.ReviewerResultsTree[activeGroup].Children[0] as ReviewerResultsTreeViewItemViewModel, true);
                                }
                                else if (_isSamplingRecord && _activeResults.ReviewerResultsTree[activeGroup].GroupName == UpdateResultsRes.TreeGroupVerfied)
                                {
                                    // For sampling records that land in the verified group,
                                    // nothing is selected. The verification notes are enabled,
                                    // with the pass/fail choices computed from the current
                                    // selection.
                                    SetResultInpectorProperties(false, true, DataReviewerRes.SelectVerificationStatus, AddStatusValuesSampling(), UpdateResultsRes.EnterVerificationStatus, UpdateResultsRes.DisableCorrectionStatus);
                                    _activeInspector.SelectedCorrectionStatus = UpdateResultsRes.SelectStatus;
                                }

                                (this).RefreshInspector(_activeResults.ItemSelection.SelectedItems, (_activeResults.ItemSelection.SelectedItems.FirstOrDefault() as ReviewerResultsTreeViewItemViewModel).GroupName);
                            }
                            else
                            {
                                // When no group with children remains, the inspector shows the
                                // select-records prompt and the tree selection is cleared. Neither
                                // step fires the detached handler.
                                ClearActiveInpector(UpdateResultsRes.SelectRecordsTreeView);
                                _activeResults.ItemSelection.ClearSelection();
                            }
                        }
                        // Counts grid sort descriptions on LIFECYCLESTATUS or LIFECYCLEPHASE,
                        // ignoring case. A full module refresh is requested only when at least one
                        // exists, since a status change can then reorder the rows.
                        int countSortPropertyName = _reviewerResultsPane.GridViewModel.SortDescriptions.Count(sort => String.Equals(sort.PropertyName, "LIFECYCLESTATUS", System.StringComparison.OrdinalIgnoreCase) || String.Equals(sort.PropertyName, "LIFECYCLEPHASE", System.StringComparison.OrdinalIgnoreCase));
                        if (0 < countSortPropertyName)
                        {
                            await DataReviewerModule.CurrentModule.RefreshResults();
                        }
                    }  
                }
                catch (Exception ex)
                {
                    ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, MessageType.Warning, ex);
                }
                finally
                {
                    // Reattached here so the handler is restored on success and on failure alike.
                    _activeResults.ItemSelection.SelectedItems.CollectionChanged += UpdateResultsTreeViewModel_CollectionChanged;
                }
            }
        }


        /// <summary>
        /// Acts only when the sender is the tree's read-only selection collection. A non-empty
        /// selection enables and refreshes the inspector; an empty one just marks that nothing is
        /// selected.
        /// </summary>
        private void UpdateResultsTreeViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is ReadOnlyObservableCollection<TreeViewItemViewModel>)
            {
                ObservableCollection<string> updateStatusListValues = new ObservableCollection<string>();
                if (_activeResults != null && _activeResults.ItemSelection != null && _activeResults.ItemSelection.SelectedItems.Count > 0 && _activeInspector != null)
                {
                    // The group name of the first selected item decides how RefreshInspector
                    // configures the status list and notes.
                    string selectedStatus = (_activeResults.ItemSelection.SelectedItems.FirstOrDefault() as ReviewerResultsTreeViewItemViewModel).GroupName;
                    _activeInspector.HasSelectedItem = true;
                    _activeInspector.DisplayNoResultMessage = false;
                    _activeInspector.CorrectionStatusIsVisible = true;
             
                    // The sender is passed through so that RefreshInspector reads notes and
                    // statuses from the same collection that raised the event.
                    RefreshInspector(sender, selectedStatus);
                }
                else
                {
                    if (_activeInspector != null)
                    {
                        _activeInspector.HasSelectedItem = false;
                    }
                }
            }
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// Builds the status dropdown choices. The list always begins with the SelectStatus
        /// placeholder. Review offers the sampling pass/fail states or resolved/mark-exception,
        /// Corrected offers acceptable/unacceptable, and Verified offers the sampling list or
        /// unacceptable. Any other group name returns just the placeholder.
        /// </summary>
        private ObservableCollection<string> AddStatusValues(string selectedStatus, bool isSamplingRecord)
        {
            ObservableCollection<string> updateStatusListValues = new ObservableCollection<string>();
            updateStatusListValues.Add(UpdateResultsRes.SelectStatus);
            if (selectedStatus == UpdateResultsRes.TreeGroupReview)
            {
                if (isSamplingRecord)
                {
                    updateStatusListValues.Add(UpdateResultsRes.SamplingPassedState);
                    updateStatusListValues.Add(UpdateResultsRes.SamplingFailedState);
                }
                else
                {
                    updateStatusListValues.Add(DataReviewerRes.CorrectionStatusResolved);
                    updateStatusListValues.Add(DataReviewerRes.CorrectionStatusMarkException);
                }
            }
            if (selectedStatus == UpdateResultsRes.TreeGroupCorrected)
            {
                updateStatusListValues.Add(DataReviewerRes.LCS_Code_4_Resolved_Acceptable);
                updateStatusListValues.Add(DataReviewerRes.LCS_Code_6_Resolved_Unacceptable);
            }
            else if (selectedStatus == UpdateResultsRes.TreeGroupVerfied)
            {
                if (isSamplingRecord)
                {
                    // For verified sampling records the whole list is replaced. The replacement
                    // already starts with the placeholder, so nothing is lost.
                    updateStatusListValues = AddStatusValuesSampling();
                }
                else
                {
                    updateStatusListValues.Add(DataReviewerRes.LCS_Code_6_Resolved_Unacceptable);
                }
            }
            return updateStatusListValues;
        }

        /// <summary>
        /// Offers a single pass or fail choice based on the selected results. A lone selected group
        /// node is expanded to its children. Statuses 11 and 4 count toward fail, 12 and 1 toward
        /// pass, and any other status counts toward neither. If both are seen, the inspector is
        /// cleared with the no-common-status message and only the placeholder is returned; if
        /// neither is seen, only the placeholder comes back.
        /// </summary>
        private ObservableCollection<string> AddStatusValuesSampling()
        {
            ObservableCollection<string> updateStatusListValues = new ObservableCollection<string>();
            updateStatusListValues.Add(UpdateResultsRes.SelectStatus);
            List<TreeViewItemViewModel> items = _activeResults.ItemSelection.SelectedItems.ToList();
            if (items != null && items.Count == 1 &&  items[0].GetType() == typeof(LifeCycleStatusGroupsViewModel))
            {
                items = items[0].Children.ToList();
            }
            bool isPass = false;
            bool isFail = false;
            // The typed foreach variable casts each item, so any item that is not a
            // ReviewerResultViewModel throws InvalidCastException.
            foreach (ReviewerResultViewModel r in items)
            {
                if (r.Status == 11 || r.Status == 4)
                {
                    isFail = true;
                }
                else if (r.Status == 12 || r.Status == 1)
                {
                    isPass = true;
                }
            }
            if (isFail && isPass)
            {
                ClearActiveInpector(UpdateResultsRes.DisabledMessageNoCommonStatus);
            }
            else if (isFail && !isPass)
            {
                updateStatusListValues.Add(UpdateResultsRes.SamplingFailedState);
            }
            else if (!isFail && isPass)
            {
                updateStatusListValues.Add(UpdateResultsRes.SamplingPassedState);
            }
            return updateStatusListValues;
        }
        /// <summary>
        /// Classifies the selection by REVIEWERCODE: 750 through 753 count as sampling, and any
        /// other code as non-sampling. It returns true only for a mixed selection, leaving
        /// _isSamplingRecord untouched. For example, codes 750 and 100 return true, while 751 and
        /// 752 return false and set the flag to true.
        /// </summary>
        private bool CheckSamplingRecords()
        {
            bool isNotSamplingRecord = false;
            bool isSamplingRecord = false;
            List<TreeViewItemViewModel> items = _activeResults.ItemSelection.SelectedItems.ToList();
            // A single selected group node stands for all of its children.
            if (items.Count == 1 && items[0].GetType() == typeof(LifeCycleStatusGroupsViewModel))
            {
                items = items[0].Children.ToList();
            }
            foreach (TreeViewItemViewModel result in items)
            {
                ReviewerResultViewModel r = result as ReviewerResultViewModel;
                // Every item must be a ReviewerResultViewModel. For any other type the as-cast
                // yields null, and reading PagedItem then throws.
                int reviewerResultCode = (result as ReviewerResultViewModel).PagedItem.GetValue<int>("REVIEWERCODE");
                if (reviewerResultCode == 750 || reviewerResultCode == 751 
                    || reviewerResultCode == 752 || reviewerResultCode == 753)
                {
                    isSamplingRecord = true;
                }
                else
                {
                    isNotSamplingRecord = true;
                }
            }
            if (isSamplingRecord && isNotSamplingRecord)
            {
                return true;
            }
            else if (isSamplingRecord && !isNotSamplingRecord)
            {
                _isSamplingRecord = true;
                return false;
            }
            else if (!isSamplingRecord)
            {
                if (isNotSamplingRecord)
                {
                    _isSamplingRecord = false;
                    return false;
                }
            }

            return false;
        }
        /// <summary>
        /// Applies one inspector configuration in a single call. The two booleans choose which
        /// notes box is editable, and the two screen tips explain the enabled and disabled boxes.
        /// </summary>
        private void SetResultInpectorProperties(bool IsCorrectionNotesEnabled, bool IsVerificationNotesEnabled, string updateStatusLabel, ObservableCollection<string> updateStatusListValues, string ScreenTipVerificationNotes, string ScreenTipCorrectionNotes)
        {
            _activeInspector.IsCorrectionNotesEnabled = IsCorrectionNotesEnabled;
            _activeInspector.IsVerificationNotesEnabled = IsVerificationNotesEnabled;
            _activeInspector.UpdateStatusLabel = updateStatusLabel;
            _activeInspector.UpdateStatusValues = updateStatusListValues;
            _activeInspector.ScreenTipVerificationNotes = ScreenTipVerificationNotes;
            _activeInspector.ScreenTipCorrectionNotes = ScreenTipCorrectionNotes;
        }
        /// <summary>
        /// Disables editing and shows the given message in place of the inspector's contents. The
        /// status list and notes keep whatever values they had.
        /// </summary>
        private void ClearActiveInpector(string disabledMessage)
        {
            _activeInspector.HasSelectedItem = false;
            _activeInspector.DisplayNoResultMessage = true;
            _activeInspector.DisabledTextMessage = disabledMessage;
        }
        /// <summary>
        /// Fills the inspector from the current tree selection. It reads distinct correction notes,
        /// verification notes and lifecycle statuses, then sets the status list and editable box by
        /// group. Each field shows the single shared value, the DifferentValues text when the
        /// selection disagrees, or empty text. Finally it snapshots the shown values and stores the
        /// results a later status change will update.
        /// </summary>
        private void RefreshInspector(object sender, string selectedStatus)
        {
            ReadOnlyObservableCollection<TreeViewItemViewModel> newItems = (sender as ReadOnlyObservableCollection<TreeViewItemViewModel>);
            ObservableCollection<string> updateStatusListValues = new ObservableCollection<string>();

            List<string> correctionNotes   = null;
            List<int> currentStatus        = null;
            List<string> verificationNotes = null;
            List<TreeViewItemViewModel> selectedResults = _activeResults.ItemSelection.SelectedItems.ToList();
            List<TreeViewItemViewModel> treeResults = null;
            // A selected group node is expanded to its children, so an update applies to every
            // result inside it.
            if (selectedResults.FirstOrDefault() is LifeCycleStatusGroupsViewModel)
            {
                treeResults = new List<TreeViewItemViewModel>((selectedResults.FirstOrDefault() as LifeCycleStatusGroupsViewModel).Children);
            }
            else
            {
                treeResults = selectedResults;
            }
            // Any exception while reading fields, such as a null sender or a non-result item, is
            // swallowed. Lists not yet assigned stay null, and the branches below then show empty
            // correction notes and status while leaving the verification notes as they were.
            try
            {
                  // Distinct collapses equal values, so the list count tells whether the selection
                  // agrees. For example, correction notes "a", "a", "b" give two entries and the
                  // inspector shows DifferentValues.
                  if (newItems != null && newItems.Count == 1 && newItems.FirstOrDefault() is LifeCycleStatusGroupsViewModel)
                {
                    correctionNotes   = ((newItems.FirstOrDefault() as LifeCycleStatusGroupsViewModel).Children).Select(i => (i as ReviewerResultViewModel).PagedItem.GetValue<string>("CORRECTIONSTATUS")).Distinct().ToList();
                    currentStatus     = ((newItems.FirstOrDefault() as LifeCycleStatusGroupsViewModel).Children).Select(i => (i as ReviewerResultViewModel).PagedItem.GetValue<int>("LIFECYCLESTATUS")).Distinct().ToList();
                    verificationNotes = ((newItems.FirstOrDefault() as LifeCycleStatusGroupsViewModel).Children).Select(i => (i as ReviewerResultViewModel).PagedItem.GetValue<string>("VERIFICATIONSTATUS")).Distinct().ToList();
                }
                else
                {
                    correctionNotes   = newItems.Select(i => (i as ReviewerResultViewModel).PagedItem.GetValue<string>("CORRECTIONSTATUS")).Distinct().ToList();
                    currentStatus     = newItems.Select(i => (i as ReviewerResultViewModel).PagedItem.GetValue<int>("LIFECYCLESTATUS")).Distinct().ToList();
                    verificationNotes = newItems.Select(i => (i as ReviewerResultViewModel).PagedItem.GetValue<string>("VERIFICATIONSTATUS")).Distinct().ToList();
                }
            }
            catch (Exception)
            {
            }            
            // This must run before AddStatusValues, because it updates the _isSamplingRecord flag
            // that AddStatusValues reads.
            bool isMixedRecords = CheckSamplingRecords();

            updateStatusListValues = AddStatusValues(selectedStatus, _isSamplingRecord);

            // Review edits correction notes, or verification notes for sampling records. Corrected
            // and Verified edit verification notes. A mixed sampling selection in Review or
            // Verified disables the inspector instead.
            if (selectedStatus == UpdateResultsRes.TreeGroupReview)
            {
                _activeInspector.IsCorrectionNotesExpanded = true;
                if (isMixedRecords)
                {
                    ClearActiveInpector(UpdateResultsRes.DisabledMessageMixedRecords);
                }
                else if (_isSamplingRecord)
                {
                    SetResultInpectorProperties(false, true, DataReviewerRes.SelectCorrectionStatus, updateStatusListValues, UpdateResultsRes.DisableVerificationStatus, UpdateResultsRes.EnterCorrectionStatus);
                }
                else
                {
                    SetResultInpectorProperties(true, false, DataReviewerRes.SelectCorrectionStatus, updateStatusListValues, UpdateResultsRes.DisableVerificationStatus, UpdateResultsRes.EnterCorrectionStatus);
                }
            }
            else if (selectedStatus == UpdateResultsRes.TreeGroupCorrected)
            {
                _activeInspector.IsVerificationNotesExpanded = true;
                SetResultInpectorProperties(false, true, DataReviewerRes.SelectVerificationStatus, updateStatusListValues, UpdateResultsRes.EnterVerificationStatus, UpdateResultsRes.DisableCorrectionStatus);
            }
            else if (selectedStatus == UpdateResultsRes.TreeGroupVerfied)
            {
                _activeInspector.IsVerificationNotesExpanded = true;
                if (isMixedRecords)
                {
                    ClearActiveInpector(UpdateResultsRes.DisabledMessageMixedRecords);
                }
                else
                {
                    SetResultInpectorProperties(false, true, DataReviewerRes.SelectVerificationStatus, updateStatusListValues, UpdateResultsRes.EnterVerificationStatus, UpdateResultsRes.DisableCorrectionStatus);
                }
            }
            // The status choice is reset to the placeholder on every refresh.
            _activeInspector.SelectedCorrectionStatus = UpdateResultsRes.SelectStatus;
            // A single shared correction note is shown and expanded when non-empty or in the
            // Review group. A null note shows empty text and collapses outside Review; in Review
            // it keeps the expansion set above.
            if (correctionNotes != null && 1 == correctionNotes.Count)
            {
                if (correctionNotes[0] != null)
                {
                    _activeInspector.CorrectionNotes = correctionNotes[0].ToString();
                    if (!String.IsNullOrEmpty(correctionNotes[0].ToString()) || selectedStatus == UpdateResultsRes.TreeGroupReview)
                    {
                        _activeInspector.IsCorrectionNotesExpanded = true;
                    }
                    else
                    {
                        _activeInspector.IsCorrectionNotesExpanded = false;
                    }
                }
                else
                {
                    _activeInspector.CorrectionNotes = "";
                    if (selectedStatus != UpdateResultsRes.TreeGroupReview)
                    {
                        _activeInspector.IsCorrectionNotesExpanded = false;
                    }
                }
            }
            else if (correctionNotes != null && correctionNotes.Count > 1)
            {
                _activeInspector.CorrectionNotes = DataReviewerRes.DifferentValues;
                _activeInspector.IsCorrectionNotesExpanded = true;
            }
            else
            {
                _activeInspector.CorrectionNotes = "";
                _activeInspector.IsCorrectionNotesExpanded = false;
            }
            // A single shared verification note expands when non-empty, when the group is
            // Corrected or Verified, or for sampling records. With no list there is no else
            // branch, so the previous text and expansion remain.
            if (verificationNotes != null && 1 == verificationNotes.Count)
            {
                if (verificationNotes[0] != null)
                {
                    _activeInspector.VerificationNotes = verificationNotes[0].ToString();
                    if (!String.IsNullOrEmpty(verificationNotes[0].ToString()) || selectedStatus == UpdateResultsRes.TreeGroupCorrected || selectedStatus == UpdateResultsRes.TreeGroupVerfied  ||  _isSamplingRecord)
                    {
                        _activeInspector.IsVerificationNotesExpanded = true;
                    }
                    else
                    {
                        _activeInspector.IsVerificationNotesExpanded = false;
                    }
                }
                else
                {
                    _activeInspector.VerificationNotes = "";
                    if (selectedStatus != UpdateResultsRes.TreeGroupVerfied && selectedStatus != UpdateResultsRes.TreeGroupCorrected)
                    {
                        _activeInspector.IsVerificationNotesExpanded = false;
                    }
                }
            }
            else if (verificationNotes != null && verificationNotes.Count > 1)
            {
                _activeInspector.VerificationNotes = DataReviewerRes.DifferentValues;
                _activeInspector.IsVerificationNotesExpanded = true;
            }
            
            // A single status of zero or more is turned into its description text by the
            // converter. A negative status shows empty text.
            if (currentStatus != null && 1 == currentStatus.Count)
            {
                if (currentStatus[0] > -1)
                {
                    LifecycleStatusDescriptionConverter convert = new LifecycleStatusDescriptionConverter();
                    _activeInspector.CurrentStatus = convert.Convert(Convert.ToInt32(currentStatus[0]), this.GetType(), null, null).ToString();
                }
                else
                {
                    _activeInspector.CurrentStatus = "";
                }                
            }
            else if (currentStatus != null && currentStatus.Count > 1)
            {
                _activeInspector.CurrentStatus = DataReviewerRes.DifferentValues;
            }
            else
            {
                _activeInspector.CurrentStatus = "";
            }
            // Taken after every field is set, so the snapshot records exactly what the inspector
            // now displays.
            _activeInspector.OriginalCorrectionStatusProperties = new CorrectionStatusProperties(_activeInspector.SelectedCorrectionStatus, _activeInspector.CorrectionNotes, _activeInspector.CurrentStatus, _activeInspector.VerificationNotes);
            // Stored last; the status-change handler reads this list to know which rows to write
            // and reload.
            _activeInspector.ResultsToUpdate = treeResults;
        }
        /// <summary>
        /// The finalizer delegates to UninitializeAsync, which also suppresses any further
        /// finalization.
        /// </summary>
        ~UpdateResultsViewModel()
        {
            this.UninitializeAsync();
        }

        /// <summary>
        /// Suppressing finalization here means an explicit uninitialize is not followed by the
        /// finalizer running again.
        /// </summary>
        protected override Task UninitializeAsync()
        {
            GC.SuppressFinalize(this);
            return base.UninitializeAsync();
        }
        #endregion

        #region Internal Members
        public UpdateResultsTreeViewModel UpdateResultsTree
        {
            get
            {
                return _activeResults;
            }
        }
        public ResultInspectorViewModel ResultsInspector
        {
            get
            {
                return _activeInspector;
            }
        }
        #endregion

        /// <summary>
        /// The pane is looked up by its ID on every access. The result is null when no pane is
        /// registered under that ID or it is of another type.
        /// </summary>
        ReviewerResultsPaneViewModel _reviewerResultsPane
        {
            get { return ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerResultsPaneViewModel; }
        }
        #region Private functions
        /// <summary>
        /// Update the tree view
        /// </summary>
        /// <param name="listSelectedItems"></param>
        private async Task UpdateAttributeTreeView(SelectedItems<IListItem> listSelectedItems)
        {
            try
            {
                // A non-empty selection loads the tree from those items. A null or empty one loads
                // an empty tree and resets the status, the correction notes and the selected flag.
                if (listSelectedItems != null && listSelectedItems.Count > 0)
                {
                    ResultsInspector.HasSelectedItem = true;
                    await UpdateResultsTree.LoadTree(listSelectedItems);
                }
                else if (listSelectedItems == null || listSelectedItems.Count == 0)
                {
                    await UpdateResultsTree.LoadTree(null);
                    _activeInspector.SelectedCorrectionStatus = UpdateResultsRes.SelectStatus;
                    _activeInspector.CorrectionNotes = "";
                    _activeInspector.HasSelectedItem = false;
                }
            }
            catch (Exception e)
            {
                ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, MessageType.Warning, e);
            }
        }


        /// <summary>
        /// Entry point for the grid's selection. The inspector gets the current session's user name
        /// when both the pane and a session exist, and empty text otherwise. The selection is then
        /// subscribed to and the tree loaded.
        /// </summary>
        internal async Task SetTreeViewItemsList(SelectedItems<IListItem> listSelectedItems)
        {
            if (_reviewerResultsPane != null && DataReviewerModule.CurrentSession.HasValue)
            {
                _activeInspector.SessionUserName = DataReviewerModule.CurrentSession.Value.UserName;
            }
            else
            {
                _activeInspector.SessionUserName = "";
            }
            if (listSelectedItems != null)
            {
                // Removing before adding keeps exactly one subscription when this is called
                // repeatedly with the same collection, so each Reset reloads the tree once.
                listSelectedItems.CollectionChanged -= RefreshTreeViewHandler;
                listSelectedItems.CollectionChanged += RefreshTreeViewHandler;

                try
                {
                    await UpdateAttributeTreeView(listSelectedItems);
                }
                catch (Exception e)
                {
                    ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, MessageType.Warning, e);
                }
            }
        }

        /// <summary>
        /// Only a Reset action reloads the tree; Add, Remove and other actions are ignored. Because
        /// the method is async void, errors are shown as warnings here.
        /// </summary>
        private async void RefreshTreeViewHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectedItems<IListItem> listSelectedItems = sender as SelectedItems<IListItem>;

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                try
                {
                    await UpdateAttributeTreeView(listSelectedItems);
                    var rrdp = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerResultsPaneViewModel;
                    if (!rrdp.IsVisible)
                    {
                        listSelectedItems = null;
                    }
                }
                catch (Exception ex)
                {
                    ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, MessageType.Warning, ex);
                }
            }
        }
        #endregion
    }
}
