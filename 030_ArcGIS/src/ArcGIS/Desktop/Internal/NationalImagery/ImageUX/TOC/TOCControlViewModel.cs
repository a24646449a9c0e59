/*
 * Builds the contents-pane view model for an image view, with one root item (the drawing-order
 * view) that supplies the tree, the selection and the filter menu. The constructor creates the
 * commands and the list of view types. Calling Create, or changing SelectedViewType, builds or
 * reuses that root and assigns it to ImageViewerItemVM. That setter moves the event handlers to
 * the new root and republishes its caption, children and filter menu. Search text from the pane is
 * turned into a search type plus trimmed, upper-cased text. Clipboard-path requests go to the map
 * item that owns the first selected entry, and PreserveFilterAndSearch restores filter and search
 * values when it is disposed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.NationalImagery.ImageUX.Inspector;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.NationalImagery;
using ArcGIS.Desktop.NationalImagery.ImageUX.Inspector;
using Microsoft.Win32;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.Extensions;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.NationalImagery.ImageUX;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.NationalImagery.Extensions;
using ArcGIS.Desktop.NationalImagery.Extensions;
using ArcGIS.Desktop.Internal.NationalImagery.Extensions.CommandOptions;


namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	/// <summary>
	/// Most members read through the current root in _imageViewerItemVM, so selection, caption and
	/// search state belong to that root rather than to this class.
	/// </summary>
	internal class TOCControlViewModel : PropertyChangedBase, ITOCControl, IContentsControl, IMultiSelectTreeViewModel, IContentsPaneClipboardOps, IContentsPaneClipboardOps2
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used.
		/// </summary>
		private ImageViewInternal _imageViewInternal;	
		/// <summary>
		/// Holds at most one entry, because the ImageViewerItemVM setter clears it before adding
		/// the new root.
		/// </summary>
		private ObservableCollection<TOCImageUxViewModelBase> _layoutItems = new ObservableCollection<TOCImageUxViewModelBase>();

		private bool _readOnly;
		private RelayCommand _clearFilterCmd;

		private bool _isFilterEnabled = false;
		private RelayCommand _tocSearchCmd;
		private TOCImageUxViewModelBase _imageViewerItemVM;


		private bool _bSyncingSelection = false;
		
		/// <summary>
		/// IgnoreExpander reads true whenever this count is above zero.
		/// </summary>
		internal int IgnoreExpanderCount = 0;

		#region Constructors

		public TOCControlViewModel()
			: this(null)
		{
			// The commands are created by the image-view constructor.
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="imageView">The image view</param>
		public TOCControlViewModel(ImageViewInternal imageView)
		{
			// The view type is written straight to the field last, so no SetView runs and no root
			// exists until Create is called or SelectedViewType changes.
			_imageViewInternal = imageView;
			InitializeCommands();
			AddViews(imageView);
			_selectedViewType = ImageViewType.DrawingOrder;
		}

		~TOCControlViewModel()
		{
		}

		#endregion Constructors

		#region TOCImageUxViewModelBase

		/// <summary>
		/// Set by the root setter and by the filter-menu change handler to whether the root has a
		/// filter context menu.
		/// </summary>
		public bool IsFilterEnabled
		{
			get { return _isFilterEnabled; }
			set { SetProperty(ref _isFilterEnabled, value, () => IsFilterEnabled); }
		}

		public ContextMenu TOCFilterContextMenu =>
			@_imageViewerItemVM?.TOCFilterContextMenu;

		public ICommand TOCSearchCmd => _tocSearchCmd;

		public string SearchText =>
			@_imageViewerItemVM?.UserSearchText;

		/// <summary>
		/// Turns raw search input into a search type and bare text, for example "*abc" gives
		/// EndsWith and "ABC", "abc*" gives StartsWith and "ABC", and "*abc*" or "abc" gives
		/// Contains and "ABC".
		/// </summary>
		internal void TocSearch(object param)
		{
			// A null parameter becomes an empty string, which has no wildcard and so ends up as a
			// Contains search with empty text.
			var searchText = param == null ? string.Empty : param as string;

			// Input equal to the stored user text returns early, so repeating the same text does
			// not rerun the filter.
			if (searchText == _imageViewerItemVM.UserSearchText)
				return;

			_imageViewerItemVM.UserSearchText = searchText;
			// The user's own casing has already been kept in UserSearchText for display, and only
			// the text used for matching is upper-cased.
			searchText = searchText.ToUpper(); 

			// wildcard on the first character --> ends with type
			bool bFirstWC = searchText.FirstOrDefault() == '*';
			// wildcard on the last character --> starts-with type
			bool bLastWC = searchText.LastOrDefault() == '*';
			// A lone "*" has a wildcard at both ends, so it falls to Contains and is trimmed to
			// empty text.
			if (bLastWC && !bFirstWC)
			{
				_imageViewerItemVM.SearchType = SearchType.StartsWith;
			}
			else if (bFirstWC && !bLastWC)
			{
				_imageViewerItemVM.SearchType = SearchType.EndsWith;
			}
			else
			{
				_imageViewerItemVM.SearchType = SearchType.Contains;
			}
			// strip off any wildcards - it shouldn't have any 
			char[] chtrims = new char[] { '*' };
			// Every leading and trailing asterisk is removed, so "**ab*" becomes "AB", while
			// asterisks inside the text stay.
			searchText = searchText.TrimStart(chtrims);
			searchText = searchText.TrimEnd(chtrims);

			_imageViewerItemVM.SearchText = searchText;
			NotifyPropertyChanged("SearchText");
			_imageViewerItemVM.RunFilterAndSearch(true);
		}

		/// <summary>
		/// Swapping the root moves both handlers from the old root to the new one, so only the
		/// current root raises selection and filter-menu updates here.
		/// </summary>
		public TOCImageUxViewModelBase ImageViewerItemVM
		{
			get { return _imageViewerItemVM; }
			set
			{
				// Returning early for the same instance stops the handlers from being attached
				// twice.
				if (_imageViewerItemVM == value)
					return;

				if (_imageViewerItemVM != null)
				{
					_imageViewerItemVM.ItemSelection.SelectedItems.CollectionChanged -= OnSelectedCollectionChanged;
					_imageViewerItemVM.PropertyChanged -= OnLayoutItemPropertyChanged;
				}
				
				_imageViewerItemVM = value;
				if (_imageViewerItemVM != null)
				{
					_imageViewerItemVM.PropertyChanged += OnLayoutItemPropertyChanged;
					_imageViewerItemVM.ItemSelection.SelectedItems.CollectionChanged += OnSelectedCollectionChanged;
				}

				// The one-item list is rebuilt even when the new root is null, which leaves the
				// pane empty.
				_layoutItems.Clear();

				if (_imageViewerItemVM != null)
				{
					_layoutItems.Add(_imageViewerItemVM);
					_imageViewerItemVM.IsExpanded = true;
					// The new root's stored user search text is passed back through TocSearch
					// before the caption, children and filter menu are announced.
					TocSearch(_imageViewerItemVM.UserSearchText);
					NotifyPropertyChanged("Caption");
					NotifyPropertyChanged("Children");
					NotifyPropertyChanged("TOCFilterContextMenu");
					IsFilterEnabled = _imageViewerItemVM.TOCFilterContextMenu != null;
				}
			}
		}
		
		/// <summary>
		/// The handler is scheduled on the UI thread, and only a change of the root's filter
		/// context menu is passed on.
		/// </summary>
		private void OnLayoutItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
			{
				if (e.PropertyName == nameof(TOCFilterContextMenu))
				{
					NotifyPropertyChanged(nameof(TOCFilterContextMenu));
					// The root is read when the scheduled action runs, so it is whichever root is
					// current at that moment.
					IsFilterEnabled = _imageViewerItemVM.TOCFilterContextMenu != null;
				}
			}, DispatcherPriority.Normal, true);
		}
		
		internal void OnSelectedCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			if (_imageViewerItemVM?.IgnoreSelection ?? false)
				return;

			// Selecting only items that are not TOCItemViewModelBase raises no FirstSelectedItem
			// change. Clearing the selection does raise it.
			if (ItemSelection.SelectedItems.Count > 0 && ItemSelection.SelectedItems.All(item => !(item is TOCItemViewModelBase)))
			{
				return;
			}

			// pass on the view change
			NotifyPropertyChanged("FirstSelectedItem");
		}

		#endregion TOCImageUxViewModelBase

		#region ITOCControl  IContentsControl

		/// <summary>
		/// Each read checks for the GUI thread and returns a new one-element collection holding the
		/// current root, which may be null.
		/// </summary>
		public Collection<TreeViewItemViewModel> Children
		{
			get
			{
				NationalImageryUtilities.EnsureGUIThread(true);
				return NewMethod(new Collection<TreeViewItemViewModel>() { ImageViewerItemVM });
			}
		}

		private static Collection<TreeViewItemViewModel> NewMethod(Collection<TreeViewItemViewModel> children)
		{
			return children;
		}

		public bool ReadOnly
		{
			get => _readOnly;
			// The value is pushed to the current root's selection only, so a root assigned later
			// does not get it from this setter.
			set
			{
				SetProperty(ref _readOnly, value, () => ReadOnly);
				if (ItemSelection != null)
				{
					ItemSelection.ReadOnly = value;
				}
			}
		}

		public string CaptionOverride
		{
			get { return String.Empty; }
		}

		public ImageViewInternal ImageViewInternal
		{
			get { return _imageViewInternal; }
		}

		public ObservableCollection<TOCImageUxViewModelBase> LayoutItems
		{
			get { return _layoutItems; }
		}

		/// <summary>
		/// Returns the first selected item, or null when there is no root or no selection.
		/// </summary>
		public TreeViewItemViewModel FirstSelectedItem
		{
			get
			{
				if (ItemSelection == null || ItemSelection.SelectedItems == null)
					return null;
				return ItemSelection.SelectedItems.FirstOrDefault();
			}
			set
			{
			}
		}

		/// <summary>
		/// Forwards to the current root, and a value set while no root is assigned is dropped.
		/// </summary>
		public TreeViewSelection ItemSelection
		{
			get
			{
				if (_imageViewerItemVM == null)
					return null;
				return _imageViewerItemVM.ItemSelection;
			}
			set
			{
				if (_imageViewerItemVM != null)
				{
					_imageViewerItemVM.ItemSelection = value;
				}
			}
		}
		
		public NationalImageryModule Module
		{
			get { return NationalImageryModule.Current; }
		}

		internal bool IgnoreExpander
		{
			get { return  0 < IgnoreExpanderCount; }
		}

		/// <summary>
		/// Walks the tree recursively, setting Root on every visited item and selecting each map or
		/// layer item exactly when mapSelection contains it. Only map and layer items are descended
		/// into, so the children of other item types are not visited. With a null mapSelection the
		/// selection is left alone, but Root is still set and the walk continues.
		/// </summary>
		internal void SyncMapSelection(TreeViewItemViewModel item, ReadOnlyObservableCollection<TreeViewItemViewModel> mapSelection)
		{
			item.Root = _imageViewerItemVM;
			if (item is TOCMapViewModel)
			{
				if (mapSelection != null)
				{
					ItemSelection.SelectItem(item, mapSelection.Contains(item));
				}
				if (item.Children != null)
				{
					foreach (TreeViewItemViewModel childItem in item.Children)
					{
						SyncMapSelection(childItem, mapSelection);
					}
				}
			}
			else if (item is TOCLayerViewModel)
			{
				if (mapSelection != null)
				{
					ItemSelection.SelectItem(item, mapSelection.Contains(item));
				}
				if (item.Children != null)
				{
					foreach (TreeViewItemViewModel childItem in item.Children)
					{
						SyncMapSelection(childItem, mapSelection);
					}
				}
			}
		}


		#endregion ITOCControl

		#region ViewType

		/// <summary>
		/// Derived classes can override this to read view types from another category.
		/// </summary>
		protected virtual string TOCViewsCategory
		{
			get { return "esri_nationalImagery_imageViewer_tocViews"; }
		}

		private void AddViews(ImageViewInternal imageView)
		{
			// The category is read before the test-mode check, and in test mode Views stays empty.
			ComponentElement[] viewTypeElements = Categories.GetComponentElements(TOCViewsCategory).ToArray();

			if (FrameworkApplication.TestMode)
			{
				return;
			}

			foreach (ComponentElement viewTypeElem in viewTypeElements)
			{
				_viewItems.Add(new TOCViewListBoxItem(viewTypeElem, null) { });
			}
		}

		/// <summary>
		/// Reads the current root's caption, so it needs a root to be assigned.
		/// </summary>
		public string Caption
		{
			get 
			{
				return _imageViewerItemVM.Caption;
			}
		}

		#endregion ViewType
		
		#region ViewType
		
		private ImageViewType? _selectedViewType;

		private ObservableCollection<TOCViewListBoxItem> _viewItems = new ObservableCollection<TOCViewListBoxItem>();
		/// <summary>
		/// Created once by SetView and then reused, so switching back to drawing order gives the
		/// same instance.
		/// </summary>
		private TOCImageUxOrderDrawingViewModel _drawingOrderVM;

		public ObservableCollection<TOCViewListBoxItem> Views
		{
			get { return _viewItems; }
		}

		public ImageViewType? SelectedViewType
		{
			get { return _selectedViewType; }
			set
			{
				// SetView runs only when the value really changes and is not null, and setting
				// null records null without changing the root.
				if (SetProperty(ref _selectedViewType, value, () => SelectedViewType))
				{
					if (value.HasValue)
						SetView(_selectedViewType.Value);
				}
			}
		}

		/// <summary>
		/// Load the root TOCs
		/// </summary>
		internal void Create()
		{
			SetView(ImageViewType.DrawingOrder);
		}

		/// <summary>
		/// Builds or reuses the drawing-order root and makes it current. Then, once the image view
		/// is initialized and its contents exist, it points the active contents pane at the
		/// contents view model; the "as" cast leaves that null if the model does not implement
		/// IMultiSelectTreeViewModel.
		/// </summary>
		private void SetView(ImageViewType viewType)
		{
			switch (_selectedViewType)
			{
				case ImageViewType.DrawingOrder:
				{
					if (_drawingOrderVM == null)
					{
						_drawingOrderVM = CreateView(ImageViewInternal, _selectedViewType.Value) as TOCImageUxOrderDrawingViewModel;
					}
					ImageViewerItemVM = _drawingOrderVM;
					break;
				}
			}

			if (ImageViewInternal.IsInitialized)
			{
				var tocPane = NationalImageryModule.MappingInternal.ActiveTOC;
				if (tocPane != null && ImageViewInternal.IsContentsCreated)
				{
					((IInternalMapTOC)tocPane).TOC = _imageViewInternal.Contents.ContentsViewModel as IMultiSelectTreeViewModel;
				}
			}

		}
		
		/// <summary>
		/// Returns null for any view type without a case, and LoadChildren runs only on a view that
		/// was created.
		/// </summary>
		protected virtual TOCImageUxViewModelBase CreateView(ImageViewInternal imageView, ImageViewType viewType)
		{
			TOCImageUxViewModelBase vm = null;
			switch (viewType)
			{
				case ImageViewType.DrawingOrder:
				{
					vm = new TOCImageUxOrderDrawingViewModel(imageView);
					break;
				}
			}

			vm?.LoadChildren();

			return vm;
		}
		
		#endregion ViewType

		#region Clipboard

		private void InitializeCommands()
		{
			CopyCommand =
				 new RelayCommand(() => Copy(), CanCopy);

			CutCommand =
				 new RelayCommand(() => Cut(), CanCut);

			PasteCommand =
				 new RelayCommand(() => Paste(), CanPaste);

			UndoCommand =
				 new RelayCommand(() => Undo(), CanUndo);
			RedoCommand =
				 new RelayCommand(() => Redo(), CanRedo);

			// The search command can always run and receives the pane's text as its parameter.
			_tocSearchCmd = new RelayCommand((object param) => TocSearch(param), () => true);
		}

		public RelayCommand CopyCommand { get; private set; }

		/// <summary>
		/// Copies through the map item that owns the first selected entry, and returns a completed
		/// task when nothing is selected or no map item is found.
		/// </summary>
		private Task Copy()
		{
			if (ItemSelection.SelectedItems.Count > 0)
			{
				// Copy only the current map item in context.
				TOCMapViewModel mapToc = GetMapItemInContext();
				if(mapToc != null)
					return mapToc.Copy();
			}

			return Task.CompletedTask;
		}

		private bool CanCopy()
		{
			return false;
		}

		public RelayCommand CutCommand { get; private set; }

		private async Task Cut()
		{
			await Copy();
		}

		private bool CanCut()
		{
			return CanCopy();
		}

		public RelayCommand PasteCommand { get; private set; }

		private Task Paste()
		{
			return Task.CompletedTask;
		}

		private bool CanPaste()
		{
			return false;
		}

		public RelayCommand UndoCommand { get; private set; }

		private async void Undo()
		{
			var commandStack = ImageViewerItemVM;
		}

		private bool CanUndo()
		{
			var commandStack = ImageViewerItemVM;
			return false;
		}

		public RelayCommand RedoCommand { get; private set; }

		private async void Redo()
		{
			var commandStack = ImageViewerItemVM;
		}

		private bool CanRedo()
		{
			var commandStack = ImageViewerItemVM;
			return false;
		}

		#endregion

		#region IContentsPaneClipboardOps2

		/// <summary>
		/// Each of these members wraps a synchronous answer in an already completed task.
		/// </summary>
		public Task<bool> CanCopyAsync()
		{
			return Task.FromResult(CanCopy());
		}

		public Task<bool> CanCutAsync()
		{
			return Task.FromResult(CanCut());
		}

		public Task<bool> CanDeleteAsync()
		{
			return Task.FromResult(false);
		}

		public Task<bool> CanPasteAsync()
		{
			return Task.FromResult(CanPaste());
		}

		public Task<bool> CanPasteSpecialAsync()
		{
			return Task.FromResult(false);
		}

		public Task<bool> CanDuplicateAsync()
		{
			return Task.FromResult(false);
		}

		public Task CopyAsync()
		{
			return Copy();
		}

		public Task CutAsync()
		{
			return Cut();
		}

		public Task DeleteAsync()
		{
			return Task.CompletedTask;
		}

		public Task PasteAsync()
		{
			return Paste();
		}

		public Task PasteSpecialAsync()
		{
			return Task.CompletedTask;
		}

		public Task DuplicateAsync()
		{
			return Task.CompletedTask;
		}

		#endregion

		#region IContentsPaneClipboardOps

		/// <summary>
		/// Reports false when the selection has no owning map item, and otherwise returns the map
		/// item's answer.
		/// </summary>
		public Task<bool> CanCopyPathAsync()
		{
			TOCMapViewModel mapToc = GetMapItemInContext();
			if (mapToc == null)
				return Task.FromResult(false);

			return Task.FromResult(mapToc.CanCopyPathAsync());
		}

		/// <summary>
		/// Returns an empty string when the selection has no owning map item.
		/// </summary>
		public Task<string> CopyPathAsync()
		{
			TOCMapViewModel mapToc = GetMapItemInContext();
			if (mapToc == null)
				return Task.FromResult(string.Empty);

			return mapToc.CopyPathAsync();
		}

		/// <summary>
		/// Needs a root to be assigned, since ItemSelection is read without a null check.
		/// </summary>
		private TOCMapViewModel GetMapItemInContext()
		{
			// if the selection is empty.. return
			if (ItemSelection.SelectedItems.Count == 0)
				return null;

			// Retrieve the selected item. We will process it, even if it is multi-selection.
			// With multi selection, it is limited to the current selection context descendants.
			// The info will be preserved within the item in context.
			TreeViewItemViewModel selectedItem = ItemSelection.SelectedItems[0];
			if (selectedItem is TOCMapViewModel)
				return selectedItem as TOCMapViewModel;

			// Seek for the parent item.
			var mapToc = selectedItem.FindParent<TOCMapViewModel>();
			if (mapToc != null)
				return mapToc;

			return null;
		}

		#endregion IContentsPaneClipboardOps

		#region PrivateClasses

		/// <summary>
		/// Captures the current root's filter text, search text, user search text and search type
		/// when constructed, and writes them back when disposed. The writes go to whichever root is
		/// current at disposal. If no root existed at construction but one does at disposal,
		/// default values are written.
		/// </summary>
		private class PreserveFilterAndSearch : IDisposable
		{
		    private TOCControlViewModel _toc;
		    private string _filterText;
		    private string _searchText;
		    private string _userSearchText;
		    private SearchType _searchType;

		    internal PreserveFilterAndSearch(TOCControlViewModel toc)
		    {
				_toc = toc;
				if (_toc?.ImageViewerItemVM == null)
					return;
				_filterText = _toc.ImageViewerItemVM.FilterText;
				_searchText = _toc.ImageViewerItemVM.SearchText;
				_userSearchText = _toc.ImageViewerItemVM.UserSearchText;
				_searchType = _toc.ImageViewerItemVM.SearchType;
			}
			
		    void IDisposable.Dispose()
		    {
				if (_toc?.ImageViewerItemVM == null)
					return;
				// The filter is restored first and the search fields after it, so
				// RunFilterAndSearch applies all four values together.
				_toc.ImageViewerItemVM.RefreshFilter(_filterText);
				_toc.ImageViewerItemVM.SearchText = _searchText;
				_toc.ImageViewerItemVM.UserSearchText = _userSearchText;
				_toc.ImageViewerItemVM.SearchType = _searchType;
				_toc.ImageViewerItemVM.RunFilterAndSearch(false);

				// Expanding the group won't expand the layers.  We will need to do that in the event of a filter or search
				if (!string.IsNullOrEmpty(_filterText) || !string.IsNullOrEmpty(_searchText))
				{
					var children = ((TreeViewItemViewModel)_toc.ImageViewerItemVM).Children;
					// A null Children collection gives an empty sequence, and children that are
					// not categories are skipped.
					var cats = children?.OfType<TOCCategoryViewModel>() ?? Enumerable.Empty<TOCCategoryViewModel>();
					foreach (var cat in cats)
					{
						((TreeViewItemViewModel)cat).IsExpanded = true;
					}
				}
			}
		}

		#endregion PrivateClasses
		
		#region IMap Series operations

		public ICommand MapSeriesCmd => _mapSeriesCmd;
		private RelayCommand _mapSeriesCmd;

		#endregion
	}
}
