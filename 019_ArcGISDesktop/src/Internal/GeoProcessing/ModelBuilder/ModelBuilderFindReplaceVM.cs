/*
 * Drives a find-and-replace panel over the tree of report rows rooted at the parent view model's
 * first row. Typing a find string, or changing the match option, case setting or search target,
 * reruns a depth-first search. The search collects matching row paths into a FindReplaceContext,
 * highlights those rows and expands their parents, and the context's index then tracks the active
 * match for next and previous navigation. Replacements are handed to the parent's model builder by
 * tag: names are renamed one row at a time, while replace-all on values gathers a list and submits
 * it in one call. History keeps the distinct find and replace strings for the UI, showing a
 * placeholder while it is empty.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Runtime.Serialization.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
    internal class ModelBuilderFindReplaceVM : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
    {
        /// <summary>
        /// Member order matters because SearchTarget casts to and from int: targetName is 0 and
        /// targetValue is 1, which is what NameSelectedCommand, ValueSelectedCommand and FRTarget
        /// rely on.
        /// </summary>
        public enum enumSearchTarget { targetName, targetValue };

        /// <summary>
        /// Supplies the row tree (Rows), path-to-row lookup (GetItemFromPath) and ParentMB, which
        /// performs the actual renames and value replacements.
        /// </summary>
        protected ArcGIS.Desktop.GeoProcessing.ModelBuilderReportViewModel _ParentReportVM;

        // Private field to track the visibility of the custom view
        private bool _isVisible;

        private RelayCommand _FindOptionsCmd;
        private RelayCommand _IgnoreCaseCmd;

        private findoptions _selectedFindOption = findoptions.any;
        /// <summary>
        /// Starts case-insensitive to agree with _ignorecase; the IgnoreCase setter flips this flag
        /// with XOR, so the two stay in step only while every change goes through that setter.
        /// </summary>
        private RegexOptions _regexOptions = RegexOptions.IgnoreCase;
        private bool _ignorecase = true;

        public History _findHistory = new History(GpResources.MBFR_RecentSearches);
        public History _replaceHistory = new History(GpResources.MBFR_RecentReplacements);
        private string _findString;

        private string _selectedFindItem;
        private string _replaceString;
        public ModelBuilderFindReplaceVM.enumSearchTarget _searchTarget = enumSearchTarget.targetName;
        /// <summary>
        /// Null means no search is active: FindResults then shows the no-results text and the
        /// FindNext and FindPrevious commands report they cannot run.
        /// </summary>
        internal FindReplaceContext _FindReplaceContext;
        /// <summary>
        /// The row currently carrying the Active flag; SetCurrentItem removes the flag from it
        /// before marking the next row.
        /// </summary>
        private RowItem _currentItem;

        /// <summary>
        /// Filled only by the value pass of ReplaceAllFunc, which clears it first and submits it in
        /// one batch afterwards.
        /// </summary>
        private List<ReplaceValue> _replaceValueList = new List<ReplaceValue>();

        public ModelBuilderFindReplaceVM(ArcGIS.Desktop.GeoProcessing.ModelBuilderReportViewModel parent)
        {
            _isVisible = false;
            _ParentReportVM = parent;
        }

        // Public property to control visibility
        public bool IsVisible
        {
            get { return _isVisible; }
            // Hiding the panel first clears both strings and every row highlight, so nothing stays
            // marked while the panel is closed.
            set
            {
                if (value == false)
                    ClearFunc(null);

                SetProperty(ref _isVisible, value, () => IsVisible);
            }
        }

        #region Search Options
        public ICommand FindOptionsCmd
        {
            // Created once and cached; the bound parameter is the findoptions value the user
            // picked.
            get => _FindOptionsCmd ?? (_FindOptionsCmd = new RelayCommand(
                   OnFindOptionChange, CanFindOptionChange, true, true));
        }

        public ICommand IgnoreCaseCmd
        {
            get => _IgnoreCaseCmd ?? (_IgnoreCaseCmd = new RelayCommand(
                   OnIgnoreCaseChange, () => { return true; }, true, true));
        }

        public void OnIgnoreCaseChange()
        {
            // Goes through the property rather than the field so the regex flag is flipped and the
            // search is rerun.
            this.IgnoreCase = !_ignorecase;
        }

        /// <summary>
        /// Ignores parameters that are not a defined findoptions value and reselecting the option
        /// already in effect; any real change stores the option and reruns the search through
        /// FindAll.
        /// </summary>
        public void OnFindOptionChange(object param)
        {
            if (!CanFindOptionChange(param))
                return;

            var newoption = (findoptions)param;

            if (this._selectedFindOption == newoption)
                return;
            else
            {
                this.SelectedFindOption = newoption;
                this.FindAll.Execute(null);
            }
        }

        public findoptions SelectedFindOption
        {
            get { return this._selectedFindOption; }
            set { SetProperty(ref _selectedFindOption, value, () => SelectedFindOption); }
        }

        public bool CanFindOptionChange(object param) => Enum.IsDefined(typeof(findoptions), param);

        #endregion Search Options

        // Public properties to access the underlying Find/Replace fields
        #region Find/Replace commands and fields

        private bool _HasFindString { get { return !string.IsNullOrEmpty(_findString); } }

        private bool _HasReplaceString { get { return !string.IsNullOrEmpty(_replaceString); } }

        public bool IgnoreCase
        {
            get { return _ignorecase; }
            set
            {
                // SetProperty reports true only for an actual change, so the XOR toggle runs once
                // per change and the search is redone with the new case rule.
                if (SetProperty(ref _ignorecase, value, () => IgnoreCase))
                {
                    this._regexOptions ^= RegexOptions.IgnoreCase;
                    this.FindAll.Execute(null);
                }
            }
        }

        public string FindString
        {
            get { return _findString; }
            set
            {
                // The value is stored before searching because FindAllFunc reads _findString; an
                // empty or null value removes all highlights and the context instead of searching.
                SetProperty(ref _findString, value, () => FindString);

                if (string.IsNullOrEmpty(value))
                {
                    ClearResults();
                    return;
                }

                FindAll.Execute(null);
            }
        }

        /// <summary>
        /// Plain storage with no change notification.
        /// </summary>
        public string SelectedFindItem
        {
            get { return _selectedFindItem; }
            set { _selectedFindItem = value; }
        }

        public History FindHistory
        {
            get { return _findHistory; }
            set { _findHistory = value; }
        }
        public History ReplaceHistory
        {
            get { return _replaceHistory; }
            set { _replaceHistory = value; }
        }

        public string ReplaceString
        {
            get { return _replaceString; }
            set
            {
                // Every assigned value is offered to ReplaceHistory before being stored; History
                // ignores strings it already holds.
                ReplaceHistory.Add(value);
                this.SetProperty(ref _replaceString, value, nameof(ReplaceString));
            }
        }

        /// <summary>
        /// Exposed as int for binding and cast back without a range check; a change also refreshes
        /// FRTarget, whose text depends on it, and reruns the search because a context belongs to
        /// one target.
        /// </summary>
        public int SearchTarget
        {
            get { return (int)_searchTarget; }
            set
            {
                if ((int)_searchTarget != value)
                {
                    _searchTarget = (enumSearchTarget)value;
                    this.NotifyPropertyChanged(nameof(SearchTarget));
                    this.NotifyPropertyChanged(nameof(FRTarget));
                    FindAll.Execute(null);
                }
            }
        }

        public string FindResults
        {
            // Shows a one-based position, e.g. index 1 of 3 matches is formatted with 2 and 3; an
            // empty context has index -1 and so shows 0 of 0.
            get { return (_FindReplaceContext == null) ? GpResources.MBFR_NoResults : string.Format(GpResources.MBFR_Results, _FindReplaceContext._CurrentItemIndex + 1, _FindReplaceContext.ResultCount); }
            // The assigned value is discarded; callers assign an empty string only to raise the
            // change notification that refreshes the counter text.
            set { NotifyPropertyChanged(nameof(FindResults)); }
        }

        public string FRTarget
        {
            get { return (((int)_searchTarget == 0) ? "Search in Names" : "Search in Values"); }
        }

        // find/replace UI Commands
        public ICommand Show
        {
            get
            {
                // Each read of Show, Hide and the commands below builds a new RelayCommand, so no
                // state is kept between reads.
                return new RelayCommand(() =>
                {
                    IsVisible = true;

                }, true);
            }
        }

        public ICommand Hide
        {
            get
            {
                return new RelayCommand(() =>
                {
                    IsVisible = false;
                }, true);
            }
        }

        public ICommand FindAll
        {
            get
            {
                // Runnable only while a non-empty find string exists; code in this class calls
                // Execute on a freshly built instance to rerun the search.
                return new RelayCommand(FindAllFunc, () => { return _HasFindString; }, true, true);
            }
        }

        public ICommand FindNext
        {
            get
            {
                return new RelayCommand(FindNextFunc, () =>
                {
                    // Requires a match after the current one: with 3 results, index 1 gives 3 - 1
                    // = 2 > 1 and is enabled, while index 2 gives 1 and is not.
                    return ((_FindReplaceContext != null) && ((_FindReplaceContext.ResultCount - _FindReplaceContext._CurrentItemIndex) > 1));
                }, true, true);
            }
        }

        public ICommand FindPrevious
        {
            get
            {
                return new RelayCommand(FindPrevFunc, () =>
                {
                    // Enabled whenever the active match is not the first one.
                    return ((_FindReplaceContext != null) && (_FindReplaceContext._CurrentItemIndex > 0));
                }, true, true);
            }
        }

        public ICommand Clear
        {
            get
            {
                return new RelayCommand(ClearFunc, () => { return true; }, true, true);
            }
        }

        public ICommand ReplaceNext
        {
            get
            {
                // Needs non-empty, different find and replace strings, and for value searches the
                // current row must be mutable according to CanReplaceCurrentItem.
                return new RelayCommand(ReplaceNextFunc, () => { return _HasFindString && _HasReplaceString && (_findString != _replaceString) && CanReplaceCurrentItem(); }, true, true);
            }
        }

        public ICommand ReplaceAll
        {
            get
            {
                // No mutability check here; ReplaceAllFunc skips immutable value rows inside its
                // loop instead.
                return new RelayCommand(ReplaceAllFunc, () => { return _HasFindString && _HasReplaceString && (_findString != _replaceString); }, true, true);
            }
        }

        public ICommand NameSelectedCommand
        {
            // Both selection commands go through the SearchTarget setter, so choosing the already
            // active target does nothing.
            get { return new RelayCommand(() => { SearchTarget = 0; }, true); }
        }

        public ICommand ValueSelectedCommand
        {
            get { return new RelayCommand(() => { SearchTarget = 1; }, true); }
        }

        #endregion

        /// <summary>
        /// Walks the whole tree from Rows[0] in pre-order, so matches are listed in tree order;
        /// each match has its path recorded, its parent node expanded and its highlight set to
        /// exactly Hilit. The current find string, replace string and target are stored so
        /// IsValidFindContext can later spot a stale context.
        /// </summary>
        private FindReplaceContext CreateFindReplaceContext()
        {
            List<string> ItemPaths = new List<string>();
            TraverseSubTreeDFS(_ParentReportVM.Rows[0], (r) => FindPredicate(r), (r) =>
            {
                ItemPaths.Add(r.NodeData.Path);
                r.NodeData.ParentTreeNodeElement.isExpanded = true;
                r.NodeData.HilightStatus = eHighliteStatus.Hilit;
            });
            return new FindReplaceContext(_findString, _replaceString, _searchTarget, ItemPaths);
        }

        #region Find/Replace Functions

        /// <summary>
        /// Clears earlier highlights first so only rows matching the new criteria stay marked; the
        /// new context starts at index 0, making the first match active, and with no matches the
        /// looked-up path is null.
        /// </summary>
        public void FindAllFunc(object newValue)
        {
            ClearResults();

            _FindReplaceContext = CreateFindReplaceContext();
            FindHistory.Add(_findString);

            SetCurrentItem(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));

            FindResults = "";
        }

        public void FindNextFunc(object ob)
        {
            // Next advances only when a later match exists, so at the last match the active row
            // stays where it is.
            if ((_FindReplaceContext != null) && _FindReplaceContext.Next())
                SetCurrentItem(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));

            FindResults = "";
        }

        public void FindPrevFunc(object ob)
        {
            if ((_FindReplaceContext != null) && _FindReplaceContext.Previous())
                SetCurrentItem(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));

            FindResults = "";
        }

        /// <summary>
        /// Clearing FindString already calls ClearResults through its setter; clearing
        /// ReplaceString also routes an empty string to the replace history.
        /// </summary>
        public void ClearFunc(object newValue)
        {
            FindString = "";
            ReplaceString = "";
            ClearResults();
        }

        /// <summary>
        /// FindAllPredicate accepts any non-null row, so every row in the tree is reset to None,
        /// dropping Hilit, Replaced and Active flags alike.
        /// </summary>
        public void ClearResults()
        {
            _FindReplaceContext = null;

            foreach (var item in TreeNodes(_ParentReportVM.Rows[0], (r) => FindAllPredicate(r)))
                ClearMarked(item);

            FindResults = "";
        }

        /// <summary>
        /// Names are always treated as replaceable. For values it looks up the current match, or
        /// the first match when the index is -1, and answers with that row's isMutable flag; an
        /// unresolved path or a row without NodeData counts as not replaceable.
        /// </summary>
        public bool CanReplaceCurrentItem()
        {
            if (SearchTarget == 0)
                return true;

            if ((_FindReplaceContext == null) || (_ParentReportVM == null))
                return false;

            RowItem r = null;
            if ((_FindReplaceContext._CurrentItemIndex == -1) && (_FindReplaceContext._TargetItemPaths != null) && (_FindReplaceContext._TargetItemPaths.Count > 0))
            {
                var path = _FindReplaceContext._TargetItemPaths[0].path;

                if (path != null)
                    r = _ParentReportVM.GetItemFromPath(path);
            }
            else
            {
                var path = _FindReplaceContext.GetCurrentItemPath();

                if (path != null)
                    r = _ParentReportVM.GetItemFromPath(path);
            }

            if ((r == null) || (r.NodeData == null))
                return false;

            return r.NodeData.isMutable;
        }

        /// <summary>
        /// A context built for another find string or target is rebuilt (which also highlights the
        /// new matches) before replacing; the index checks skip the replace when there are no
        /// matches and the index is -1.
        /// </summary>
        public void ReplaceNextFunc(object newValue)
        {
            if (!IsValidFindContext())
            {
                _FindReplaceContext = CreateFindReplaceContext();
                FindResults = "";
            }

            if ((_FindReplaceContext.ResultCount > 0) && (_FindReplaceContext._CurrentItemIndex < _FindReplaceContext.ResultCount) && (_FindReplaceContext._CurrentItemIndex >= 0))
            {
                if (_searchTarget == ModelBuilderFindReplaceVM.enumSearchTarget.targetName)
                    ReplaceName(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));
                else
                    ReplaceValue(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));

                // Moving on after each replace lets repeated clicks walk the matches; at the last
                // match Next fails and the index stays, and the Replaced check in ReplaceName and
                // ReplaceValue keeps that row from being replaced twice.
                _FindReplaceContext.Next();
            }

            FindResults = "";
        }

        /// <summary>
        /// Reset followed by a do-while visits each index once, e.g. with 3 matches it handles 0, 1
        /// and 2 and stops when Next returns false. Names are renamed immediately per row, while
        /// mutable value rows are collected and submitted together after the loop. An exception on
        /// one row is noted and the loop carries on to the rest.
        /// </summary>
        public void ReplaceAllFunc(object newValue)
        {
            if (!IsValidFindContext())
                _FindReplaceContext = CreateFindReplaceContext();

            // With no matches it returns before refreshing the counter or showing any message.
            if (_FindReplaceContext.ResultCount <= 0) return;

            _replaceValueList.Clear();
            _FindReplaceContext.Reset();
            bool replaceFailed = false;

            do
            {
                try
                {
                    var currentRow = _ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath());
                    if (_searchTarget == ModelBuilderFindReplaceVM.enumSearchTarget.targetName)
                        ReplaceName(currentRow);
                    else
                    {
                        // In a do-while, continue jumps to the while condition, so an immutable
                        // row is skipped but the index still advances.
                        if (!currentRow.NodeData.isMutable)
                            continue;
                        ReplaceValuesAccumulate(currentRow);

                        // Records in the context that this match has been replaced, alongside the
                        // row's own highlight flags.
                        _FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex] = (_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex].path, eHighliteStatus.Replaced);
                    }
                }
                catch (Exception) { replaceFailed = true; }
            }
            while (_FindReplaceContext.Next());

            // The collected batch is submitted even when some rows threw during collection.
            if (_searchTarget == enumSearchTarget.targetValue)
                ReplaceAccumulatedValues();

            FindResults = "";

            if (replaceFailed)
                System.Windows.MessageBox.Show("Some items could not be replaced.");
        }
        #endregion

        #region Traversal Predicates
        /// <summary>
        /// Matches every existing row; used to reach the whole tree when clearing highlights.
        /// </summary>
        internal bool FindAllPredicate(RowItem r)
        {
            if (r == null)
                return false;

            return true;
        }

        internal bool FindPredicate(RowItem r)
        {
            if (_searchTarget == ModelBuilderFindReplaceVM.enumSearchTarget.targetName)
                return FindNamePredicate(r);

            return FindValuePredicate(r);
        }

        /// <summary>
        /// Only process and variable elements are searched by name.
        /// </summary>
        internal bool FindNamePredicate(RowItem r)
        {
            if ((r == null) || string.IsNullOrEmpty(_findString))
                return false;

            if ((r.NodeData.ModelElementType != enumModelElementType.metProcess) && (r.NodeData.ModelElementType != enumModelElementType.metVariable))
                return false;

            return RegExCheck(r.NodeData.Name);
        }

        internal bool FindValuePredicate(RowItem r)
        {
            if ((r == null) || string.IsNullOrEmpty(_findString))
                return false;

            // Value searches cover variables and those tool parameters that are not bound to a
            // variable (_ParamIsVariable false).
            if ((r.NodeData.ModelElementType != enumModelElementType.metVariable) && ((r.NodeData.ModelElementType != enumModelElementType.metToolParameter) || r.NodeData._ParamIsVariable))
                return false;

            return RegExCheck(r.NodeData.Value);
        }

        /// <summary>
        /// Escapes the user text so its metacharacters match literally, then anchors it by option:
        /// e.g. "a.b" with begin becomes "^a\.b.*", which matches "a.bc" but not "xa.b". The
        /// regular-expression option uses the raw text instead, and a pattern that fails to parse
        /// throws ArgumentException, which is reported as no match. Case sensitivity comes from
        /// _regexOptions.
        /// </summary>
        internal bool RegExCheck(string Value)
        {
            var UserRegEx = Regex.Escape(_findString);
            var RegExString = "";
            switch (_selectedFindOption)
            {
                case findoptions.any:
                    RegExString = ".*" + UserRegEx + ".*";
                    break;
                case findoptions.whole:
                    RegExString = "^" + UserRegEx + "$";
                    break;
                case findoptions.begin:
                    RegExString = "^" + UserRegEx + ".*";
                    break;
                case findoptions.end:
                    RegExString = ".*" + UserRegEx + "$";
                    break;
                case findoptions.regularexpression:
                    RegExString = _findString;
                    break;
            }

            try
            {
                return Regex.IsMatch(Value, RegExString, _regexOptions);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// A plain ordinal, case-sensitive substring test that ignores the selected find option and
        /// the IgnoreCase setting.
        /// </summary>
        internal bool FindValuePredicateForReplace(RowItem r)
        {
            if ((r == null) || string.IsNullOrEmpty(_findString))
                return false;

            switch (r.NodeData.ModelElementType)
            {
                case enumModelElementType.metVariable:
                    return r.NodeData.Value.Contains(_findString);

                case enumModelElementType.metToolParameter:
                    return (!r.NodeData._ParamIsVariable) && r.NodeData.Value.Contains(_findString);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Requires the whole name to equal the find string exactly.
        /// </summary>
        internal bool ReplaceNamePredicate(RowItem r)
        {
            if ((r == null) || string.IsNullOrEmpty(_findString))
                return false;

            return ((r.NodeData.ModelElementType == enumModelElementType.metProcess) || (r.NodeData.ModelElementType == enumModelElementType.metVariable)) && (r.NodeData.Name == _findString);
        }

        /// <summary>
        /// Requires the whole value of a variable to equal the find string exactly.
        /// </summary>
        internal bool ReplaceValuePredicate(RowItem r)
        {
            if ((r == null) || string.IsNullOrEmpty(_findString))
                return false;

            return (r.NodeData.ModelElementType == enumModelElementType.metVariable) && (r.NodeData.Value == _findString);
        }
        #endregion Match Predicates

        #region RowItem Decorations for Find/Replace
        internal void Hilite(RowItem r)
        {
            // The assignment replaces the whole status with Hilit, so any Active or Replaced flag
            // on the row is dropped.
            r.NodeData.HilightStatus = eHighliteStatus.Hilit; // add the hilite flag but not replaced
        }

        internal void ClearMarked(RowItem r)
        {
            r.NodeData.HilightStatus = eHighliteStatus.None;
        }
        #endregion Find Replace RowItem Decorations

        #region Replace Functions
        /// <summary>
        /// Replaces every occurrence using the ignore-case overload of string.Replace with a null
        /// culture (current culture), e.g. "C:\data\x.gdb" with "data" to "out" gives
        /// "C:\out\x.gdb". It skips rows where nothing changes or that are already Replaced. It
        /// then sends a ReplaceValue struct carrying the owning element name and, for tool
        /// parameters only, the parameter name; the async call is not awaited. Hilit is swapped for
        /// Replaced while Active is kept, and the context entry at the current index is updated, so
        /// the row passed in must be the current match.
        /// </summary>
        internal void ReplaceValue(RowItem r)
        {
            var oldValue = r.NodeData.Value;
            var newValue = oldValue.Replace(_findString, _replaceString, IgnoreCase, null);

            if (oldValue == newValue ||
                ((r.NodeData.HilightStatus & eHighliteStatus.Replaced) == eHighliteStatus.Replaced)) return;

            ReplaceValue v;
            v.ElementName = r.NodeData.GetAssociatedModelElement().Name;
            v.ParamName = r.NodeData.ModelElementType == enumModelElementType.metToolParameter ? r.NodeData.ParamName : null;
            v.oldValue = oldValue;
            v.newValue = newValue;
            _ParentReportVM.ParentMB.ReplaceValueByTagAsync(v);
            eHighliteStatus status = r.NodeData.HilightStatus;
            status &= ~eHighliteStatus.Hilit;
            status |= eHighliteStatus.Replaced;
            r.NodeData.HilightStatus = status;

            // update the tracking status of the found element.
            _FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex] = (_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex].path, eHighliteStatus.Replaced);
        }

        /// <summary>
        /// Unlike ReplaceValue, it records the pair without comparing old and new values or
        /// checking the Replaced flag, and leaves the context entry to the caller.
        /// </summary>
        internal void ReplaceValuesAccumulate(RowItem r)
        {
            ReplaceValue v = default(ReplaceValue);
            v.oldValue = r.NodeData.Value;
            v.newValue = v.oldValue.Replace(_findString, _replaceString, IgnoreCase, null);
            v.ElementName = r.NodeData.GetAssociatedModelElement().Name;
            v.ParamName = r.NodeData.ModelElementType == enumModelElementType.metToolParameter ? r.NodeData.ParamName : null;
            _replaceValueList.Add(v);
            eHighliteStatus status = r.NodeData.HilightStatus;
            status &= ~eHighliteStatus.Hilit;
            status |= eHighliteStatus.Replaced;
            r.NodeData.HilightStatus = status;
        }

        internal void ReplaceAccumulatedValues()
        {
            // Hands the whole collected list to the model builder in one async call that is not
            // awaited.
            _ParentReportVM.ParentMB.ReplaceValuesByTagAsync(_replaceValueList);
        }

        /// <summary>
        /// Works on the row's Tag rather than the Name used for matching; an empty result or an
        /// already Replaced row is skipped. The rename is sent without awaiting, the status becomes
        /// exactly Replaced (dropping Active), and exceptions raised inside are caught and
        /// discarded here.
        /// </summary>
        internal void ReplaceName(RowItem r)
        {
            try
            {
                var oldName = r.NodeData.Tag;
                var newName = oldName.Replace(_findString, _replaceString, IgnoreCase, null);

                if (string.IsNullOrEmpty(newName) ||
                    ((r.NodeData.HilightStatus & eHighliteStatus.Replaced) == eHighliteStatus.Replaced)) return;

                _ParentReportVM.ParentMB.RenameByTagAsync(oldName, newName);
                r.NodeData.HilightStatus = eHighliteStatus.Replaced;

                _FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex] = (_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex].path, eHighliteStatus.Replaced);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Moves the Active flag from the previous current row to this one with bitwise operations,
        /// so Hilit or Replaced flags are kept, then asks the view to select and scroll to the row;
        /// a null row returns false and leaves the previous row current.
        /// </summary>
        public bool SetCurrentItem(RowItem row)
        {
            if (row == null)
                return false;

            if (_currentItem != null)
                _currentItem.NodeData.HilightStatus &= ~eHighliteStatus.Active;

            _currentItem = row;
            _currentItem.NodeData.HilightStatus |= eHighliteStatus.Active;
            _currentItem.isSelected = true;
            _currentItem.MakeVisible = true;

            return true;
        }
        #endregion Replace Functions

        /// <summary>
        /// A context is reused only when it was built for the same find string and target; the
        /// replace string, find option and case setting are not compared.
        /// </summary>
        private bool IsValidFindContext()
        {
            return ((_FindReplaceContext != null) && (_FindReplaceContext._find == _findString) && (_FindReplaceContext._searchTarget == _searchTarget));
        }

        #region Tree Traversal
        /// <summary>
        /// Lazy pre-order iterator that yields a node before its descendants, producing the same
        /// sequence as the enumerable TraverseSubTreeDFS overload.
        /// </summary>
        internal IEnumerable<RowItem> TreeNodes(RowItem SubTreeRoot, Predicate<RowItem> match)
        {
            if (SubTreeRoot == null)
                yield break;

            if (match(SubTreeRoot))
                yield return SubTreeRoot;

            foreach (RowItem child in SubTreeRoot.Items)
            {
                foreach (RowItem node in TreeNodes(child, match))
                    yield return node;
            }
        }

        /// <summary>
        /// Eager pre-order walk: the action runs on a parent before its children are visited, which
        /// fixes the order of collected paths.
        /// </summary>
        internal void TraverseSubTreeDFS(RowItem SubTreeRoot, Predicate<RowItem> match, Action<RowItem> Act)
        {
            if (SubTreeRoot == null)
                return;

            if (match(SubTreeRoot))
                Act(SubTreeRoot);

            foreach (RowItem child in SubTreeRoot.Items)
                TraverseSubTreeDFS(child, match, Act);
        }

        /// <summary>
        /// Runs the same search as CreateFindReplaceContext but only collects paths, without
        /// highlighting or expanding rows.
        /// </summary>
        internal List<string> CreateMatchingItemList()
        {
            List<string> ItemPaths = new List<string>();
            TraverseSubTreeDFS(_ParentReportVM.Rows[0], (r) => FindPredicate(r), (r) =>
            {
                ItemPaths.Add(r.NodeData.Path);
            });
            return ItemPaths;
        }

        internal IEnumerable<RowItem> TraverseSubTreeDFS(RowItem SubTreeRoot, Predicate<RowItem> match)
        {
            if (SubTreeRoot == null)
                yield break;

            if (match(SubTreeRoot))
                yield return SubTreeRoot;

            foreach (RowItem child in SubTreeRoot.Items)
            {
                foreach (RowItem node in TraverseSubTreeDFS(child, match))
                    yield return node;
            }
        }
        #endregion Tree Traversal

        /// <summary>
        /// Snapshot of one search: the criteria it was built for, the ordered match paths with
        /// per-match status, and the index of the active match, which is -1 only when built with no
        /// matches.
        /// </summary>
        internal class FindReplaceContext : PropertyChangedBase
        {
            public string _find;
            public string _replace;
            public enumSearchTarget _searchTarget;
            internal int _CurrentItemIndex;
            internal List<(string path, eHighliteStatus status)> _TargetItemPaths;
            /// <summary>
            /// Every path starts with status Hilit, one entry per path in the given order.
            /// </summary>
            internal List<(string path, eHighliteStatus status)> MakeDefaultDictionary(List<string> paths)
            {
                List<(string path, eHighliteStatus status)> result = new List<(string path, eHighliteStatus status)>();

                foreach (var path in paths)
                    result.Add((path, eHighliteStatus.Hilit));

                return result;
            }

            private int _resultCount;
            public int ResultCount
            {
                get { return _resultCount; }
                set { _resultCount = value; }
            }

            public FindReplaceContext(string f, string r, enumSearchTarget searchTargetColumn, List<string> paths)
            {
                _find = f;
                _replace = r;
                _searchTarget = searchTargetColumn;
                _TargetItemPaths = MakeDefaultDictionary(paths);
                // Fixed at construction to the number of matches; later navigation and replacing
                // do not change it.
                ResultCount = paths.Count;
                _CurrentItemIndex = (paths.Count > 0) ? 0 : -1;
            }

            public string GetCurrentItemPath()
            {
                // Any index outside the list, including -1 for an empty result, yields null.
                if ((_CurrentItemIndex >= 0) && (_CurrentItemIndex < _TargetItemPaths.Count))
                {
                    return _TargetItemPaths[_CurrentItemIndex].path;
                }

                return null;
            }

            /// <summary>
            /// Sets the index to 0 even for an empty list; GetCurrentItemPath then still returns
            /// null through its bounds check.
            /// </summary>
            public void Reset()
            {
                _CurrentItemIndex = 0;
            }

            /// <summary>
            /// Never moves past the last entry; the false return at the end is what stops the
            /// ReplaceAllFunc loop.
            /// </summary>
            public bool Next()
            {
                if (_CurrentItemIndex + 1 < _TargetItemPaths.Count)
                {
                    _CurrentItemIndex++;
                    return true;
                }
                return false;
            }

            public bool Previous()
            {
                // Moves back only when there is an earlier entry; otherwise the index is left
                // unchanged.
                if (_CurrentItemIndex > 0 && _TargetItemPaths.Count > 1)
                {
                    _CurrentItemIndex--;
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Keeps distinct strings in a HashSet for duplicate checks and an observable list for display,
    /// newest first. While empty, the list holds only the placeholder text, and Count reports the
    /// distinct entries, never counting the placeholder.
    /// </summary>
    public class History : PropertyChangedBase
    {
        public History(string IndicatorString)
        {
            _EmptyIndicator = IndicatorString;
            _items.Add(_EmptyIndicator);
            NotifyPropertyChanged(nameof(Count));
        }

        private string _EmptyIndicator;

        public long Count { get => _history.Count; }
        public ObservableCollection<string> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public ObservableCollection<string> _items = new ObservableCollection<string>();
        private HashSet<string> _history = new HashSet<string>();

        /// <summary>
        /// Duplicates are ignored and not moved to the top: adding "a", "b", "a" leaves the list as
        /// "b", "a". The first new item replaces the placeholder, and only that step raises the
        /// Count notification.
        /// </summary>
        public void Add(string item)
        {
            if (_history.Add(item))
            {
                if (_history.Count == 1)
                {
                    _items.Clear();
                    NotifyPropertyChanged(nameof(Count));
                }
                _items.Insert(0, item);
            }
        }

        public ICommand ClearCmd
        {
            get { return new RelayCommand(Clear, () => { return true; }, true, true); }
        }

        /// <summary>
        /// Empties both collections and puts the placeholder back so the list is never shown empty.
        /// </summary>
        public void Clear()
        {
            _history.Clear();
            _items.Clear();
            _items.Add(_EmptyIndicator);
            NotifyPropertyChanged(nameof(Count));
        }

    }
}
