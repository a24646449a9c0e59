using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using StyleItemType = ArcGIS.Desktop.Mapping.StyleItemType;

namespace ArcGIS.Desktop.Mapping.Controls
{
	#region public class SymbolSearcherControl : UserControl

	/// <summary>
	/// <para>A control that searches styles for style items matching the entered text.</para> 
	/// </summary>
	public partial class SymbolSearcherControl : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Callback delegate to be used when the search completes.
		/// </summary>
		public delegate void SearchCompletedEventHandler(object sender, SymbolSearcherSearchCompletedEventArgs args);

		#region Search Parameters

		/// <summary>
		/// Search output options property
		/// </summary>
		public static DependencyProperty SearchOutputOptionsProperty = DependencyProperty.Register(
		nameof(SearchOutputOptions),
		typeof(SymbolSearcherSearchOutputOptions),
		typeof(SymbolSearcherControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = null
		});

		/// <summary>
		/// Search filter type property
		/// </summary>
		public static DependencyProperty SearchFilterTypeProperty = DependencyProperty.Register(
		nameof(SearchFilterType),
		typeof(StyleItemType),
		typeof(SymbolSearcherControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = StyleItemType.PointSymbol,
			BindsTwoWayByDefault = false,
			PropertyChangedCallback = OnSearchFilterTypeChanged
		});

		/// <summary>
		/// Changing the item type reruns the search. The current style filter is passed instead of
		/// the text so that Search accepts it even though the text has not changed.
		/// </summary>
		private static void OnSearchFilterTypeChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs args)
		{
			if (d is not SymbolSearcherControl control)
				return;

			if (control.IsDesignMode)
				return;

			if (args.NewValue is not null)
			{
				var value = args.NewValue;
				if (value is StyleItemType st)
				{
					// A filter argument always counts as a new search, so the current SearchText
					// is searched again with the new item type.
					control.Search(control.SearchFilterStyle);
				}
			}
		}

		/// <summary>
		/// Search filter style property
		/// </summary>
		public static DependencyProperty SearchFilterStyleProperty = DependencyProperty.Register(
		nameof(SearchFilterStyle),
		typeof(SymbolSearcherSearchFilter),
		typeof(SymbolSearcherControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = new SymbolSearcherSearchFilter(false, null),
			BindsTwoWayByDefault = false,
			PropertyChangedCallback = OnSearchFilterStyleChanged
		});

		/// <summary>
		/// A new style filter reruns the search with the current text and the new style path.
		/// </summary>
		private static void OnSearchFilterStyleChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs args)
		{
			if (d is not SymbolSearcherControl control)
				return;

			if (control.IsDesignMode)
				return;

			if (args.NewValue is not null && args.NewValue is SymbolSearcherSearchFilter)
			{
				control.Search(control.SearchFilterStyle);
			}
		}

		/// <summary>
		/// Search pause auto search property
		/// </summary>
		public static DependencyProperty SearchPauseAutoSearchProperty = DependencyProperty.Register(
		nameof(SearchPauseAutoSearch),
		typeof(bool),
		typeof(SymbolSearcherControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = true,
			BindsTwoWayByDefault = false,
			PropertyChangedCallback = OnSearchPauseAutoSearchChanged
		});

		/// <summary>
		/// Clearing the pause starts a search with the current filter. Setting the pause to true
		/// starts nothing.
		/// </summary>
		private static void OnSearchPauseAutoSearchChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs args)
		{
			if (d is not SymbolSearcherControl control)
				return;

			if (control.IsDesignMode)
				return;

			var paused = (bool)args.NewValue;

			// _ignoreNextChange is set when typing clears the pause. The typing handler then
			// searches with the typed text itself, so this callback must not start a second search
			// with the old text.
			if (!paused && !control._ignoreNextChange)
			{
				control.Search(control.SearchFilterStyle);
			}
		}

		/// <summary>
		/// Search IsSearching property
		/// </summary>
		private static readonly DependencyPropertyKey IsSearchingPropertyKey =
			DependencyProperty.RegisterReadOnly(nameof(IsSearching), typeof(bool), typeof(SymbolSearcherControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = false,
			BindsTwoWayByDefault = false,
		});

		/// <summary>
		/// The IsSearching dependency property.
		/// </summary>
		public static DependencyProperty IsSearchingProperty
			= IsSearchingPropertyKey.DependencyProperty;


		/// <summary>
		/// Search result StyleItems property
		/// </summary>
		public static DependencyProperty SearchResultStyleItemsProperty =
					DependencyProperty.Register(
						nameof(SearchResultStyleItems),
						typeof(ObservableCollection<StyleItem>),
						typeof(SymbolSearcherControl),
					new FrameworkPropertyMetadata()
					{
						DefaultValue = null,
						BindsTwoWayByDefault = true,
						PropertyChangedCallback = null
					});

		#endregion //Search Parameters

		#region events

		/// <summary>
		/// Raised when a property of the control changes.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };

		/// <summary>
		/// Called when a search completes.
		/// </summary>
		public event SearchCompletedEventHandler SearchCompletedEvent = (a, b) => { };

		#endregion events

		#region Constructors
		/// <summary>
		/// Creates the control.
		/// </summary>
		public SymbolSearcherControl()
		{
			InitializeComponent();
			// The DataContext is set on LayoutRoot, not on the control, so ControlContent binds to
			// this control and a DataContext the host sets on the control is left alone.
			LayoutRoot.DataContext = this;

			// Search results can be added from other threads. EnableCollectionSynchronization
			// makes WPF take _searchResultsLock while it reads the collection, so every write here
			// must hold the same lock.
			_searchResults = new ObservableCollection<StyleItem>();
			// Enable synchronization from multiple threads
			BindingOperations.EnableCollectionSynchronization(_searchResults, _searchResultsLock);

			// The results property holds this one collection for the control's lifetime. Searches
			// clear and refill it rather than replace it.
			SetValue(SearchResultStyleItemsProperty, _searchResults);

			if (!IsDesignMode)
			{
				// The search box is created only outside the designer, so _searchTextBox stays
				// null in design mode.
				DesignTimeBorder.Visibility = Visibility.Collapsed;
				CreateRealContent();
			}

			// now that we have everything we need we can turn on the search
			_searchIsBusy = false;
		}
		#endregion

		#region Protected members
		/// <summary>
		/// Raises the search completed event.
		/// </summary>
		protected internal virtual void OnSearchCompleted() 
		{
			SearchCompletedEvent(this, new SymbolSearcherSearchCompletedEventArgs(SearchResultStyleItems,SearchFilterType));
		}

		#endregion Protected members

		#region private variables
		private object _searchResultsLock = new object();
		private ObservableCollection<StyleItem> _searchResults;
		private string _searchText = "";
		private string _lastSearchText = "";
		private SearchTextBox _searchTextBox;
		private bool _isBusy;
		private bool _nextSearchPending = false;
		/// <summary>
		/// This starts true so that a Search call made before the constructor finishes only marks a
		/// search pending. The constructor clears it as its last step.
		/// </summary>
		private bool _searchIsBusy = true;
		private bool _ignoreNextChange = false;
		private FrameworkElement _content;
		#endregion private variables

		#region properties

		/// <summary>
		/// Gets or sets the content shown by the control.<br/>
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public FrameworkElement ControlContent
		{
			get
			{
				return _content;
			}
			set
			{
				_content = value;
				NotifyPropertyChanged("ControlContent");
			}
		}

		/// <summary>
		/// Gets whether no search is happening.<br/>
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool IsNotSearching
		{
			get
			{
				return !Busy;
			}
		}
		
		/// <summary>
		/// Gets or sets whether a search is happening or not.<br/>
		/// </summary>
		internal bool Busy
		{
			get
			{
				return _isBusy;
			}
			set
			{
				_isBusy = value;
				// This requires _searchTextBox, which exists only outside design mode.
				_searchTextBox.IsBusy = value;
				IsSearching = _isBusy;
			}

		}

		/// <summary>
		/// Gets or sets the current search text.<br/>
		/// </summary>
		internal string SearchText
		{
			get
			{
				return _searchText;
			}
			set
			{
				_searchText = value;
				NotifyPropertyChanged("SearchText");
			}

		}

		#endregion properties

		#region dependency properties

		/// <summary>
		/// Options to control the output of the binder control.
		/// </summary>
		public SymbolSearcherSearchOutputOptions SearchOutputOptions
		{
			get => (SymbolSearcherSearchOutputOptions)GetValue(SearchOutputOptionsProperty);
			set => SetValue(SearchOutputOptionsProperty, value);
		}

		/// <summary>
		/// Gets or sets the StyleItemType.
		/// </summary>
		public StyleItemType SearchFilterType
		{
			get => (StyleItemType)GetValue(SearchFilterTypeProperty);
			set => SetValue(SearchFilterTypeProperty, value);
		}

		/// <summary>
		/// Gets or sets the SearchFilterStyle.
		/// </summary>
		public SymbolSearcherSearchFilter SearchFilterStyle
		{
			get => GetValue(SearchFilterStyleProperty) as SymbolSearcherSearchFilter;
			set => SetValue(SearchFilterStyleProperty, value);
		}

		/// <summary>
		/// Set to true to stop automatically searching. <br/>
		/// Searching resumes once the user enters search text.
		/// </summary>
		public bool SearchPauseAutoSearch
		{
			get => (bool)GetValue(SearchPauseAutoSearchProperty);
			set => SetValue(SearchPauseAutoSearchProperty, value);
		}

		/// <summary>
		/// Gets whether a search is happening or not.<br/>
		/// </summary>
		public bool IsSearching
		{
			get => (bool)GetValue(IsSearchingProperty);
			internal set => SetValue(IsSearchingPropertyKey, value);
		}

		/// <summary>
		/// Search result StyleItems. The style items found by the search.
		/// </summary>
		public ObservableCollection<StyleItem> SearchResultStyleItems
		{
			get => (ObservableCollection<StyleItem>)GetValue(SearchResultStyleItemsProperty);
			internal set => SetValue(SearchResultStyleItemsProperty, value);
		}

		#endregion dependency properties

		#region Search
		/// <summary>
		/// Perform the search using the param as the search text.
		/// </summary>
		/// <param name="param">Param can be a string or SymbolSearcherSearchFilter.</param>
		internal async void Search(object param)
		{

			// While paused, every request is dropped. Typing non-empty text clears the pause.
			if (SearchPauseAutoSearch)
				return;

			// Only one search runs at a time. A request made during a search is kept as a flag,
			// with any new text stored in SearchText, and is acted on when the running search finishes.
			if (_searchIsBusy)
			{
				// Since we're pausing this search wait until a search
				// is complete to see if this search is still valid.
				if (param is null || param is string)
					SearchText = param as string ?? string.Empty;
				_nextSearchPending = true;
				return;
			}

			_searchIsBusy = true;

			// A null argument becomes "". _lastSearchText also starts as "", so an empty first
			// search is skipped.
			if (param is null)
				param = string.Empty;

			try
			{

				var validSearch = false;
				if (param is string searchText)
				{
					// Repeating the same text does not search again.
					if (searchText != _lastSearchText)
					{
						SearchText = searchText;

						// Keep the next search from happening, unless
						// the search text has been changed
						_lastSearchText = SearchText;
						validSearch = true;
					}
				}
				else if (param is SymbolSearcherSearchFilter)
				{
					_lastSearchText = SearchText;
					validSearch = true;
				}

				if (!validSearch)
					return;

				// Empty text is never added to the recent searches.
				if (SearchText.Length > 0)
				{
					// Update the list of recents (sync)
					_searchTextBox.UpdateRecentlySearched(SearchText);
				}

				// The same lock as the one registered with BindingOperations.
				lock (_searchResultsLock)
				{
					_searchResults.Clear();
				}

				Busy = true;
				// IsNotSearching is computed from Busy, so its change is raised here by hand.
				NotifyPropertyChanged(nameof(IsNotSearching));

				try
				{
					var listener = new StyleItemSearchListener(_searchResults)
					{
						FitSizeForPointSymbol = SearchOutputOptions?.FitSizeForPointSymbol ?? false,
						ContentFilter = StyleSearchManager.CreateStyleContentFilterInterop(),
						DefaultPatchTypes = SearchOutputOptions?.DefaultPatchTypesInternal,
					};

					// SearchFilterStyle must not be null. The default metadata supplies one
					// instance, and every control that never sets the property shares it.
					await StyleSearchManager.SearchStyleItemsAsync(
						listener,
						SearchFilterStyle.Path,
						SearchFilterType,
						SearchText,
						SearchFilterStyle.IsAllSystemStyles,
						ArcGIS.Desktop.Internal.Mapping.StyleGroupOption.NoGrouping,
						false,
						40,
						false,
						50,
						-1,
						false
					);
				}
				finally
				{
					// The completed event is raised even when the search call throws.
					OnSearchCompleted();
				}
			}
			finally
			{
				// The flag is read before the reset below clears it.
				var nextSearchPending = _nextSearchPending;

				// Busy
				Busy = false;
				NotifyPropertyChanged(nameof(IsNotSearching));

				// Search
				_searchIsBusy = false;
				_nextSearchPending = false;

				// _searchIsBusy has already been cleared, so the rerun is not deferred again.
				if (nextSearchPending)
				{

					// The rerun runs at once on the GUI thread, or is posted to it from another
					// thread.
					ActionOnGuiThread(() =>
					{
						Search(SearchFilterStyle);
					});
				}
			}
		}

		#endregion Search

		#region Private Methods

		/// <summary>
		/// Returns TRUE if control is in XAML designer
		/// </summary>
		private bool IsDesignMode
		{
			get
			{
				return DesignerProperties.GetIsInDesignMode(this);
			}
		}

		/// <summary>
		/// Create the real contents.
		/// </summary>
		private void CreateRealContent()
		{
			_searchTextBox = new SearchTextBox();
			_searchTextBox.SearchStartedEvent += SearchTextBox_SearchStartedEvent;
			ControlContent = _searchTextBox;
		}

		/// <summary>
		/// Typing non-empty text clears the pause. _ignoreNextChange keeps the pause callback from
		/// searching, because the Search call below already searches with the typed text.
		/// </summary>
		private void SearchTextBox_SearchStartedEvent(object sender, SearchStartedEventArgs args)
		{
			// if the user started typing then we resume the autosearch
			if (SearchPauseAutoSearch && args.SearchText.Length > 0)
			{
				_ignoreNextChange = true;
				SearchPauseAutoSearch = false;
				_ignoreNextChange = false;
			}

			Search(args.SearchText);
		}

		/// <summary>
		/// Helper method to raise a property changed event on the current thread
		/// </summary>
		private void NotifyPropertyChanged([CallerMemberName] string propname = "")
		{
			PropertyChanged(this, new PropertyChangedEventArgs(propname));
		}

		/// <summary>
		/// Helper to invoke any action on the gui thread
		/// </summary>
		/// <param name="theAction"></param>
		private void ActionOnGuiThread(Action theAction)
		{
			// This requires Application.Current to be set.
			if (Application.Current.Dispatcher.CheckAccess())
			{
				theAction.Invoke();
			}
			else
			{
				Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, theAction);
			}
		}

		#endregion Private Methods

	}

	#endregion public class SymbolSearcherControl : UserControl
}
