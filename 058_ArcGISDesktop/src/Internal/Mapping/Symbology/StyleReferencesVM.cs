using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Backs the style-reference picker: Styles is the grouped tree of checkable styles and
	/// ReferencedStyles is the sorted list of checked child styles shown alongside it.
	/// </summary>
	public class StyleReferencesVM : ViewModelBase
	{
		/// <summary>
		/// Semicolon-joined names of expanded groups, kept static so the next instance of this view
		/// model reopens the same groups.
		/// </summary>
		private static string s_expandedNodes;
		private bool _isRemoveEnabled;
		private SortableObservableCollection<StyleReference> _styles;
		private SortableObservableCollection<StyleReference> _referencedStyles;
		/// <summary>
		/// Set while a group click changes other groups, so the IsCheckedChanged events those
		/// changes raise do not re-enter UpdateRightList.
		/// </summary>
		private bool _updatingRightList;
		/// <summary>
		/// Guards against re-entry, because setting IsExpanded below raises IsExpandedChanged,
		/// which calls ExpandAll again.
		/// </summary>
		private bool _runningExpandAll = false;

		#region Constructor
		public StyleReferencesVM()
		{
			_styles = new SortableObservableCollection<StyleReference>();
			_referencedStyles = new SortableObservableCollection<StyleReference>();
			this.UpdateLeftFromRight = new RelayCommand(() => OnUpdateLeftFromRight(), () => true);			
			this.RemoveAllFromRight = new RelayCommand(() => OnRemoveAllFromRight(), () => true);
			this.SelectedItemChanged = new RelayCommand(() => OnSelectedItemChanged(), () => true);
		}

		internal async Task InitializeAsync()
		{
			_styles.Clear();
			_referencedStyles.Clear();

			// With no saved state, this single empty entry is matched only by a group whose name
			// is empty.
			string[] expandedGroupNames = new String[] { "" };
			if (s_expandedNodes != null)
			{
				expandedGroupNames = s_expandedNodes.Split(';');
			}

			var styles = await StyleUtil.GetGroupedCoreStyles();
			if (styles == null)
				return;

			var td = Application.Current;
			System.Windows.Threading.DispatcherObject dispatcherObject = td as System.Windows.Threading.DispatcherObject;
			// The collections are bound to the view, so they are filled on the application's
			// dispatcher thread rather than on the thread the await resumed on.
			dispatcherObject.Dispatcher.Invoke(() =>
			{
				
				foreach (string groupName in styles.Keys)
				{
					StyleReference parentReference = new StyleReference(groupName, String.Empty, true);
					_styles.Add(parentReference);

					parentReference.IsCheckedChanged += UpdateRightList;
					// Expanding or collapsing any one node expands or collapses every group.
					parentReference.IsExpandedChanged += ExpandAll;

					if (expandedGroupNames.Contains(parentReference.Name))
						parentReference.IsExpanded = true;

					foreach (IStyleInterop ii in styles[groupName])
					{
						StyleReference childReference = new StyleReference(ii.GetName(), ii.GetKey(), false);
						childReference.IsCheckedChanged += UpdateRightList;
						childReference.IsExpandedChanged += ExpandAll;
						parentReference.Children.Add(childReference);
						childReference.Parent = parentReference;

						if (StyleUtil.IsStyleReferenced(ii.GetKey()))
							_referencedStyles.Add(childReference);
					}
				}
				// Runs after all children are added so each group's check state can be taken from
				// its children.
				StyleReference.SetInitialGroupIsChecked(_styles);
				_referencedStyles.Sort();

				NotifyPropertyChanged(() => this.Styles);
				NotifyPropertyChanged(() => this.ReferencedStyles);
			});
		}

		#endregion Constructor

		#region Command Properties

		public ICommand UpdateLeftFromRight { get; private set; }
		public ICommand RemoveAllFromRight { get; private set; }
		public ICommand SelectedItemChanged { get; private set; }

		public ObservableCollection<StyleReference> Styles
		{
			get
			{
				return _styles;
			}
		}

		public ObservableCollection<StyleReference> ReferencedStyles
		{
			get
			{
				return _referencedStyles;
			}
		}

		/// <summary>
		/// is Remove enabled
		/// </summary>
		public bool IsRemoveEnabled
		{
			get { return _isRemoveEnabled; }
			set
			{
				SetProperty(ref _isRemoveEnabled, value, () => IsRemoveEnabled);
			}
		}

		private void OnSelectedItemChanged()
		{
			// Remove is enabled when at least one referenced style is selected.
			this.IsRemoveEnabled = ReferencedStyles.Where(x => x.IsSelected).FirstOrDefault() != null ? true : false;
		}
		#endregion

		#region Command Methods

		private void OnUpdateLeftFromRight()
		{
			// If 'Remove' button is clicked, remove from both the right list and the Checked state in the left list
			List<StyleReference> temp = new List<StyleReference>();
			// Copies the list before clearing it, because unchecking an item raises
			// UpdateRightList, which rebuilds _referencedStyles.
			foreach (StyleReference sr in _referencedStyles) { temp.Add(sr); }
			_referencedStyles.Clear();

			foreach (StyleReference sr in temp)
			{
				if (sr.IsSelected)
					sr.IsChecked = false;
			}
			
			// Rebuilds the list from the tree, so any item that is still checked comes back.
			UpdateRightFromLeft();
		}

		/// <summary>
		/// Rebuilds the referenced list from every checked child in the tree. Items added are
		/// deselected, and the list is re-sorted.
		/// </summary>
		private void UpdateRightFromLeft()
		{
			_referencedStyles.Clear();

			foreach (StyleReference sr in _styles)
			{
				if (!(sr.IsGroup))
				{
					if (sr.IsChecked.HasValue && sr.IsChecked.Value)
					{
						sr.IsSelected = false;
						_referencedStyles.Add(sr);
					}
				}
				else
				{
					foreach (StyleReference child in sr.Children)
					{
						if (child.IsChecked.HasValue && child.IsChecked.Value)
						{
							child.IsSelected = false;
							_referencedStyles.Add(child);
						}
					}
				}
			}
			_referencedStyles.Sort();
		}

		/// <summary>
		/// Responding to a checkbox being clicked. There are two kinds of items. Top level items are
		/// folders and so when they're clicked, we may need to handle the needs of the child items
		/// in this folder. And then, there are the regular child items.
		/// </summary>
		/// <param name="sr"></param>
		private void UpdateRightList(StyleReference sr)
		{
			if (_updatingRightList)
				return;

			if (sr.IsGroup)
			{
				// If it is a group, then we are doing an ALL or NONE selection. Use hotkeys for checkbox all/none
				if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
				{
					_updatingRightList = true;
					foreach (StyleReference sr2 in Styles)
					{
						if (sr2.IsGroup && sr != sr2)
						{
							if (sr2.IsChecked != sr.IsChecked)
								sr2.IsChecked = sr.IsChecked;
						}
					}
					_updatingRightList = false;
				}
					// Radio button type button
				else if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
				{
					_updatingRightList = true;
					foreach (StyleReference sr2 in Styles)
					{
						if (sr2.IsGroup && sr != sr2)
						{
							if (sr2.IsChecked.HasValue && !sr2.IsChecked.Value)
								continue;
							sr2.IsChecked = false;
						}
					}
					if (!(sr.IsChecked.HasValue && sr.IsChecked.Value))
						sr.IsChecked = true;
					_updatingRightList = false;
				}
				UpdateRightFromLeft();
				return;
			}

			// A null check state is neither checked nor unchecked, so the list is left as it is.
			if (!(sr.IsChecked.HasValue))
				return;

			bool bChecked = sr.IsChecked.Value;

			// Skips the rebuild when the referenced list already matches the new check state.
			if (bChecked && (_referencedStyles.Contains(sr)))
				return;

			if (!bChecked && (!_referencedStyles.Contains(sr)))
				return;

			UpdateRightFromLeft();
		}

		/// <summary>
		/// If 'Remove All' button is clicked, remove from both the right list and the Checked state in the left list
		/// </summary>
		private void OnRemoveAllFromRight()
		{
			List<StyleReference> temp = new List<StyleReference>();
			foreach (StyleReference sr in _referencedStyles) { temp.Add(sr); }
			_referencedStyles.Clear();

			foreach (StyleReference sr in temp)
			{
				sr.IsChecked = false;
			}

			UpdateRightFromLeft();
		}
		#endregion

		#region Logic

		/// <summary>
		/// The primary 'logic' method for this dialog is invoked when the OK/Clicked button is clicked, 
		/// which applies all changes to the state of the style references in the local database.
		/// 
		/// After which, the caller of the dialog can examine ReferencedStylesVM.ReferencedStyles to see
		/// what the currently referenced styles are.
		/// </summary>
		internal async void ApplyAsync()
		{
			Dictionary<string, bool> changes = new Dictionary<string, bool>();

			// The style references are set inside QueuedTask.Run, the SDK's worker queue, rather
			// than on the UI thread.
			await QueuedTask.Run(() =>
			{
				//enumerate all
				foreach (StyleReference sr in _styles)
				{
					foreach (StyleReference sr2 in sr.Children)
					{
						if (sr2.WasChecked)
						{
							if (sr2.IsChecked != null)
							{
								if (!sr2.IsChecked.Value)
								{
									StyleUtil.SetStyleReferenced(sr2.StyleKey, false);

									changes.Add(sr2.StyleKey, false);
								}
							}
						}
						else // Not WasChecked - so changes are to bring it in now
						{
							if (sr2.IsChecked != null)
							{
								if (sr2.IsChecked.Value)
								{
									StyleUtil.SetStyleReferenced(sr2.StyleKey, true);

									changes.Add(sr2.StyleKey, true);
								}
							}
						}
					}
				}
			});

			// Publish changes - only if there are any
			if (changes.Count > 0)
				StyleReferenceChangedEvents.Publish(new StyleReferenceChangedEventArgs(changes));
		}

		internal void ExpandAll(bool expand)
		{
			if (_runningExpandAll)
				return;
			_runningExpandAll = true;
			//enumerate all
			foreach (StyleReference parentReference in Styles)
			{
				if (parentReference.IsGroup)
				{
					if (parentReference.IsExpanded != expand)
						parentReference.IsExpanded = expand;
				}
			}
			_runningExpandAll = false;
		}

		internal void SaveSettings()
		{
			// Builds, for example, "GroupA;GroupB" from the groups that are expanded now.
			// InitializeAsync later splits this on ';', so a group name containing ';' would not
			// be restored.
			string strNodes = "";
			//enumerate all
			foreach (StyleReference parentReference in _styles)
			{
				if (parentReference.IsGroup)
				{
					if (parentReference.IsExpanded)
					{
						if (strNodes.Length > 0)
							strNodes += ";";
						strNodes += parentReference.Name;
					}
				}
			}
			s_expandedNodes = strNodes;
		}

		#endregion
	}
}
