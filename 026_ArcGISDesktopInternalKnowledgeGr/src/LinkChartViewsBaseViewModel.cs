/*
 * Base view model for link chart panes that tracks the current item, the highlighted item, sort
 * info, grid selection positions, and whether all records or only selected records are shown.
 * Switching between the two record filters calls the UpdateFilter hook and marks the project
 * dirty. That hook, the selection operations and AllItems are virtual, with empty bodies or empty
 * lists here. CurrentRowIndex maps a row position through AllItems to CurrentItem, which moves the
 * IsCurrentItem flag from the old item to the new one.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class LinkChartViewsBaseViewModel : TOCMapPaneProviderPane, ISupportLifeCycleNotification, 
		ISupportItemHighlighting, ISupportAdvancedSelection, ISupportCurrentItem
	{
		#region Fields
		private object _currentHighlightedItem;
		private ISupportIsCurrentItem _currentItem;
		private ListSortInfo _listSortInfo;
		private bool _showAllRecords = true;
		private bool _isDraggingSelection;
		private bool _showSelectedRecords;
		private SelectionViewMode _viewMode;
		#endregion

		#region Constructors

		public LinkChartViewsBaseViewModel(CIMView cimView)
			: base(cimView)
		{
			// Nothing to do here
		}
		#endregion

		#region ISupportCurrentRecord implementations

		public ISupportIsCurrentItem CurrentItem
		{
			get { return _currentItem; }
			set
			{
				// Clears the flag on the previous item only when it differs from the new one, so
				// assigning the same item again leaves it flagged.
				if (_currentItem != null && _currentItem != value) { _currentItem.IsCurrentItem = false; }
				_currentItem = value;
				NotifyPropertyChanged(nameof(CurrentItem));
				if (_currentItem != null) { _currentItem.IsCurrentItem = true; }
			}
		}

		public ListSortInfo ListSortInfo
		{
			get { return _listSortInfo; }
			set
			{
				_listSortInfo = value;
				NotifyPropertyChanged(nameof(ListSortInfo));
			}
		}

		public bool ShowSelectedRecords
		{
			get { return _showSelectedRecords; }
			set
			{
				// Acts only on a switch from false to true. Assigning false changes nothing, yet
				// both notifications below still fire, so bound controls re-read the unchanged
				// state.
				if (value && !_showSelectedRecords)
				{
					_showSelectedRecords = value;
					// Written to the field rather than the ShowAllRecords property, so that
					// setter's filter update and dirty marking do not also run.
					_showAllRecords = false;
					ViewMode = SelectionViewMode.SelectedRecords;
					UpdateFilter(true);
					CoreModule.CurrentProject?.SetDirty(true);
				}

				NotifyPropertyChanged(nameof(ShowAllRecords));
				NotifyPropertyChanged(nameof(ShowSelectedRecords));
			}
		}

		public SelectionViewMode ViewMode
		{
			get { return _viewMode; }
			set
			{
				_viewMode = value;
				NotifyPropertyChanged(nameof(ViewMode));
			}
		}

		protected virtual void UpdateFilter(bool skipUnselected)
		{
			// Implemented in derived classes
		}
			
		/// <summary>
		/// Sets both flags directly, with no notification, ViewMode change, UpdateFilter call or
		/// dirty marking, so state can be restored without those side effects.
		/// </summary>
		protected void SetShowRecordFilters(bool showAllRecords)
		{
			_showAllRecords = showAllRecords;
			_showSelectedRecords = !showAllRecords;
		}

		#endregion

		#region ISupportItemHighlighting implementations

		public object CurrentHighlightedItem
		{
			get { return _currentHighlightedItem; }
			set
			{
				if (_currentHighlightedItem != null && _currentHighlightedItem != value)
				{
					// Reset the highlighting from the current item
					if (_currentHighlightedItem is ISupportPropertyHighlighting currentHighlightedItem)
					{
						currentHighlightedItem.ResetHighlighting();
					}
				}

				_currentHighlightedItem = value;
				NotifyPropertyChanged(nameof(CurrentHighlightedItem));
			}
		}

		#endregion

		#region Other

		/// <summary>
		/// Returns a new CIMGenericView on every read, with no fields set here.
		/// </summary>
		public override CIMView ViewState => new CIMGenericView();

		#endregion

		protected void OnInitializationFinished()
		{
			// Passes this view model as the event argument; the null-conditional call does nothing
			// when there are no subscribers.
			InitializationFinished?.Invoke(this);
		}

		public event Action<object> InitializationFinished;

		#region ISupportAdvancedSelection values
		public virtual void SelectAll() { }

		public virtual void SwitchSelection() { }

		public virtual void ClearSelection() { }

		public virtual void UpdateSelection(List<object> selectedKeys, SelectionOperation selectionOperation) { }

		public virtual List<object> GetCurrentSelectedKeys() { return new List<object>(); }

		public virtual bool ShowAllRecords
		{
			get { return _showAllRecords; }
			set
			{
				if (value && !_showAllRecords)
				{
					_showAllRecords = value;
					_showSelectedRecords = false;
					ViewMode = SelectionViewMode.AllRecords;
					UpdateFilter(false);
					CoreModule.CurrentProject?.SetDirty(true);
				}
				NotifyPropertyChanged(nameof(ShowAllRecords));
				NotifyPropertyChanged(nameof(ShowSelectedRecords));
			}
		}

		public bool IsDraggingSelection
		{
			get { return _isDraggingSelection; }
			set
			{
				_isDraggingSelection = value;
				NotifyPropertyChanged(nameof(IsDraggingSelection));
			}
		}

		/// <summary>
		/// The backing tuple's element names differ from the property's. Tuple conversion goes by
		/// position, so the first element is the row index and the second is the column index.
		/// </summary>
		private (int? last, int? next) _lastSelectionIndex = (null, null);
		public (int? RowIndex, int? ColumnIndex) LastSelectionIndex
		{
			get { return _lastSelectionIndex; }
			set
			{
				_lastSelectionIndex = value;
				NotifyPropertyChanged(nameof(LastSelectionIndex));
			}
		}
		private (int? last, int? next) _currentSelectionIndex = (null, null);
		public (int? RowIndex, int? ColumnIndex) CurrentSelectionIndex
		{
			get { return _currentSelectionIndex; }
			set
			{
				_currentSelectionIndex = value;
				NotifyPropertyChanged(nameof(CurrentSelectionIndex));
			}
		}

		private int _currentRowIndex = -1;
		public int CurrentRowIndex
		{
			get { return _currentRowIndex; }
			set
			{
				_currentRowIndex = value;

				NotifyPropertyChanged(nameof(CurrentRowIndex));

				// A negative index, such as the starting -1, clears CurrentItem. A non-negative
				// index must be valid for AllItems, which is empty in this base class, so a
				// derived class has to override AllItems before any row can be made current. An
				// item that does not implement ISupportIsCurrentItem yields a null CurrentItem.
				if (_currentRowIndex >= 0)
				{
					CurrentItem = AllItems[_currentRowIndex] as ISupportIsCurrentItem;
				}
				else
				{
					CurrentItem = null;
				}
			}
		}

		/// <summary>
		/// Builds a new empty list on every read in this base class.
		/// </summary>
		public virtual List<object> AllItems => new List<object>();

		#endregion
	}
}
