/*
 * Keeps the autocomplete popup state for a Python window dock pane: the candidate list, the
 * selected index, the scroll target, whether the popup is open and where it sits. SetCandidates
 * replaces the list and works out which selection to keep, then opens the popup.
 * HandleReplKeyPress moves the selection on arrow and page keys. Tab, Enter, mouse up and
 * OnPressEnter hand the chosen candidate to the dock pane view model through
 * OnAutocompleteSelection. initialize must run first, because it hooks the popup's ListBox and
 * stores the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.Internal.GeoProcessing {
	class AutocompleteViewModel : ViewModelBase {
		/// <summary>
		/// The view model is held weakly, so this object does not keep it alive; vm returns null
		/// before initialize or after collection, which is why every call goes through vm?.
		/// </summary>
		private WeakReference<PythonWindowDockPaneViewModel> _ref = new WeakReference<PythonWindowDockPaneViewModel>(null);
		private PythonWindowDockPaneViewModel vm {
			get {
				if(_ref.TryGetTarget(out PythonWindowDockPaneViewModel target))
					return target;
				return null;
			}
		}
		private IReadOnlyList<AutocompleteCandidate> _autoCompleteCandidates = null;
		/// <summary>
		/// Index the caller asked to scroll to, used when nothing is selected; -1 means no scroll
		/// target.
		/// </summary>
		private int _visibleIndex = -1;
		private int _selectedIndex = -1;
		private bool _isOpen = false;
		private System.Windows.Rect _placement = System.Windows.Rect.Empty;
		private ListBox _listbox = null;

		/// <summary>
		/// Returns false and closes the popup for a null or empty list or an empty rectangle. For
		/// example, if the old selection was 3 and the new list differs, select wins; if the new
		/// list has equal items, 3 is restored; a one-item list always gets 0.
		/// </summary>
		public bool SetCandidates(IReadOnlyList<AutocompleteCandidate> candidates, Rect location, int select, int scroll_to) {
			if(candidates == null || candidates.Count == 0 || location.IsEmpty) {
				_autoCompleteCandidates = null;
				IsOpen = false;
				return false;// no matches
			}

			// has the collection changed contents?
			bool same = ReferenceEquals(_autoCompleteCandidates, candidates);
			bool is_same_contents = false;
			// Items are compared one by one only for a different list object of the same count; a
			// list of a different count counts as changed.
			if(!same && (_autoCompleteCandidates?.Count == candidates.Count)) {
				is_same_contents = true;
				// check each item
				for(int idx = 0, max = _autoCompleteCandidates.Count; idx < max; ++idx) {
					if(!_autoCompleteCandidates[idx].IsEquals(candidates[idx])) {
						is_same_contents = false;
						break;
					}
				}
			}

			Placement = location;
			var last_selected = _selectedIndex;
			_autoCompleteCandidates = candidates;
			if(!same && !is_same_contents)
				_selectedIndex = select;//Reset unless the collection has hot changed
			if(candidates.Count == 1) {
				// single item? Its always selected, and ListBox which tracks SelectedIndex never notifies us
				_selectedIndex = 0;
			}
			if(_selectedIndex == -1 && select != -1) {
				// never let a new non -1 SelectedIndex be wiped out
				_selectedIndex = select;
			}
			if(is_same_contents) {
				// ListBox tracks and auto resets SelectedIndex to 0
				_selectedIndex = last_selected;
			}
			_visibleIndex = scroll_to;

			NotifyPropertyChanged(nameof(AutocompleteCandidates));
			NotifyPropertyChanged(nameof(SelectedIndex));
			// Passing the same list object raises no Items change, so scrolling is done by hand
			// here.
			if(same)
				OnCollectionChanged(null, null);
			IsOpen = true;
			return true;
		}
		public new int SelectedIndex {
			get => _selectedIndex;
			set => SetProperty(ref _selectedIndex, value);
		}

		public IReadOnlyList<AutocompleteCandidate> AutocompleteCandidates => _autoCompleteCandidates;

		public bool IsOpen {
			get => _isOpen;
			set {
				// The mouse is captured only when the popup goes from closed to open.
				if(SetProperty(ref _isOpen, value) && value) {
					// force mouse events to us until the mouse button goes up, when the popup is open
					Mouse.Capture(_listbox);
				}
			}
		}

		public Rect Placement {
			get => _placement;
			set => SetProperty(ref _placement, value);
		}


		public double MinWidth {
			get;
			set;
		}

		public AutocompleteViewModel() {
			MinWidth = 120;
		}

		/// <summary>
		/// Returns true when the key was used. For example, with 20 items, no selection and
		/// _visibleIndex 10, PageDown gives 9 and then 16. Up from 0 wraps to 19, while page moves
		/// are clamped to 0..19.
		/// </summary>
		public bool HandleReplKeyPress(Key keycode) {
			if(!_isOpen || _autoCompleteCandidates.Count == 0)
				return false;
			int target = _selectedIndex;
			if(target == -1 && _visibleIndex >= 0) {
				// page up and down should move selection up or down from where ever the user has scrolled too
				target = keycode == Key.PageUp ? _visibleIndex + 1 : target;
				target = keycode == Key.PageDown ? _visibleIndex - 1 : target;
			}
			switch(keycode) {
			case Key.Up:
				--target;
				target = target < 0 ? _autoCompleteCandidates.Count - 1 : target;//wrap
				break;
			case Key.Down:
				++target;
				target = target >= _autoCompleteCandidates.Count ? 0 : target;//wrap
				break;
			case Key.PageUp:
				target -= 7;
				break;
			case Key.PageDown:
				target += 7;
				break;
			case Key.Tab:
			case Key.Enter:
				IsOpen = false;
				// The popup closes on Tab or Enter either way, but the key is claimed only when a
				// valid item is selected.
				if(_selectedIndex >= 0 && _selectedIndex < _autoCompleteCandidates.Count) {
					vm?.OnAutocompleteSelection(_autoCompleteCandidates[_selectedIndex]);
					return true;
				}
				return false;
			case Key.Escape:
				IsOpen = false;
				return true;
			default:
				return false;
			}
			if(target < 0)
				target = 0;
			if(target >= _autoCompleteCandidates.Count)
				target = _autoCompleteCandidates.Count - 1;
			if(_selectedIndex != target) {
				SelectedIndex = target;
				_listbox?.ScrollIntoView(_listbox?.SelectedItem);
			}
			return true;
		}

		/// <summary>
		/// Expects popup.Child to be a ListBox; both ListBox handlers are attached here.
		/// </summary>
		public void initialize(PythonWindowDockPaneViewModel viewModel, Popup popup) {
			_ref.SetTarget(viewModel);
			_listbox = popup.Child as ListBox;
			_listbox.MouseUp += OnMouseUp;
			((INotifyCollectionChanged)_listbox.Items).CollectionChanged += OnCollectionChanged;
		}

		/// <summary>
		/// Scrolls to the selected item, or else to _visibleIndex; any exception, such as an index
		/// past the items, is swallowed.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			try {
				if(_selectedIndex >= 0)
					_listbox.ScrollIntoView(_listbox.Items[_selectedIndex]);
				else if(_selectedIndex == -1 && _visibleIndex >= 0)
					_listbox.ScrollIntoView(_listbox.Items[_visibleIndex]);
			}
			catch {
			}
		}

		private void OnMouseUp(object sender, MouseButtonEventArgs e) {
			// Maps the clicked element to its ListBoxItem; a click outside any item selects
			// nothing but still closes the popup.
			var listbox_item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as System.Windows.DependencyObject) as ListBoxItem;
			if(listbox_item != null) {
				vm?.OnAutocompleteSelection(listbox_item.DataContext as AutocompleteCandidate);
			}
			IsOpen = false;
		}
	/// <summary>
	/// A new command is built on each get; it acts only when its parameter is an
	/// AutocompleteCandidate.
	/// </summary>
	public ICommand OnPressEnter {
		get {
			return new RelayCommand(
				o => {
					if(o != null && o is AutocompleteCandidate) {
						vm?.OnAutocompleteSelection(o as AutocompleteCandidate);
						IsOpen = false;
					}
				},
				() => true
			);
		}
	}
}
}
