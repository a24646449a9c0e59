/*
 * Dock pane model that shows the app launch actions of the active map and switches the pane
 * between that list and one item editor. GetLaunchActionItems fetches JSON from the service,
 * parses it and replaces LaunchActions on the UI dispatcher. The constructor ties that reload to
 * launch action, category, group and category layer events, and Disposed removes them. The first
 * activation runs Initialize, and a later switch to a map with another URI loads again.
 * SelectedViewModel holds either this object or ActionItemViewModel, and
 * LaunchActionTemplateSelector picks the view from it.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
	internal class LaunchActionDockPaneViewModel : DockPane, INotifyPropertyChanged
	{
		/// <summary>
		/// Set after a load attempt from Initialize or a map change; OnActivate only calls
		/// Initialize while this is false.
		/// </summary>
		private bool _initialized;
		private RelayCommand _openLaunchActionItem;
		/// <summary>
		/// URI of the map whose launch actions are listed; OnActiveMapChanged compares against it
		/// to skip reloading the same map.
		/// </summary>
		private string _activeMapURI;
		/// <summary>
		/// Either this object (list view) or _actionItemViewModel (item editor view).
		/// </summary>
		private object _selectedViewModel;
		private LaunchActionViewModel _actionItemViewModel;
		private AppLaunchActionItem _selectecItem;
		private bool _isLaunchItemView;

		private ObservableCollection<AppLaunchActionItem> _launchActions;


		#region constructor
		public LaunchActionDockPaneViewModel()
		{
			_launchActions = new ObservableCollection<AppLaunchActionItem>();
			_openLaunchActionItem = new RelayCommand(() => { ShowLaunchActionItemView(); }, true);
			//show the launch action list by default.
			_selectedViewModel = this;			
			// One editor model is created here and reused for both add and edit, with this pane as
			// its owner.
			_actionItemViewModel = new LaunchActionViewModel(this);

			// ** subscribe to events ** //
			ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged, false);
			// These handlers ignore their event arguments and reload the whole list from the
			// service.
			RemoveAppLaunchActionEvent.Subscribe(UpdateLaunchActions, false);
			AddAppLaunchActionEvent.Subscribe(UpdateLaunchActions, false);
			EditAppLaunchActionEvent.Subscribe(UpdateLaunchActions, false);
			RemovedCategoryLayerEvent.Subscribe(OnCategoryLayerRemoved, false);

			RemoveCategoriesEvent.Subscribe(OnUpdateCategories, false);
			RemoveCategoryEvent.Subscribe(OnUpdateCategories, false);
			RemoveGroupsAndCategoriesEvent.Subscribe(OnUpdateCategories, false);
			RemoveGroupEvent.Subscribe(OnUpdateCategories, false);
			RemoveGroupsEvent.Subscribe(OnUpdateCategories, false);
			RepairDisconnectedCategoryEvent.Subscribe(OnUpdateCategories, false);
			AddCategoryEvent.Subscribe(OnUpdateCategories, false);
			AddGroupEvent.Subscribe(OnUpdateCategories, false);
			AddedCategoryLayerEvent.Subscribe(OnCategoryLayerAdded, false);
			BulkCategoryChangesEvent.Subscribe(OnUpdateCategories, false);

		}

		/// <summary>
		/// The finalizer removes the event subscriptions made in the constructor.
		/// </summary>
		~LaunchActionDockPaneViewModel()
		{
			Disposed(true);
		}
		#endregion

		#region "Initialize"

		/// <summary>
		/// async void, so callers cannot await it; errors are logged rather than thrown.
		/// </summary>
		protected internal async void Initialize()
		{
			try
			{
				// set the default view, this is used to switch between views.
				SelectedViewModel = this;

				// updates the active map URI with the active map.
				if (MapUtilities.ActiveMap != null)
				{
					_activeMapURI = MapUtilities.ActiveMap.URI;
				}
				
				// get a list of existing launch actions
				await this.GetLaunchActionItems();

				// Reached even when loading failed, because GetLaunchActionItems catches and logs
				// its own errors.
				_initialized = true;
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		private async void UpdateLaunchActions(AppLaunchActionEventArgs obj)
		{
			await GetLaunchActionItems();
		}

		private async void OnCategoryLayerAdded(AddCategoryLayerEventArgs obj)
		{
			await GetLaunchActionItems();
		}

		private async void OnCategoryLayerRemoved(RemoveCategoryLayerEventArgs args)
		{
			await GetLaunchActionItems();
		}

		private async void OnUpdateCategories(System.EventArgs obj)
		{
			await GetLaunchActionItems();
		}

		private async void OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
		{
			try
			{
				// when a different map becomes active, remember its URI and reload its launch actions.
				if ((args != null) && (args.IncomingView != null) && (args.IncomingView.Map != null) && (args.IncomingView.Map.URI != _activeMapURI))
				{
					// Returns before storing the new URI, so nothing is reloaded while the app
					// closes.
					if(ArcGIS.Desktop.Indoors.IndoorsExtension.IsAppClosing)
					{
						return;
					}

					_activeMapURI = args.IncomingView.Map.URI;
					// set the default view, this is used to switch between views.
					SelectedViewModel = this;

					// get a list of existing launch actions
					await this.GetLaunchActionItems();

					_initialized = true;
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
		/// <summary>
		/// The fetch and parse run before the dispatcher call; only the collection update runs on
		/// the UI thread. The parser receives this pane.
		/// </summary>
		internal async Task GetLaunchActionItems()
		{
			ObservableCollection<AppLaunchActionItem> launchActions;
			try
			{
				// parse the JSON 
				string jsonResult = await ServiceMethods.GetActionItemsJSON();
				launchActions = AppLaunchActionManager.ParseLaunchActionsJSON(jsonResult, this).ToObservableCollection();
				// set the property.  This is what the view uses.
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					// Empties the old collection, which anything still holding it will see, and
					// clears the selection so it cannot point at an item missing from the new
					// list.
					LaunchActions.Clear();
					SelectedItem = null;
					LaunchActions = launchActions;
				});

			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		/// <summary>
		/// Unsubscribes each of the fifteen handlers the constructor subscribed, matched event by
		/// event.
		/// </summary>
		internal void Disposed(bool disposing)
		{
			ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);
			RemoveAppLaunchActionEvent.Unsubscribe(UpdateLaunchActions);
			AddAppLaunchActionEvent.Unsubscribe(UpdateLaunchActions);
			EditAppLaunchActionEvent.Unsubscribe(UpdateLaunchActions);
			RemovedCategoryLayerEvent.Unsubscribe(OnCategoryLayerRemoved);
			RemoveCategoriesEvent.Unsubscribe(OnUpdateCategories);
			RemoveCategoryEvent.Unsubscribe(OnUpdateCategories);
			RemoveGroupsAndCategoriesEvent.Unsubscribe(OnUpdateCategories);
			RemoveGroupEvent.Unsubscribe(OnUpdateCategories);
			RemoveGroupsEvent.Unsubscribe(OnUpdateCategories);
			RepairDisconnectedCategoryEvent.Unsubscribe(OnUpdateCategories);
			AddCategoryEvent.Unsubscribe(OnUpdateCategories);
			AddGroupEvent.Unsubscribe(OnUpdateCategories);
			AddedCategoryLayerEvent.Unsubscribe(OnCategoryLayerAdded);
			BulkCategoryChangesEvent.Unsubscribe(OnUpdateCategories);
		}


		/// <summary>
		/// Returns current ( Indoors ) OperationManager
		/// </summary>
		public override OperationManager OperationManager => AppLaunchActionManager.GetAppLaunchActionManager().AppLaunchActionOperationManager;

		#endregion
		#region Properties
		public ICommand OpenLaunchActionItem => _openLaunchActionItem;

		public object SelectedViewModel
		{
			get => _selectedViewModel;
			// SetProperty raises the change notification that makes the template selector swap
			// between list and editor.
			set => SetProperty(ref _selectedViewModel, value, () => SelectedViewModel);
		}

		public LaunchActionViewModel ActionItemViewModel
		{
			get { return _actionItemViewModel; }
			set { SetProperty(ref _actionItemViewModel, value, () => ActionItemViewModel); }
		}

		public AppLaunchActionItem SelectedItem
		{
			get { return _selectecItem; }
			// Reset to null on every reload; ShowLaunchActionEditItemView passes this item to the
			// editor.
			set { SetProperty(ref _selectecItem, value, () => SelectedItem); }
		}

		public bool IsLaunchItemView
		{
			get { return _isLaunchItemView; }
			set { SetProperty(ref _isLaunchItemView, value, () => IsLaunchItemView); }
		}

		public ObservableCollection<AppLaunchActionItem> LaunchActions
		{
			get { return _launchActions; }
			set { SetProperty(ref _launchActions, value, () => LaunchActions); }
		}
		#endregion

		#region
		protected override void OnActivate(bool isActive)
		{
			base.OnActivate(isActive);
			// Initialize is not awaited and sets _initialized only after its load ends. An
			// activation before then starts another Initialize.
			if (!_initialized & isActive)
			{
				this.Initialize();
			}
		}
		#endregion

		#region ICommands

		/// <summary>
		/// Add path: switch to the editor first, then fill its targets with no existing item.
		/// </summary>
		private async void ShowLaunchActionItemView()
		{
			this.SelectedViewModel = this.ActionItemViewModel;

			//pass null because this is the add path.
			await ((LaunchActionViewModel)this.SelectedViewModel).PopulateTargetsAsync(null);

		}

		/// <summary>
		/// Edit path: SelectedItem must be set first, and if it is null this makes the same call as
		/// the add path.
		/// </summary>
		public async void ShowLaunchActionEditItemView( )
		{
			SelectedViewModel = this.ActionItemViewModel;

			//pass the selected item to edit.
			await ((LaunchActionViewModel)this.SelectedViewModel).PopulateTargetsAsync(this.SelectedItem);
		}
		#endregion

		#region LaunchActionContextMenu
		public System.Windows.Controls.ContextMenu LaunchActionContextMenu
		{
			get
			{
				// A new menu is built on every read of this property; null comes back if the
				// framework returns no menu.
				var contextMenu = FrameworkApplication.CreateContextMenu("LaunchActionContextMenu");
				if (contextMenu == null)
					return null;

				// Be sure to set the data context
				contextMenu.DataContext = this;
				return contextMenu;
			}
		}
		#endregion
	}
}
