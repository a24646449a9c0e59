/*
 * Drives a find-and-replace panel over the rows of a ModelBuilder report tree. Find All walks the
 * tree from Rows[0] depth-first and records the path of each row whose name or value contains the
 * find text, depending on the search target. It also expands and highlights those rows and stores
 * the paths in a FindReplaceContext that keeps a current index. Next and Previous move that index
 * and mark the row it names as Active. Replace Next and Replace All act on the rows the context
 * lists through the parent report's ParentMB, rebuilding the context first when the find text or
 * target has changed. Clearing drops the context and resets the highlight on every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;


namespace ArcGIS.Desktop.GeoProcessing.ModelBuilder
{
	internal class ModelBuilderFindReplaceVM : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
	{
        /// <summary>
        /// Supplies the tree to search (Rows[0]), path-to-row lookup (GetItemFromPath) and
        /// ParentMB, which performs the renames and value replacements.
        /// </summary>
        protected ModelBuilderReportViewModel _ParentReportVM;

		private bool _isVisible;

		private string _findString;
		private string[] _findStrings;
		private string[] _replaceStrings;
		private string _replaceString;

		public enum enumSearchTarget 
		{
			targetName,
			targetValue
		};
		/// <summary>
		/// Backs the int SearchTarget property, which casts both ways: 0 is targetName and 1 is
		/// targetValue, following the enum order.
		/// </summary>
		public enumSearchTarget _searchTarget;
		/// <summary>
		/// Null until a search runs; FindResults, the Next/Previous command guards and
		/// IsValidFindContext all treat null as no search.
		/// </summary>
		internal FindReplaceContext _FindReplaceContext;

		/// <summary>
		/// Collects value replacements during Replace All so they reach ParentMB in one
		/// ReplaceValuesByTag call; cleared at the start of each Replace All.
		/// </summary>
		private List<ReplaceValue> _replaceValueList = new List<ReplaceValue>();
		/// <summary>
		/// The row last marked Active; SetCurrentItem removes its Active flag before it marks
		/// another row.
		/// </summary>
		private RowItem _currentItem;

		public ModelBuilderFindReplaceVM(ModelBuilderReportViewModel parent)
		{
			_isVisible = false;
            _ParentReportVM = parent;
		}

		public bool IsVisible
		{
			get => _isVisible;
			// Hiding the panel clears the find and replace text and all highlights before the flag
			// changes; showing it does nothing more.
			set
			{
				if(false == value)
				{
					ClearFunc(null);
				}
				SetProperty(ref _isVisible, value, () => IsVisible);
			}
		}


        private bool _HasFindString => !string.IsNullOrEmpty(_findString);
        private bool _HasReplaceString => !string.IsNullOrEmpty(_replaceString);

        public string FindString
        {
			get => _findString;
			set => SetProperty(ref _findString, value,() => FindString);
        }

        public string[] FindStrings
		{
			get => _findStrings;
			set => _findStrings = value;
		}
		
		
		public string[] ReplaceStrings
		{
			get => _replaceStrings;
			set => _replaceStrings = value;
		}

		public string ReplaceString
		{
			get => _replaceString;
			set => SetProperty(ref _replaceString, value);
		}

		/// <summary>
		/// Exposed as int for binding. A real change raises notifications for SearchTarget and the
		/// FRTarget label and drops the results, because matches found among names do not apply to
		/// values; setting the same value does nothing.
		/// </summary>
		public int SearchTarget 
		{
			get => (int)_searchTarget;
			set
			{
				if((int)_searchTarget != value)
				{
					_searchTarget = (enumSearchTarget)value;
					NotifyPropertyChanged("SearchTarget");
					NotifyPropertyChanged("FRTarget");
					ClearResults();
				}
			}
		}

		/// <summary>
		/// Shows a one-based position: index 2 in a context of 5 results reads "3 of 5". A context
		/// built with no matches has index -1 and reads "0 of 0".
		/// </summary>
		public string FindResults
		{
			get
			{
				if(null == _FindReplaceContext)
				{
					return @"No Results";
				}
				else
				{
					return String.Format(@"{0} of {1}", _FindReplaceContext._CurrentItemIndex + 1,
													    _FindReplaceContext.ResultCount);
				}			
			}

			// The assigned value is ignored; the methods below assign "" only to raise change
			// notification so the bound text re-reads the getter.
			set => NotifyPropertyChanged("FindResults");
		}

		public string FRTarget
		{
			get
			{
				return _searchTarget == enumSearchTarget.targetName ? @"Search in Names" : @"Search in Values";
			}
		}

		public ICommand Show => new RelayCommand(() =>
		{
			IsVisible = true;
		}, true);

		public ICommand Hide => new RelayCommand(() =>
		{
			IsVisible = false;
		}, true);

		public System.Windows.Input.ICommand FindAll
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(FindAllFunc, () => { return _HasFindString; }, true);
			}
		}

		public System.Windows.Input.ICommand FindNext
		{
			get
			{
				// Enabled only while at least one result follows the current one: with 5 results
				// at index 3, 5 - 3 = 2 > 1 so it is enabled, while at index 4 the difference is 1
				// and it is not.
				return new ArcGIS.Desktop.Framework.RelayCommand(FindNextFunc, () => { return null != _FindReplaceContext && (_FindReplaceContext.ResultCount - _FindReplaceContext._CurrentItemIndex) > 1; }, true);
			}
		}
		public System.Windows.Input.ICommand FindPrevious
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(FindPrevFunc, () => { return null != _FindReplaceContext && _FindReplaceContext._CurrentItemIndex > 0; }, true);
			}
		}
		public System.Windows.Input.ICommand Clear
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(ClearFunc, () => { return true; }, true);
			}
		}
		public System.Windows.Input.ICommand ReplaceNext
		{
			get
			{
				// Both strings must be non-empty and differ, so a replacement that could change
				// nothing cannot run.
				return new ArcGIS.Desktop.Framework.RelayCommand(ReplaceNextFunc, () => { return _HasFindString && _HasReplaceString && _findString != _replaceString; }, true);
			}
		}
		public System.Windows.Input.ICommand ReplaceAll
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(ReplaceAllFunc, () => { return _HasFindString && _HasReplaceString && _findString != _replaceString; }, true);
			}
		}

        public System.Windows.Input.ICommand NameSelectedCommand => new RelayCommand(() => { SearchTarget = (int)enumSearchTarget.targetName; }, true);

        public System.Windows.Input.ICommand ValueSelectedCommand => new RelayCommand(() => { SearchTarget = (int)enumSearchTarget.targetValue; }, true);

        /// <summary>
        /// Records each matching row's path in depth-first pre-order, expanding its parent tree
        /// node and setting it to Hilit on the way; needs Rows[0] to exist.
        /// </summary>
        private FindReplaceContext CreateFindReplaceContext()
		{
			var ItemPaths = new List<string>();

			TraverseSubTreeDFS(_ParentReportVM.Rows[0], (r) => FindPredicate(r),
								(r) => { ItemPaths.Add(r.NodeData.Path);
										 r.NodeData.ParentTreeNodeElement.isExpanded = true;
										 r.NodeData.HilightStatus = eHighliteStatus.Hilit;
									   });
			return new FindReplaceContext(_findString, _replaceString, _searchTarget, ItemPaths );
		}

        /// <summary>
        /// ClearResults runs first so highlights from an earlier search do not remain; the first
        /// match then becomes the current row.
        /// </summary>
        public void FindAllFunc(object newValue)
		{
			ClearResults();
			_FindReplaceContext = CreateFindReplaceContext();
			SetCurrentItem(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));
			FindResults = "";
		}

		public void FindNextFunc(object ob)
		{
			// Next returns false at the last result, leaving the current row unchanged; the label
			// is refreshed either way.
			if(null != _FindReplaceContext && _FindReplaceContext.Next() )
			{
				SetCurrentItem(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));
			}
			FindResults = "";
		}
		public void FindPrevFunc(object ob)
		{
            if (null != _FindReplaceContext  && _FindReplaceContext.Previous() )
			{
				SetCurrentItem(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));
			}
			FindResults = "";
		}
		public void ClearFunc(object newValue)
		{
			FindString = "";
			ReplaceString = "";
			ClearResults();
		}


		/// <summary>
		/// FindAllPredicate rejects only null, so every row is reset to None, which also removes
		/// the Active and Replaced flags.
		/// </summary>
		public void ClearResults()
		{
			_FindReplaceContext = null;
			foreach(var node in TreeNodes(_ParentReportVM.Rows[0],	(r) => FindAllPredicate(r)))
			{
				ClearMarked(node);
			}
			FindResults = "";
		}

		public void ReplaceNextFunc(object newValue)
		{
			// The context is rebuilt when none exists or the find text or target has changed since
			// it was built; the replace string is not part of that check.
			if(false == IsValidFindContext())
			{
				_FindReplaceContext = CreateFindReplaceContext();
				FindResults = "";
			}

            // Skips an empty context, whose index is -1.
            if(_FindReplaceContext.ResultCount > 0 && 
			   _FindReplaceContext._CurrentItemIndex < _FindReplaceContext.ResultCount &&
			   _FindReplaceContext._CurrentItemIndex >= 0)
			{
				if(enumSearchTarget.targetName == _searchTarget)
				{
					ReplaceName(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));
				}
				else
				{
					ReplaceValue(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));
				}

			    // At the last result Next fails and the index stays put, so another click reaches
			    // the same row, which the replace methods skip because it is already marked
			    // Replaced.
			    _FindReplaceContext.Next();
			}
			FindResults = "";
		}

		public void ReplaceAllFunc(object newValue)
		{
			if(false == IsValidFindContext())
			{
				_FindReplaceContext = CreateFindReplaceContext();
			}

			// With no matches, neither the accumulated list nor ParentMB is touched.
			if(0 >= _FindReplaceContext.ResultCount)
			{
				return;
			}
			_replaceValueList.Clear();
			// start at beginning
			_FindReplaceContext.Reset();
			// The do-while visits each index from 0 to ResultCount - 1 exactly once, because Next
			// returns false after the last entry.
			do
			{
				if(enumSearchTarget.targetName == _searchTarget)
				{
					ReplaceName(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));
				}
				else
				{
					ReplaceValuesAccumulate(_ParentReportVM.GetItemFromPath(_FindReplaceContext.GetCurrentItemPath()));
					// ReplaceValuesAccumulate does not touch the context, so the entry is marked
					// Replaced here.
					_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex] = (_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex].Item1, eHighliteStatus.Replaced);
				}
				
			} while(_FindReplaceContext.Next());

			// Names were renamed one at a time inside the loop; values are sent to ParentMB as a
			// single batch afterwards.
			if(_searchTarget == enumSearchTarget.targetValue)
			{
				ReplaceAccumulatedValues();
			}
			FindResults = "";
		}

		internal bool FindAllPredicate(RowItem r)
		{
			if(null == r)
			{
				return false;
			}
			return true;
		}

		internal bool FindPredicate(RowItem r)
		{
			return _searchTarget == enumSearchTarget.targetName ? FindNamePredicate(r) : FindValuePredicate(r);
		}
		internal bool FindNamePredicate(RowItem r)
		{
			if(null == r)
			{
				return false;
			}
			// Name search matches process and variable rows whose Name contains the find text,
			// compared ordinally and case-sensitively by string.Contains.
			return (r.NodeData.ModelElementType == enumModelElementType.metProcess || r.NodeData.ModelElementType == enumModelElementType.metVariable) &&
				   r.NodeData.Name.Contains(_findString);
		}

		internal bool FindValuePredicate(RowItem r)
		{
			if(null == r)
			{
				return false;
			}
			// Value search matches variable rows and tool-parameter rows that are not bound to a
			// variable.
			return (r.NodeData.ModelElementType == enumModelElementType.metVariable || 
			        (r.NodeData.ModelElementType == enumModelElementType.metToolParameter && !r.NodeData._ParamIsVariable)) &&
				   r.NodeData.Value.Contains(_findString);
		}

		internal bool FindValuePredicateForReplace(RowItem r)
		{
			if(null == r)
			{
				return false;
			}
			// Gives the same result as FindValuePredicate, written as a switch over the element
			// type.
			switch(r.NodeData.ModelElementType)
			{
				case enumModelElementType.metVariable:
					return r.NodeData.Value.Contains(_findString) ;
				case enumModelElementType.metToolParameter:
					return !r.NodeData._ParamIsVariable && r.NodeData.Value.Contains(_findString) ;
				default:
					return false;
			}
		}

		internal bool ReplaceNamePredicate(RowItem r)
		{
			if(null == r)
			{
				return false;
			}
			// Unlike FindNamePredicate, this requires the whole name to equal the find text.
			return (r.NodeData.ModelElementType == enumModelElementType.metProcess || r.NodeData.ModelElementType == enumModelElementType.metVariable) && r.NodeData.Name == _findString;
		}

		internal bool ReplaceValuePredicate(RowItem r)
		{
			if(null == r)
			{
				return false;
			}
			// Only variable rows whose whole value equals the find text match.
			return r.NodeData.ModelElementType == enumModelElementType.metVariable && r.NodeData.Value == _findString;
		}

		internal void Hilite(RowItem r)
		{
			r.NodeData.HilightStatus = eHighliteStatus.Hilit;
		}
		internal void ClearMarked(RowItem r)
		{
			r.NodeData.HilightStatus = eHighliteStatus.None;
		}


		/// <summary>
		/// Replaces every occurrence in the row's value, so "a_a" with find "a" and replace "b"
		/// becomes "b_b", and sends that single change to ParentMB. It returns early when nothing
		/// changes or the row is already marked Replaced, so a repeated Replace Next does not apply
		/// the change twice.
		/// </summary>
		internal void ReplaceValue(RowItem r)
		{
			var oldValue = r.NodeData.Value;
			var newValue = oldValue.Replace(_findString, _replaceString);
			if(oldValue == newValue)
			{
				return;
			}
			// HilightStatus is tested as a set of flags, so other flags may be present alongside
			// Replaced.
			if((r.NodeData.HilightStatus & eHighliteStatus.Replaced) == eHighliteStatus.Replaced)
			{
				return;
			}


			ReplaceValue replaceVal;
			replaceVal.ElementName = r.NodeData.GetAssociatedModelElement().Name;
			// ParamName is filled only for tool-parameter rows; variable rows send null.
			replaceVal.ParamName = (r.NodeData.ModelElementType == enumModelElementType.metToolParameter) ? r.NodeData.ParamName : null;
			replaceVal.oldValue = oldValue;
			replaceVal.newValue = newValue;
			_ParentReportVM.ParentMB.ReplaceValueByTag(replaceVal);
			// Swaps Hilit for Replaced but keeps other flags such as Active.
			var hlstat = r.NodeData.HilightStatus;
			hlstat &= ~eHighliteStatus.Hilit;
			hlstat |= eHighliteStatus.Replaced;
			r.NodeData.HilightStatus = hlstat;
			// Assumes the row is the one at the context's current index, as in ReplaceNextFunc.
			_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex] = (_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex].Item1, eHighliteStatus.Replaced);
		}

		/// <summary>
		/// Same value computation as ReplaceValue but without the no-change or already-Replaced
		/// checks; nothing reaches ParentMB until ReplaceAccumulatedValues.
		/// </summary>
		internal void ReplaceValuesAccumulate(RowItem r)
		{
			ReplaceValue replaceVal = default(ReplaceValue);
			replaceVal.oldValue = r.NodeData.Value;
			replaceVal.newValue = replaceVal.oldValue.Replace(_findString, _replaceString);
			replaceVal.ElementName = r.NodeData.GetAssociatedModelElement().Name;
			replaceVal.ParamName = (r.NodeData.ModelElementType == enumModelElementType.metToolParameter) ? r.NodeData.ParamName : null;

			_replaceValueList.Add(replaceVal);

			var hlstat = r.NodeData.HilightStatus;
			hlstat &= ~eHighliteStatus.Hilit;
			hlstat |= eHighliteStatus.Replaced;
			r.NodeData.HilightStatus = hlstat;
		}

		internal void ReplaceAccumulatedValues()
		{
			_ParentReportVM.ParentMB.ReplaceValuesByTag(_replaceValueList);
		}

		/// <summary>
		/// Renames using the row's Tag rather than its Name as the old text, so Tag "Tool1" with
		/// find "1" and replace "2" becomes "Tool2". An empty result or a row already marked
		/// Replaced is skipped.
		/// </summary>
		internal void ReplaceName(RowItem r)
		{
			var oldValue = r.NodeData.Tag;
			var newValue = oldValue.Replace(_findString, _replaceString);
			if(string.IsNullOrEmpty(newValue))
			{
				return;
			}
			if((r.NodeData.HilightStatus & eHighliteStatus.Replaced) == eHighliteStatus.Replaced)
			{
				return;
			}

			_ParentReportVM.ParentMB.RenameByTag(oldValue, newValue);
			r.NodeData.HilightStatus = eHighliteStatus.Replaced; // other status flags get cleared
			// * on the last replace all replace accumulated value should only be called when 
			//	 the target is value ( see ReplaceAllFunc() )
			//
			_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex] = (_FindReplaceContext._TargetItemPaths[_FindReplaceContext._CurrentItemIndex].Item1, eHighliteStatus.Replaced);
		}

		/// <summary>
		/// Moves the Active flag from the previous current row to this one, selects it and asks
		/// that it be made visible; a null row leaves everything unchanged and returns false.
		/// </summary>
		public bool SetCurrentItem(RowItem row)
		{
			if(null == row)
			{
				return false;
			}
            if(null != _currentItem)
			{
				_currentItem.NodeData.HilightStatus &= ~eHighliteStatus.Active;
			}
			_currentItem = row;
			_currentItem.NodeData.HilightStatus |= eHighliteStatus.Active;
			_currentItem.isSelected = true;
			_currentItem.MakeVisible = true;

			return true;
		}

		private bool IsValidFindContext()
		{
			if(null == _FindReplaceContext)
			{
				return false;
			}
			return _FindReplaceContext._find == _findString &&
				   _FindReplaceContext._searchTarget == _searchTarget;
		}

		private void CreateTreeMap(RowItem SubTreeRoot)
		{
			var MatchingItemsPath = new List<string>();
			TraverseSubTreeDFS(_ParentReportVM.Rows[0],
							   (r) => _searchTarget == enumSearchTarget.targetName ? FindNamePredicate(r) : FindValuePredicate(r),
							   (r) => MatchingItemsPath.Add(r.NodeData.Path));

		}

		/// <summary>
		/// Lazily yields matching rows in pre-order, each node before its children, recursing
		/// through Items.
		/// </summary>
		internal IEnumerable<RowItem> TreeNodes(RowItem SubTreeRoot, Predicate<RowItem> match)
		{
			if (null == SubTreeRoot)
			{
				yield break;
			}
			if (match(SubTreeRoot))
			{
				yield return SubTreeRoot;
			}
			foreach (var child in SubTreeRoot.Items)
			{
				foreach(var node in TreeNodes(child, match))
				{
					yield return node;
				}
			}
		}

		/// <summary>
		/// Eager form of the same pre-order walk: Act runs on each match as it is reached.
		/// </summary>
		internal void TraverseSubTreeDFS(RowItem SubTreeRoot, Predicate<RowItem> match, Action<RowItem> Act)
		{
			if(null == SubTreeRoot)
			{
				return;
			}
			if(match(SubTreeRoot))
			{
				Act(SubTreeRoot);
			}
            foreach(var child in SubTreeRoot.Items)
			{
				TraverseSubTreeDFS(child, match, Act);
			}
		}

		/// <summary>
		/// Builds the same path list as CreateFindReplaceContext without expanding or highlighting
		/// rows.
		/// </summary>
		internal List<string> CreateMathingItemList()
		{
			var ItemPaths = new List<string>();
			TraverseSubTreeDFS(_ParentReportVM.Rows[0], (r) => FindPredicate(r), 
								(r) => ItemPaths.Add(r.NodeData.Path));
			return ItemPaths;
		}

		internal IEnumerable<RowItem> TraverseSubTreeDFS(RowItem SubTreeRoot, Predicate<RowItem> match)
		{
			if (null == SubTreeRoot)
			{
				yield break;
			}
			if (match(SubTreeRoot))
			{
				yield return SubTreeRoot;
			}
			foreach (var child in SubTreeRoot.Items)
			{
				foreach(var node in TraverseSubTreeDFS(child, match))
				{
					yield return node;
				}
			}
		}


		internal class FindReplaceContext : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
		{
			public string _find;
			public string _replace;
			public enumSearchTarget _searchTarget;
			internal  int _CurrentItemIndex;
			/// <summary>
			/// Pairs each row path with its own status: it starts as Hilit and the replace methods
			/// set it to Replaced.
			/// </summary>
			internal List<(string, eHighliteStatus)> _TargetItemPaths;

			/// <summary>
			/// Set once from the path count in the constructor.
			/// </summary>
			private int _resultCount;
			public int ResultCount 
			{
				get => _resultCount;
				set => _resultCount = value;
			}

			/// <summary>
			/// Three paths give ResultCount 3 and index 0; no paths give index -1, so
			/// GetCurrentItemPath returns null.
			/// </summary>
			public FindReplaceContext(string f, string r, enumSearchTarget searchTargetColumn, List<string> paths)
			{
				_find = f;
				_replace = r;
				_searchTarget = searchTargetColumn;
				_TargetItemPaths = MakeDefaultDictionary(paths);
				ResultCount = paths.Count;
				_CurrentItemIndex = paths.Count > 0 ? 0 : -1;
			}

			/// <summary>
			/// Keeps the input order and starts every entry as Hilit.
			/// </summary>
			internal List<(string, eHighliteStatus)> MakeDefaultDictionary(List<string> paths)
			{
				var dict = new List<(string, eHighliteStatus)>();
				foreach (var path in paths)
				{
					dict.Add((path, eHighliteStatus.Hilit));
				}
				return dict;
			}


			// returns null if current index is -1
			//
			public string GetCurrentItemPath()
			{
				if (_CurrentItemIndex >= 0 && _CurrentItemIndex < _TargetItemPaths.Count)
				{
					return _TargetItemPaths[_CurrentItemIndex].Item1;
				}
				return null;
			}

			// set item at fund at index 0
			// 
			public void Reset()
			{
				// ReplaceAllFunc calls this only after confirming ResultCount > 0, so index 0
				// exists there.
				_CurrentItemIndex = 0;
			}

			// increment the find index, if there are more results
			// return false if there are no more results to find
			//
			public bool Next()
			{
				// With three paths, index 1 moves to 2 and returns true; at index 2 it returns
				// false and stays.
				if (_CurrentItemIndex + 1 < _TargetItemPaths.Count)
				{
					_CurrentItemIndex++;
					return true;
				}
				return false;
			}

			// decrement the find index into the result set
			//
			public bool Previous()
			{
				// Index 1 moves to 0; at index 0, or with a single path, it returns false.
				if (_CurrentItemIndex > 0 && _TargetItemPaths.Count > 1)
				{
					_CurrentItemIndex--;
					return true;
				}
				return false;
			}


		}
	}

}
