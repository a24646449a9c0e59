using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;



namespace ArcGIS.Desktop.Charts.Ribbon
{
	internal abstract class ChartFormatGalleryViewModel<T, U> : Gallery, IGalleryDelegateViewModel<T, U> where T : ChartFormatGalleryItem<U>, new()
	{
		private bool _initialized;
		private bool _initializing;
		private bool _applying;
		protected bool _isInLine;
		protected bool _isNew;
		private FormatStyleType _formatStyle;
		private GalleryDelegateViewModel<T,U> _delegateVM;
		protected bool _ignoreApply;

		// Override in the derived class.  Called from SelectItemAsync.  Passed in the result of
		// _delegateVM.QueryAsync() and is used to drive the rendering of the element
		// in the style gallery (commonly the Image property on the gallery item)
		protected abstract Task<BitmapSource> GetImageFromTypeAsync(U styleType);

		// Override in the derived class.  Called from OnDropDownOpened() and initializes the
		// galleryItems collection of the style gallery
		protected abstract Task LoadItemsAsync();

		// The delegate _vm does the calls to the backend CIM / Chart, change it with this accessor
		public GalleryDelegateViewModel<T,U> DelegateVM
		{
			get => _delegateVM;
			set => SetProperty(ref _delegateVM, value, () => DelegateVM);
		}

		private List<T> _recent = new List<T>();

		// Ctor
		internal ChartFormatGalleryViewModel(FormatStyleType formatStyle, bool isInLine = false, bool isNew = false)
		{
			_isInLine = isInLine;
			_isNew = isNew;

			_formatStyle = formatStyle;
			// The delegate is always created as a ribbon delegate, so it reads the element from
			// ChartUtils.CurrentFormatElement.
			_delegateVM = new GalleryDelegateViewModel<T,U>(formatStyle, true);

			//  subscribe to the NotifyPropertyChanged event in that ChartPane (for new/delete/update)
			ChartElementStyleChangedEvent.Subscribe(OnChartElementStyleChanged, false);
			// Both events are subscribed with strong references set to false, so only the
			// finalizer below unsubscribes.
			ChartElementSelectionChangedEvent.Subscribe(OnChartElementSelectionChanged, false);
		}

		~ChartFormatGalleryViewModel()
		{
			ChartElementStyleChangedEvent.Unsubscribe(OnChartElementStyleChanged);
			ChartElementSelectionChangedEvent.Unsubscribe(OnChartElementSelectionChanged);
		}

		// Subscriber functions.  Do a Refresh on the gallery
		protected virtual async void OnChartElementStyleChanged(ChartElementStyleChangedEventArgs args)
		{
			await RefreshAsync();
		}

		protected virtual async void OnChartElementSelectionChanged(ChartElementSelectionChangedEventArgs args)
		{
			// Selection changes made in code are ignored. Only user selections in the UI refresh
			// the gallery.
			if (args.ChangedFromUI)
				await RefreshAsync();
		}

		// Adds a copy of the item to the recent list if the gallery has no recent item of that name
		private void AddToRecentGroup(T styleItem)
		{
			// The recent group entry is matched by name only, and the copy goes to _recent and not
			// into ItemCollection.
			var existing = ItemCollection.FirstOrDefault(s => (s as T).Group == LocalResources.Local.RecentGroup && (s as T).Name == styleItem.Name);
			if (existing == null)
			{
				T recentItem = new T();
				recentItem.CopyItem(styleItem);
				recentItem.Group = LocalResources.Local.RecentGroup;
				_recent.Add(recentItem);
			}
		}

		protected override async void OnDropDownOpened()
		{
			base.OnDropDownOpened();
			await Initialize();
		}

		/// <summary>
		/// Handle the update events
		/// </summary>
		protected override void OnUpdate()
		{
			// _isInLine guard usage on first time initialization.
			if (_isInLine && !_initialized)
			{
				try
				{
					// Not awaited, so the try block only catches errors thrown before the first
					// await. _initialized is set only after LoadItemsAsync finishes; Initialize
					// skips the load while one is already in progress.
					Initialize();
				}
				catch (Exception ex)
				{
					//ignore
				}
			}

			// In-line and new galleries keep no selection, so every click applies again.
			if (_isInLine || _isNew)
				SelectedIndex = -1;

			Enabled = IsEnabled();
		}

		// Load up the dropdowns with values
		protected virtual async Task Initialize()
		{
			if (_initialized || _initializing)
				return;

			_initializing = true;
			try
			{
				await LoadItemsAsync();
				_initialized = true;
			}
			finally
			{
				_initializing = false;
			}
		}

		// This is a virtual function for now, but might be moved to the static list initalizer (see the OnInitialized
		// functions in the Format panes)
		public virtual bool IsEnabled()
		{
			return true;
		}

		// User clicks in the dropdown sets the theme
		protected override async void OnClick(GalleryItem item)
		{
			if (_ignoreApply)
				return;
			// While _applying is set, RefreshAsync does nothing, which stops the style changed
			// event raised by this apply from re-querying mid-click.
			_applying = true;
			try
			{
				await ApplyAsync((object)item as T);
			}
			catch (Exception ex)
			{
				//  Bad definition passed to the APIs
			}
			// This runs after the catch as well, so a failed apply still clears the flag.
			_applying = false;
		}

		protected override async void OnClick(object item)
		{
			if (_ignoreApply)
				return;
			_applying = true;
			try
			{
				await ApplyAsync(item as T);
			}
			catch (Exception ex)
			{
				//  Bad definition passed to the APIs
			}
			_applying = false;
		}

		// Called from RefreshAsync (below)
		public async Task SelectItemAsync(T item)
		{
			// Suppresses clicks while the image is rebuilt. The in-line and new path returns early
			// and leaves _ignoreApply true.
			_ignoreApply = true;

			if (_isInLine || _isNew)
			{
				SelectedIndex = -1;
				return;
			}

			// item may be null when QueryAsync found no style; the image is then left as it is.
			if (item != null)
			{
				BitmapSource img = await GetImageFromTypeAsync(item.FormatType);
				//  For inline galleries, update the galleries image
				SmallImage = LargeImage = img;
			}

			_ignoreApply = false;
		}

		/// <summary>
		/// For auto-applying themes
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public async Task ApplyAsync(T item)
		{
			// Ribbon galleries show the clicked item's image at once, before the chart has
			// confirmed the change. The previous image is restored if the change fails.
			var oldLarge = LargeImage;
			var oldSmall = SmallImage;
			if (!_isInLine)
				LargeImage = SmallImage = item.Image;

			if (_isInLine || _isNew)
				SelectedIndex = -1;

			// A disabled gallery still updates its image and selection but leaves the chart
			// unchanged.
			if (Enabled)
			{
				try
				{
					await _delegateVM.ApplyAsync(item);
				}
				catch
				{
					LargeImage = oldLarge;
					SmallImage = oldSmall;
					throw;
				}
			}
		}

		/// <summary>
		/// Triggered from the event when the StyleChanged event is hit. If we are not in applying mode then refresh, query and select the item.
		/// </summary>
		/// <returns></returns>
		public async Task RefreshAsync()
		{
			if (_applying)
				return;

			if (!_isInLine && !_isNew)
			{
				var curTheme = await QueryAsync();
				await SelectItemAsync(curTheme);
			}
		}

		/// <summary>
		/// Query the element style for this gallery type.  Default behaviour queries to see if the current selected element has a style assigned.
		/// if not returns null.
		/// </summary>
		/// <returns></returns>
		public async Task<T> QueryAsync()
		{
			return await _delegateVM.QueryAsync();
		}
	}
}
