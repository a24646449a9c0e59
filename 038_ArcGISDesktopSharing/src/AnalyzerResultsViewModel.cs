/*
 * Presents the results of an analysis run as a filterable, grouped list for a WPF panel and keeps
 * that list in step with an AnalyzeSession. The session is either one created here for performance
 * analysis or the one held by the active sharing session. Init or UpdateAnalyzeSession subscribes
 * to its status changes and its result collection and replays results already present; later added
 * or replaced results then flow through AddAnalyzeResult or UpdateAnalyzeResult into
 * GroupAnalyzeResults. Results are bucketed by service group, and results sharing a code ID within
 * a group fold into one group row with children. UpdateItems applies the type, unresolved and
 * search filters, SaveAnalyzerResult writes error and warning rows to an XML log, and UnInitialize
 * detaches the session handlers.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using PosistionInt32 = System.Int32;
using Project = ArcGIS.Desktop.Core.Project;
using Resources = ArcGIS.Desktop.Sharing.Properties.Resources;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Runs in one of two modes fixed at construction. With the performance flag it owns a private
    /// AnalyzeSession and reads PerformanceAnalyzerResultsCollection; otherwise it borrows the
    /// active sharing session's AnalyzeSession and reads AnalyzerResultsCollection. Subscribing and
    /// unsubscribing both choose the collection by the same flag, so the flag must stay unchanged
    /// while a session is attached.
    /// </summary>
    internal sealed class AnalyzerResultsViewModel : PropertyChangedBase 
    {
        #region Fields

        /// <summary>
        /// Filter defaults: all three result types are shown and the unresolved-only filter is off;
        /// UnInitialize restores these same values.
        /// </summary>
        bool _showError = true, _showWarning = true, _showMessage = true, _showUnresolveOnly = false, _isAnalyzing = false;
        bool _performanceAnalyzer;
        /// <summary>
        /// Empty text means no text filter; IsShowItem reads its Length, so it must never be set to
        /// null.
        /// </summary>
        string _searchText = "";
        /// <summary>
        /// Counts of every added result by type, including results folded into group rows; their
        /// sum is the total in ItemsStatics, and only ResetAnalyzeResult zeroes them.
        /// </summary>
        int _errorNum = 0, _warningNum = 0, _messageNum = 0;
        string _currentStatus = Resources.NotAnalyzed;
        string _itemsStatics = Resources.NoItems;
        /// <summary>
        /// Lock object registered with WPF for the row collection; every change to the rows is made
        /// while holding it.
        /// </summary>
        object _locks = new object();
        RelayCommand _updateResultCmd = null;
        ObservableCollection<GroupAnalyzeResultItems> _groupAnalyzeResults = null;
        AnalyzeResultItems _selectedResult;
        /// <summary>
        /// Null until Init or UpdateAnalyzeSession attaches one, except in performance mode, where
        /// the constructor creates it.
        /// </summary>
        AnalyzeSession _analyzeSession = null;
        double _detailWidth = 0;
        /// <summary>
        /// Stays Auto until UpdateDetailRowHeight first sees a positive height, after which it
        /// holds a fixed pixel height.
        /// </summary>
        GridLength _detailRowHeight = GridLength.Auto;

        #endregion

        #region Constructor

        /// <summary>
        /// The mode flag is stored before the session is created, so PerformanceAnalyzerSession and
        /// Init see the chosen mode from the start.
        /// </summary>
        internal AnalyzerResultsViewModel(bool performanceAnalyzer = false)
        {
            // The command reapplies the filters through UpdateResult and is disconnected in
            // UnInitialize.
            _updateResultCmd = new RelayCommand(() => UpdateResult(), true);
            _groupAnalyzeResults = new ObservableCollection<GroupAnalyzeResultItems>();
            // After this call WPF takes _locks whenever it reads the collection, and the methods
            // below take the same lock while changing it, so the view can read rows from another
            // thread.
            BindingOperations.EnableCollectionSynchronization(_groupAnalyzeResults, _locks);
            PerformanceAnalyzer = performanceAnalyzer;
            if (PerformanceAnalyzer)
            {
                // Because the session exists here, Init finds it non-null and only subscribes
                // rather than creating a second one.
                _analyzeSession = new AnalyzeSession();
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Detaches from the session and returns the panel to its initial state. Only the
        /// collection matching the current mode is unsubscribed. Dropping the session reference
        /// means a later Init creates a fresh session in performance mode, while normal mode
        /// rereads the active sharing session.
        /// </summary>
        public void UnInitialize()
        {
            _updateResultCmd?.Disconnect();
            if (_analyzeSession != null)
            {
                _analyzeSession.PropertyChanged -= OnAnayzeStatusPropertyChanged;
                if (PerformanceAnalyzer)
                {
                    _analyzeSession.PerformanceAnalyzerResultsCollection.CollectionChanged -= OnAnalyzeSessionCollectionChanged;
                }
                else
                {
                    _analyzeSession.AnalyzerResultsCollection.CollectionChanged -= OnAnalyzeSessionCollectionChanged;
                }
                _analyzeSession = null;
            }
            // Clears rows, counters, selection and search text before the filter flags are reset.
            ResetAnalyzeResult();
            // These flags and _itemsStatics are set through their fields, so no change
            // notification is raised for them; CurrentStatus goes through its property.
            _showError = true;
            _showWarning = true;
            _showMessage = true;
            _showUnresolveOnly = false;
            _isAnalyzing = false;
            CurrentStatus = Resources.NotAnalyzed;
            _itemsStatics = Resources.NoItems;
        }
        // After UI Controller set value of ResultTabView Context as this view model, call Init to initiate proper value for UI:
        public void Init()
        {
            // A session kept from the constructor or an earlier call is reused. In normal mode
            // with no active sharing session, the panel stays empty and unsubscribed.
            if (_analyzeSession == null)
            {
                if(PerformanceAnalyzer)
                {
                    _analyzeSession = new AnalyzeSession();
                }
                else
                {
                    var sessionmannager = SharingModule.GetActiveSharingSession();
                    if (sessionmannager != null)
                    {
                        _analyzeSession = sessionmannager.AnalyzeSession;
                    }
                }
            }
            if (_analyzeSession != null )
            {
                // Status is copied once here; later changes arrive through
                // OnAnayzeStatusPropertyChanged.
                CurrentStatus = _analyzeSession.AnalyzeStatus;
                _analyzeSession.PropertyChanged += OnAnayzeStatusPropertyChanged;
                if (PerformanceAnalyzer)
                {
                    // The session's performance results are discarded before subscribing, so this
                    // Clear is not seen by OnAnalyzeSessionCollectionChanged and each Init starts
                    // with no performance rows.
                    _analyzeSession.PerformanceAnalyzerResultsCollection.Clear();
                    ResetAnalyzeResult();
                    // Subscribing before the replay loop lets results added after this point reach
                    // AddAnalyzeResult through the handler, while results already present are
                    // added by the loop.
                    _analyzeSession.PerformanceAnalyzerResultsCollection.CollectionChanged += OnAnalyzeSessionCollectionChanged;
                    for (int i = 0; i < _analyzeSession.PerformanceAnalyzerResultsCollection.Count; i++)
                    {
                        AddAnalyzeResult(_analyzeSession.PerformanceAnalyzerResultsCollection[i]);
                    }
                }
                else
                {
                    // Like the performance branch, this branch calls ResetAnalyzeResult, so rows
                    // already in the panel are cleared before the session's results are loaded.
                    ResetAnalyzeResult();
                    _analyzeSession.AnalyzerResultsCollection.CollectionChanged += OnAnalyzeSessionCollectionChanged;
                    for (int i = 0; i < _analyzeSession.AnalyzerResultsCollection.Count; i++)
                    {
                        // Each replayed result passes through the same counting and grouping as a
                        // live addition, so the counters match the session's collection.
                        AddAnalyzeResult(_analyzeSession.AnalyzerResultsCollection[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the active sharing session may have changed. In performance mode it only
        /// clears the rows. Otherwise it acts only when an active sharing session exists and holds
        /// a different AnalyzeSession: it clears the rows, removes the old session's handlers,
        /// attaches the new session and replays its results.
        /// </summary>
        public void UpdateAnalyzeSession()
        {
            if (PerformanceAnalyzer)
            {
                ResetAnalyzeResult();
                return;
            }
            var sessionmannager = SharingModule.GetActiveSharingSession();
            // With no active sharing session, the current session and rows are kept as they are.
            if (sessionmannager != null && _analyzeSession != sessionmannager.AnalyzeSession)
            {
                ResetAnalyzeResult();
                if (_analyzeSession != null)
                {
                    _analyzeSession.PropertyChanged -= OnAnayzeStatusPropertyChanged;
                    _analyzeSession.AnalyzerResultsCollection.CollectionChanged -= OnAnalyzeSessionCollectionChanged;
                }
                _analyzeSession = sessionmannager.AnalyzeSession;
                // The new AnalyzeSession may be null, which leaves the panel cleared and
                // unsubscribed.
                if (_analyzeSession != null)
                {
                    CurrentStatus = _analyzeSession.AnalyzeStatus;
                    _analyzeSession.PropertyChanged += OnAnayzeStatusPropertyChanged;
                    _analyzeSession.AnalyzerResultsCollection.CollectionChanged += OnAnalyzeSessionCollectionChanged;
                    for (int i = 0; i < _analyzeSession.AnalyzerResultsCollection.Count; i++)
                    {
                        AddAnalyzeResult(_analyzeSession.AnalyzerResultsCollection[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Clears every row under the lock and zeroes the counters, whose setters also refresh
        /// ShowAnyResult. Selection and search text are cleared, but the type and unresolved
        /// filters keep their values.
        /// </summary>
        public void ResetAnalyzeResult()
        {

            lock (_locks)
            {
                this.GroupAnalyzeResults.Clear();
            }
            ErrorNum = 0;
            WarningNum = 0;
            MessageNum = 0;
            ItemsStatics = Resources.NoItems;
            SelectedResult = null;
            SearchText = "";
            
        }

        /// <summary>
        /// Adds one result: counts it by type, finds or appends its service group, then places it
        /// among that group's rows. Rows are kept in the order given by the &lt; operator on
        /// AnalyzeResultItems. A result whose code ID matches an earlier row is folded into that
        /// row as a child instead. Afterwards, selection moves to the first row of the first group
        /// and the filters are reapplied.
        /// </summary>
        public void AddAnalyzeResult(AnalyzeResult result)
        {
            lock (_locks)
            {
                AnalyzeResultItems item = new AnalyzeResultItems(result, PerformanceAnalyzer);
                // Anything that is neither an error nor a message counts as a warning.
                if (result.resultType == enumAnalyzerResultType.analyzerResultTypeError)
                {
                    ErrorNum++;
                }
                else if (result.resultType == enumAnalyzerResultType.analyzerResultTypeMessage)
                {
                    MessageNum++;
                }
                else
                {
                    WarningNum++;
                }

                // A missing group is appended, so groups appear in the order of their first
                // result.
                int groupIdx = FindingGroup(result.strServiceGroup);
                if (groupIdx < 0)
                {
                    GroupAnalyzeResults.Add(new GroupAnalyzeResultItems(result.strServiceGroup));
                    groupIdx = GroupAnalyzeResults.Count - 1;

                }
                // A new group gets its first row here, built as a separate AnalyzeResultItems from
                // the result rather than reusing item.
                if (GroupAnalyzeResults[groupIdx].Items.Count == 0)
                {
                    GroupAnalyzeResults[groupIdx].Items.Add(new AnalyzeResultItems(result, PerformanceAnalyzer));
                }
                else
                {
                    bool added = false;
                    for (int i = 0; i < GroupAnalyzeResults[groupIdx].Items.Count; i++)
                    {
                        // The scan stops at the first row that has the same code ID or sorts after
                        // the new item, so a matching row is found only if it lies before the
                        // insertion point.
                        if (GroupAnalyzeResults[groupIdx].Items[i].CodeID == result.nCodeID)
                        {
                            // The first duplicate turns a single row into a group row. The single
                            // row is removed, a group row built from the new result (third
                            // argument true) takes its index, and the removed row becomes its
                            // first child, marked as inside a group. Later duplicates skip this
                            // and are only added as children.
                            if (!GroupAnalyzeResults[groupIdx].Items[i].IsGroup)
                            {
                                var temp = GroupAnalyzeResults[groupIdx].Items[i];
                                temp.IsVisible = true;
                                GroupAnalyzeResults[groupIdx].Items.RemoveAt(i);
                                // After RemoveAt, i equals Count when the removed row was last, so
                                // Add is used then; both branches leave the group row at index i.
                                if (i < GroupAnalyzeResults[groupIdx].Items.Count)
                                {
                                    GroupAnalyzeResults[groupIdx].Items.Insert(i, new AnalyzeResultItems(result, PerformanceAnalyzer, true));
                                }
                                else
                                {
                                    GroupAnalyzeResults[groupIdx].Items.Add(new AnalyzeResultItems(result, PerformanceAnalyzer, true));
                                }
                                GroupAnalyzeResults[groupIdx].Items[i].Children.Add(temp);
                                GroupAnalyzeResults[groupIdx].Items[i].Children[0].IsInsideGroup = true;

                            }

                            // The result is passed to the group row through AddChildResult, and
                            // the description below uses Children.Count as it stands after that
                            // call.
                            GroupAnalyzeResults[groupIdx].Items[i].AddChildResult(result, PerformanceAnalyzer);
                            // The description is the group description, or the new result's
                            // description when none is set, formatted with the child count; with
                            // two children it is Resources.GroupDescription filled with that text
                            // and 2.
                            if ((GroupAnalyzeResults[groupIdx].Items[i].GroupDescription != null) &&
                                (GroupAnalyzeResults[groupIdx].Items[i].GroupDescription.Length > 0))
                            {
                                GroupAnalyzeResults[groupIdx].Items[i].Description =
                                    string.Format(Resources.GroupDescription,
                                    GroupAnalyzeResults[groupIdx].Items[i].GroupDescription,
                                    GroupAnalyzeResults[groupIdx].Items[i].Children.Count);
                            }
                            else
                            {
                                GroupAnalyzeResults[groupIdx].Items[i].Description =
                                    string.Format(Resources.GroupDescription,
                                    result.strDescription,
                                    GroupAnalyzeResults[groupIdx].Items[i].Children.Count);
                            }
                            added = true;
                            break;
                        }
                        else
                        {
                            // Inserting before the first row that sorts after the new item keeps
                            // the rows ordered; if no row does, the item is appended below.
                            if (item < GroupAnalyzeResults[groupIdx].Items[i])
                            {
                                GroupAnalyzeResults[groupIdx].Items.Insert(i, item);
                                added = true;
                                break;
                            }
                        }
                    }
                    if (!added)
                    {
                        GroupAnalyzeResults[groupIdx].Items.Add(item);
                    }
                }
                // Every selection flag in the tree is cleared, so only the row chosen below ends
                // up selected.
                foreach (GroupAnalyzeResultItems grp in GroupAnalyzeResults)
                {
                    grp.IsSelected = false;
                    foreach (AnalyzeResultItems itm in grp.Items)
                    {
                        itm.IsSelected = false;
                        foreach (AnalyzeResultItems child in itm.Children)
                        {
                            child.IsSelected = false;
                        }
                    }
                }
                // When groups are created only by this method, each gets a row at once, and rows
                // are removed only in the fold step, which puts a group row in their place, so the
                // first group has a row here. Each addition therefore moves the selection back to
                // the top row.
                GroupAnalyzeResults[0].Items[0].IsSelected = true;
                SelectedResult = GroupAnalyzeResults[0].Items[0];
            }
            // Filters run outside the lock because UpdateItems takes the lock itself.
            UpdateItems();
        }

        /// <summary>
        /// Copies a result's new status onto its row, matching on the result index within the
        /// result's service group, and searches group rows through their children. Only the first
        /// match changes, and unknown groups or indexes are ignored. Filters are not reapplied, so
        /// the unresolved-only filter reflects the change only after the next UpdateItems.
        /// </summary>
        public void UpdateAnalyzeResult(AnalyzeResult result)
        {
            lock (_locks)
            {
                int groupIdx = FindingGroup(result.strServiceGroup);
                if (groupIdx < 0)
                {
                    return;
                }
                bool found = false;
                for (int i = 0; i < GroupAnalyzeResults[groupIdx].Items.Count; i++)
                {
                    // A group row's own status is left as it is; only the child carrying the index
                    // is updated.
                    if (GroupAnalyzeResults[groupIdx].Items[i].IsGroup)
                    {
                        for (int j = 0; j < GroupAnalyzeResults[groupIdx].Items[i].Children.Count; j++)
                        {
                            if (GroupAnalyzeResults[groupIdx].Items[i].Children[j].Index == result.nIndex)
                            {
                                GroupAnalyzeResults[groupIdx].Items[i].Children[j].ResultStatus = result.resultStatus;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (_groupAnalyzeResults[groupIdx].Items[i].Index == result.nIndex)
                        {
                            _groupAnalyzeResults[groupIdx].Items[i].ResultStatus = result.resultStatus;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the visibility of every top-level row and group from IsShowItem, then rebuilds
        /// ItemsStatics as shown count over total. A hidden group row removes all its children from
        /// the shown count, and a hidden single row removes one. With 5 errors and 3 warnings the
        /// total is 8; if warnings are hidden and form one group row of 2 children plus one single
        /// row, the shown count is 8 - 2 - 1 = 5. Children are not filtered one by one.
        /// </summary>
        public void UpdateItems()
        {

            int totalDisplayItemNum = ErrorNum + WarningNum + MessageNum;
            lock (_locks)
            {
                foreach (GroupAnalyzeResultItems group in GroupAnalyzeResults)
                {
                    var hasVisibleItem = false;
                    for (int i = 0; i < group.Items.Count; i++)
                    {
                        // Visibility is set back to true first, so rows hidden by an earlier
                        // filter can reappear.
                        group.Items[i].IsVisible = true;
                        if (!IsShowItem(group.Items[i]))
                        {
                            group.Items[i].IsVisible = false;
                            // A selected row that becomes hidden stops being the selected result,
                            // which also turns IsShowResultDetail false.
                            if (group.Items[i].IsSelected && (SelectedResult == group.Items[i]))
                            {
                                SelectedResult = null;
                            }
                            if (group.Items[i].IsGroup)
                            {
                                totalDisplayItemNum -= group.Items[i].Children.Count;
                            }
                            else
                            {
                                totalDisplayItemNum--;
                            }
                        }
                        else
                        {
                            hasVisibleItem = true;
                            // A visible row still flagged as selected becomes SelectedResult
                            // again, restoring a selection that an earlier filter cleared.
                            if (group.Items[i].IsSelected)
                            {
                                SelectedResult = group.Items[i];
                            }
                        }

                    }
                    // A group with no visible row is hidden as a whole.
                    group.IsVisible = hasVisibleItem;
                }
            }
            // With no groups, the plain no-items text is used instead of the count format.
            if (GroupAnalyzeResults.Count > 0)
            {
                ItemsStatics = string.Format(Resources.ItemsStatics, totalDisplayItemNum, ErrorNum + WarningNum + MessageNum);
            }
            else
            {
                ItemsStatics = Resources.NoItems;
            }


        }

        /// <summary>
        /// The text filter takes effect at once; an empty string removes it.
        /// </summary>
        public void SearchResult(string searchText = "")
        {
            SearchText = searchText;
            UpdateItems();
        }

        /// <summary>
        /// Writes a PackageProjectLog XML file with the project's name and path, followed by one
        /// Message element per leaf result, children of group rows included. Only the result type
        /// and the two flags decide what is written: errors when saveError is set, general or
        /// performance warnings when saveWarning is set, and no other type. The panel's visibility
        /// and search filters are not applied.
        /// </summary>
        public void SaveAnalyzerResult(string outputFile, bool saveError = true, bool saveWarning = false)
        {
            using (XmlWriter xw = XmlWriter.Create(outputFile))
            {
                xw.WriteStartDocument(); 
                xw.WriteStartElement("PackageProjectLog");
                xw.WriteStartElement("Messages");
                // Both report lines read Project.Current, so a project must be open.
                var reportTitle = string.Format(Resources.PPKXErrorReportTitle, ((ArcGIS.Desktop.Internal.Core.IInternalProject)Project.Current).Name);
                var reportPath = string.Format(Resources.PPKXErrorReportPath, Project.Current.PhysicalPath);
                xw.WriteElementString("ReportTitle", reportTitle);
                xw.WriteElementString("ReportPath", reportPath);
                foreach (GroupAnalyzeResultItems group in GroupAnalyzeResults)
                {
                    foreach (AnalyzeResultItems result in group.Items)
                    {
                        if (result.IsGroup)
                        {
                            foreach (AnalyzeResultItems child in result.Children)
                            {
                                // && binds tighter than ||, so this reads as (error and saveError)
                                // or (either warning type and saveWarning).
                                if (child.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeError && saveError ||
                                (child.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeGeneralWarning || child.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypePerformanceWarning) && saveWarning)
                                {
                                    xw.WriteStartElement("Message");
                                    xw.WriteElementString("MessageType", child.ResultType);
                                    xw.WriteElementString("Severity", child.Severity);
                                    xw.WriteElementString("Description", child.Description);
                                    // The code ID is zero-padded to five digits, so 42 is written
                                    // as 00042.
                                    xw.WriteElementString("Code", string.Format("{0:00000}", child.CodeID));
                                    xw.WriteElementString("Name", child.StrName);
                                    xw.WriteElementString("Type", child.StrType);
                                    xw.WriteElementString("Map", child.StrMap);
                                    xw.WriteEndElement();
                                }
                            }
                        }
                        else
                        {
                            if (result.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeError && saveError ||
                                (result.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeGeneralWarning || result.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypePerformanceWarning) && saveWarning)
                            {
                                xw.WriteStartElement("Message");
                                xw.WriteElementString("MessageType", result.ResultType);
                                xw.WriteElementString("Severity", result.Severity);
                                xw.WriteElementString("Description", result.Description);
                                xw.WriteElementString("Code", string.Format("{0:00000}", result.CodeID));
                                xw.WriteElementString("Name", result.StrName);
                                xw.WriteElementString("Type", result.StrType);
                                xw.WriteElementString("Map", result.StrMap);
                                xw.WriteEndElement();
                            }
                        }
                    }
                }
                // Closes Messages; the next call closes PackageProjectLog.
                xw.WriteEndElement();

                xw.WriteEndElement();

                xw.WriteEndDocument();
            }        
            
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// Only the AnalyzeStatus property is mirrored, and it is read from the current session
        /// field rather than from the sender.
        /// </summary>
        void OnAnayzeStatusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AnalyzeStatus")
            {
                CurrentStatus = _analyzeSession.AnalyzeStatus;
            }

        }
        /// <summary>
        /// Maps session collection changes onto the rows, handling only the first entry of NewItems
        /// for Add and Replace. Removals are ignored, so removed results stay listed. Any other
        /// action, such as Reset or Move, clears all rows and counters.
        /// </summary>
        void OnAnalyzeSessionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var result = (AnalyzeResult)(e.NewItems[0]);
                        AddAnalyzeResult(result);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    {
                        var result = (AnalyzeResult)(e.NewItems[0]);
                        UpdateAnalyzeResult(result);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    break;
                default:
                    ResetAnalyzeResult();
                    break;
            }
        }
        /// <summary>
        /// Decides whether a row passes the type, unresolved and search filters. Errors and
        /// messages are matched by exact type, and warnings by the enum range from the general
        /// warning up to, but not including, the message value. With the unresolved-only filter on,
        /// the row's Status text must equal Resources.Unresolved. A row that passes the type test
        /// also needs the search text in its own strings or, for a group row, in any child's
        /// strings.
        /// </summary>
        bool IsShowItem(AnalyzeResultItems resultItem)
        {
            var found = false;
            if (ShowError && resultItem.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeError)
            {
                if (!ShowUnresolveOnly || (ShowUnresolveOnly && resultItem.Status == Resources.Unresolved))
                {
                    found = true;
                }
            }
            if (!found && ShowWarning && resultItem.ResultItem.resultType >= enumAnalyzerResultType.analyzerResultTypeGeneralWarning &&
                 resultItem.ResultItem.resultType < enumAnalyzerResultType.analyzerResultTypeMessage)
            {
                if (!ShowUnresolveOnly || (ShowUnresolveOnly && resultItem.Status == Resources.Unresolved))
                {
                    found = true;
                }
            }
            if (!found && ShowMessage && resultItem.ResultItem.resultType == enumAnalyzerResultType.analyzerResultTypeMessage)
            {
                if (!ShowUnresolveOnly || (ShowUnresolveOnly && resultItem.Status == Resources.Unresolved))
                {
                    found = true;
                }
            }
            // For group item, if at least one child meets condition, show this group item.
            if (found)
            {
                // With no search text, passing the type test is enough.
                if (SearchText.Length > 0)
                {
                    if (resultItem.ContainStrings(SearchText))
                    {
                        return true;
                    }
                    if (resultItem.IsGroup)
                    {
                        int childCount = resultItem.Children.Count;
                        for (int i = 0; i < childCount; i++)
                        {
                            if (resultItem.Children[i].ContainStrings(SearchText))
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search for the first group whose MapName equals the given service group, compared
        /// ordinally and case-sensitively; returns -1 when none matches.
        /// </summary>
        private PosistionInt32 FindingGroup(string mapName)
        {
            var groupIdx = -1;
            for (var i = 0; i < GroupAnalyzeResults.Count; i++)
            {
                if (GroupAnalyzeResults[i].MapName == mapName)
                {
                    groupIdx = i;
                    break;
                }
            }
            return groupIdx;
        }

        public void SetSelectedResult(object selectedValue)
        {
            // A value that is not an AnalyzeResultItems, null included, clears the selection.
            var selectedItem = selectedValue as AnalyzeResultItems;
            SelectedResult = selectedItem;
            NotifyPropertyChanged("IsShowResultDetail");
        }
        #endregion
        #region Public Properties

        public bool PerformanceAnalyzer
        {
            get { return _performanceAnalyzer; }
            set {
                SetProperty(ref _performanceAnalyzer, value, () => PerformanceAnalyzer);
            }
        }
        /// <summary>
        /// Returns the session only in performance mode and null otherwise.
        /// </summary>
        public AnalyzeSession PerformanceAnalyzerSession
        {
            get
            {
                if (PerformanceAnalyzer)
                {
                    return _analyzeSession;
                }
                return null;
            }
        }
        /// <summary>
        /// True only for a selected row that is currently visible; the SelectedResult setter and
        /// SetSelectedResult raise its change notification.
        /// </summary>
        public bool IsShowResultDetail
        {
            get
            {
                if(SelectedResult == null)
                {
                    return false;
                }
                return SelectedResult.IsVisible;
            }
        }
        public bool IsAnalyzing
        {
            get { return _isAnalyzing; }
            // Each setter that feeds ShowAnyResult also raises its notification, because
            // ShowAnyResult has no field of its own.
            set { SetProperty(ref _isAnalyzing, value, () => IsAnalyzing); NotifyPropertyChanged("ShowAnyResult"); }
        }
        public int ErrorNum
        {
            get { return _errorNum; }
            set { SetProperty(ref _errorNum, value, () => ErrorNum); NotifyPropertyChanged("ShowAnyResult"); }
        }
        public int WarningNum
        {
            get { return _warningNum; }
            set { SetProperty(ref _warningNum, value, () => WarningNum); NotifyPropertyChanged("ShowAnyResult"); }
        }
        public int MessageNum
        {
            get { return _messageNum; }
            set { SetProperty(ref _messageNum, value, () => MessageNum); NotifyPropertyChanged("ShowAnyResult"); }
        }

        public String SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value, () => SearchText); }
        }

        public bool ShowUnresolveOnly
        {
            get { return _showUnresolveOnly; }
            set { SetProperty(ref _showUnresolveOnly, value, () => ShowUnresolveOnly); }
        }
        public bool ShowError
        {
            get { return _showError; }
            set { SetProperty(ref _showError, value, () => ShowError); }
        }
        public bool ShowWarning
        {
            get { return _showWarning; }
            set { SetProperty(ref _showWarning, value, () => ShowWarning); }
        }
        public bool ShowMessage
        {
            get { return _showMessage; }
            set { SetProperty(ref _showMessage, value, () => ShowMessage); }
        }
        /// <summary>
        /// True while analyzing, or once any result has been counted.
        /// </summary>
        public bool ShowAnyResult
        {
            get { return IsAnalyzing || ErrorNum + WarningNum + MessageNum > 0; }
        }
        public string ItemsStatics
        {
            get { return _itemsStatics; }
            set { SetProperty(ref _itemsStatics, value, () => ItemsStatics); }
        }

        public String CurrentStatus
        {
            get { return _currentStatus; }
            set { SetProperty(ref _currentStatus, value, () => CurrentStatus); }
        }
        /// <summary>
        /// Never returns null, because a missing collection is created on first read.
        /// </summary>
        public ObservableCollection<GroupAnalyzeResultItems> GroupAnalyzeResults 
        {
            get
            {
                if (_groupAnalyzeResults == null)
                {
                    _groupAnalyzeResults = new ObservableCollection<GroupAnalyzeResultItems>();
                }
                return _groupAnalyzeResults;
            }
            set
            {
                SetProperty(ref _groupAnalyzeResults, value, () => GroupAnalyzeResults);
            }
        }
        public AnalyzeResultItems SelectedResult
        {
            get { return _selectedResult; }
            set
            {
                SetProperty(ref _selectedResult, value, () => SelectedResult);
                NotifyPropertyChanged("IsShowResultDetail");
            }
        }
        public double DetailNameWidth { get; set; }
        public double DetailWidth
        {
            get { return _detailWidth; }
            // The change is raised under the DescriptionWidth name, which is derived from this
            // value.
            set { SetProperty(ref _detailWidth, value, () => DescriptionWidth); }
        }
        public double DescriptionWidth
        {
            // For example, a DetailWidth of 300 and a DetailNameWidth of 100 give 300 - 100 - 12 =
            // 188.
            get { return DetailWidth - DetailNameWidth - 12; }
        }

        public GridLength DetailRowHeight
        {
            get { return _detailRowHeight; }
            set { SetProperty(ref _detailRowHeight, value, () => DetailRowHeight); }
        }

        /// <summary>
        /// Fixes the detail row height once, only while it is still Auto and only for a positive
        /// height, adding the horizontal scroll bar height. A measured 120 plus a 17-pixel scroll
        /// bar gives 137 pixels; later calls leave the height unchanged.
        /// </summary>
        public void UpdateDetailRowHeight(double actualHeight)
        {
            if (actualHeight > 0 && DetailRowHeight == GridLength.Auto)
            {
                DetailRowHeight = new GridLength(actualHeight + SystemParameters.ScrollHeight, GridUnitType.Pixel);
            }
        }
        /// <summary>
        /// Bound command that reapplies the filters through UpdateItems, for example after a filter
        /// flag changes, because the Show setters do not refilter on their own.
        /// </summary>
        public ICommand UpdateResultCmd
        {
            get { return _updateResultCmd; }
        }
        #endregion

        #region Commands
        public void UpdateResult()
        {
             UpdateItems();
        }
        #endregion
    }

}
