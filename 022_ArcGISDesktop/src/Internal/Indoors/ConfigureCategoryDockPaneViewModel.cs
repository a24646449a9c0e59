/*
 * Hosts the Indoors category configuration dock pane and switches it between the configuration
 * view, with its three child tree and explore view models, and one category-property editor at a
 * time. When the pane activates, each child model is initialized. While an editor is open, its
 * view model's property changes are forwarded through this pane, and that editor writes its flags
 * into IsDirty, IsValid and IsRunnable. The Apply and Back commands then read those flags before
 * returning to the configuration view. Added and removed category layer events are handled one
 * batch at a time per event kind. Each batch ends by publishing either a reload event or a
 * "without categories" event.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Indoors
{
  internal class ConfigureCategoryDockPaneViewModel : DockPane
	{
    /// <summary>
    /// Set by Initialize only when all three child view models exist; OnActivate uses it to avoid
    /// initializing the trees again.
    /// </summary>
    private bool _initialized;
    private CategoriesGroupTreeViewModel _categoriesGroupVM;
    private ExploreCategoriesViewModel _exploreCategoriesVM;
		private ConfigureCategoriesLayers_TreeViewModel _configureCategoriesLayersVM;
    private bool _showConfigureCategoriesView = true;
    private UserControl _editCategoryPropertyView;
    private string _title;
    private string _subtitle;
    private string _unsavedEditsMessage;
    private string _validationMessage;
    private bool _showErrorLabel;
    private bool _showWarningLabel;
    private bool _showInfoLabel;
    private bool _isDirty;
    private bool _isValid;
    private bool _isRunnable;
    private RelayCommand _navigateBackCommand;
    private RelayCommand _applyChangesCommand;
    /// <summary>
    /// Scratch list that UpdateLayer fills during one OnCategoryLayerAdded run; it is cleared at
    /// the start of each run and is only touched while _addLayerLock is held.
    /// </summary>
    private List<CategoryLayerInfo> _addLayerInfos = new List<CategoryLayerInfo>();
    /// <summary>
    /// A semaphore with a count of one lets only one added-layer batch run at a time, even though
    /// the async void handler can be re-entered while it awaits.
    /// </summary>
    private readonly SemaphoreSlim _addLayerLock = new SemaphoreSlim(1, 1);
    private List<string> _removeLayerUris = new List<string>();
    /// <summary>
    /// Separate from _addLayerLock, so an added-layer batch and a removed-layer batch can run at
    /// the same time; each lock only guards its own scratch list.
    /// </summary>
    private readonly SemaphoreSlim _removeLayerLock = new SemaphoreSlim(1, 1);
    internal ConfigureCategoryDockPaneViewModel() : base()
    {
      // This writes the module-level IndoorsModule.currentConfigureCategory and sets HelpContextID
      // before the child view models are created.
      this.SubPanelIndex = 1;
      CreateViewModels();

      ProjectOpenedEvent.Subscribe(this.OnProjectOpened, false);
      AddedCategoryLayerEvent.Subscribe(this.OnCategoryLayerAdded, false);
      RemovedCategoryLayerEvent.Subscribe(this.OnCategoryLayerRemoved, false);

      // Both commands wrap the async handlers so the bound view can run them; their bool results
      // are dropped here.
      _navigateBackCommand = new RelayCommand(async () => { await OnNavigateBack(); }, true);
      _applyChangesCommand = new RelayCommand(async () => {	await OnApplyCategoryPropertyChanges(); }, true);
    }

    /// <summary>
    /// The explore view model is given this pane so that it can call back into it; each child is
    /// initialized only if it exists.
    /// </summary>
    protected internal void Initialize()
    {
      if (this._categoriesGroupVM != null)
      {
        this._categoriesGroupVM.InitializeTree();
      }

      if (this._exploreCategoriesVM != null)
      {
        this._exploreCategoriesVM.InitializeExploreView(this);
      }

			if (this._configureCategoriesLayersVM != null)
			{
				this._configureCategoriesLayersVM.InitializeTree();
			}

			// True only when all three child view models were present, so a later activation
			// retries if any were missing.
			this._initialized = this._categoriesGroupVM != null && this._exploreCategoriesVM != null && this._configureCategoriesLayersVM != null;
    }

    protected override void OnActivate(bool isActive)
    {
      base.OnActivate(isActive);

      // req is true when any child view model is missing; Initialize then runs on activation
      // unless the pane is already initialized and complete.
      bool req = this._categoriesGroupVM == null || this._exploreCategoriesVM == null || this._configureCategoriesLayersVM == null;
      if (!(this._initialized && !req) && isActive)
      {
        this.Initialize();
      }
    }

    /// <summary>
    /// Leaves the pane on the configuration view, which disposes any open editor, and drops the
    /// undo and redo history for the Indoors categories.
    /// </summary>
    protected override void OnHidden()
    {
      this.ShowConfigureCategoriesView = true;
      if (this.OperationManager != null)
      {
        this.OperationManager.ClearUndoCategory(CategoryOperationsRes.IndoorsCategories);
        this.OperationManager.ClearRedoCategory(CategoryOperationsRes.IndoorsCategories);
      }

      base.OnHidden();
    }

    /// <summary>
    /// Removes the event subscriptions made in the constructor and unhooks the open editor's view
    /// model; it does not dispose that view model.
    /// </summary>
    internal void Disposed(bool disposing)
    {
      ProjectOpenedEvent.Unsubscribe(this.OnProjectOpened);
      AddedCategoryLayerEvent.Unsubscribe(this.OnCategoryLayerAdded);
      RemovedCategoryLayerEvent.Unsubscribe(this.OnCategoryLayerRemoved);

			if (this._editCategoryPropertyView != null)
      {
        var vm = this._editCategoryPropertyView.DataContext as EditCategoryPropertyBaseViewModel;
        if (vm != null)
        {
          vm.PropertyChanged -= EditCategoryPropertyViewModel_PropertyChanged;
        }
      }
    }

    /// <summary>
    /// Undo and redo for this pane go to the category manager's shared operation manager, not to
    /// one owned by the pane.
    /// </summary>
    public override ArcGIS.Desktop.Framework.OperationManager OperationManager
    {
      get
      {
        return CategoryManager.GetCategoryManager().CategoriesOperationManager;
      }
    }

    /// <summary>
    /// Rebuilds the category tree on the UI dispatcher whenever a project opens, with a null first
    /// argument and an empty string.
    /// </summary>
    private void OnProjectOpened(ProjectEventArgs eventArgs)
    {
      System.Windows.Application.Current.Dispatcher.Invoke(async () =>
			{
        await this._categoriesGroupVM.InitializeTreeView(null, string.Empty);
      });
    }

    private async void OnCategoryLayerAdded(AddCategoryLayerEventArgs args)
    {
      // The wait is asynchronous, so a second event queues here until the previous batch releases
      // the lock in the finally block.
      await this._addLayerLock.WaitAsync();
      try
      {
        bool reloadView = false;
        // Cleared before the loop so that only this event's layers are reported.
        this._addLayerInfos.Clear();
        foreach (var layerInfo in args.AddedLayersInfo)
        {
          var uri = layerInfo.CategoryLayer.GetWorkingURI();
					// The non-short-circuit | still calls UpdateLayer for every layer after one of
					// them has already asked for a reload.
					reloadView = reloadView | await UpdateLayer(uri, false);
				}

				// A reload replaces the per-layer notification: the reload event is published and
				// the collected infos are not published.
				if (reloadView)
				{
					RanDisconnectCategoriesEvent.Publish(new System.EventArgs());

					return;
        }

        // A copy of the list is published because the field is cleared again by the next batch.
        if (!this._addLayerInfos.IsEmpty())
        {
          AddLayerWithoutCategoriesEvent.Publish(new AddCategoryLayerEventArgs(new List<CategoryLayerInfo>(this._addLayerInfos)));
        }
      }
			catch (Exception exc)
			{
				Logger.Error(exc);
			}
      finally
      {
        this._addLayerLock.Release();
      }
    }

    /// <summary>
    /// Mirrors OnCategoryLayerAdded for removed layers: it is serialized by _removeLayerLock, it
    /// publishes a reload if any URI needs one, and otherwise it publishes the URIs collected in
    /// _removeLayerUris.
    /// </summary>
    private async void OnCategoryLayerRemoved(RemoveCategoryLayerEventArgs args)
    {
      await this._removeLayerLock.WaitAsync();
      try
      {
        bool reloadView = false;
        this._removeLayerUris.Clear();
        foreach (var uri in args.RemovedLayerUris)
        {
          // Because | is used, every URI is passed to UpdateLayer, even after a reload has been
          // requested.
          reloadView = reloadView | await UpdateLayer(uri, true);
        }

        if (reloadView)
        {
          RanDisconnectCategoriesEvent.Publish(new System.EventArgs());

          return;
        }

        // The URIs are copied because _removeLayerUris is reused and cleared on the next removal
        // event.
        if (!this._removeLayerUris.IsEmpty())
        {
          RemoveLayerWithoutCategoriesEvent.Publish(new RemoveCategoryLayerEventArgs(new List<string>(this._removeLayerUris)));
        }
      }
			catch (Exception exc)
			{
				Logger.Error(exc);
			}
      finally
      {
        this._removeLayerLock.Release();
      }
    }

		/// <summary>
		/// Returns true when ServiceMethods.DisconnectCategories reports true for the URI.
		/// Otherwise it records the layer in the matching scratch list, so the caller must hold the
		/// matching lock.
		/// </summary>
		private async Task<bool> UpdateLayer(string uri, bool disconnect)
    {
      bool reloadView = false;
      if (await ServiceMethods.DisconnectCategories(uri, disconnect))
      {
        reloadView = true;
      }
      else
      {
        // For a removal, only the URI is needed.
        if (disconnect)
        {
          this._removeLayerUris.Add(uri);
        }
        else
        {
          // For an addition, both the cache index and the cached layer are looked up by URI.
          int layerId = IndoorsModule.LayersCache.FindCachedLayerIndex(uri);
					CategoryLayer indoorsCategoryLayer = IndoorsModule.LayersCache.FindCachedLayer(uri);
					// The layer is skipped unless both lookups succeed; an index of -1 or a null
					// layer means it is not in the cache.
					if (layerId != -1 && indoorsCategoryLayer != null)
					{
						this._addLayerInfos.Add(new CategoryLayerInfo(layerId, indoorsCategoryLayer));
					}
        }
      }

      return reloadView;
    }



    /// <summary>
    /// Creates only the child view models that are still null, so calling this again keeps existing
    /// instances.
    /// </summary>
    private void CreateViewModels()
    {
      if (this._categoriesGroupVM == null)
      {
        this._categoriesGroupVM = new CategoriesGroupTreeViewModel();
      }

      if (this._exploreCategoriesVM == null)
      {
        this._exploreCategoriesVM = new ExploreCategoriesViewModel(this);
      }

			if (this._configureCategoriesLayersVM == null)
			{
        this._configureCategoriesLayersVM = new ConfigureCategoriesLayers_TreeViewModel();
			}
    }

    #region View Controls



    /// <summary>
    /// The value is stored in the static IndoorsModule.currentConfigureCategory, not in a field, so
    /// it is shared beyond this instance; the getter and setter cast between int and
    /// ConfigureCategoryType.
    /// </summary>
    public int SubPanelIndex
    {
      get
      {
        return (int)IndoorsModule.currentConfigureCategory;
      }
      set
      {
        // Any int is accepted by the cast. A value that matches none of the three cases keeps the
        // previous HelpContextID.
        IndoorsModule.currentConfigureCategory = (IndoorsModule.ConfigureCategoryType)value;
        switch (IndoorsModule.currentConfigureCategory)
        {
          case IndoorsModule.ConfigureCategoryType.Categories:
          {
							this.HelpContextID = "120002556";
              break;
          }
          case IndoorsModule.ConfigureCategoryType.Explore:
          {
							this.HelpContextID = "120002908";
              break;
          }
					case IndoorsModule.ConfigureCategoryType.Layers:
					{
						this.HelpContextID = "120002909";
						break;
					}
					default: { break; }
        }

        // This raises the change notification even when the value is the same.
        this.NotifyPropertyChanged();
      }
    }

    public CategoriesGroupTreeViewModel CategoriesGroupVM
    {
      get
      {
        return this._categoriesGroupVM;
      }

      set
      {
        SetProperty(ref this._categoriesGroupVM, value, () => CategoriesGroupVM);
      }
    }

    public ExploreCategoriesViewModel ExploreCategoriesVM
    {
      get
      {
        return this._exploreCategoriesVM;
      }

      set
      {
        SetProperty(ref this._exploreCategoriesVM, value, () => ExploreCategoriesVM);
      }
    }

		public ConfigureCategoriesLayers_TreeViewModel ConfigureCategoriesLayersVM
		{
			get
			{
				return this._configureCategoriesLayersVM;
			}

			set
			{
        SetProperty(ref this._configureCategoriesLayersVM, value, () => ConfigureCategoriesLayersVM);
			}
		}

    /// <summary>
    /// Show Category Configuration View when true
    /// </summary>
    public bool ShowConfigureCategoriesView
    {
      get
      {
        return this._showConfigureCategoriesView;
      }

      // Setting this to true while an editor is open closes that editor and disposes its view
      // model.
      set
      {
        SetProperty(ref this._showConfigureCategoriesView, value, () => ShowConfigureCategoriesView);

        // If the open view's DataContext is not an EditCategoryPropertyBaseViewModel, the view
        // stays in place.
        if (value && this._editCategoryPropertyView != null)
        {
          var vm = this._editCategoryPropertyView.DataContext as EditCategoryPropertyBaseViewModel;
          if (vm != null)
          {
            // The view is cleared before Dispose so that its setter first unhooks the
            // PropertyChanged forwarding.
            this.EditCategoryPropertyView = null;
            vm.Dispose();
          }
        }
      }
    }
    
    /// <summary>
    /// The Show methods set the parent link, wrap the view model in its view and then hide the
    /// configuration view. The view is assigned first, so the editor is already in place when the
    /// configuration view is hidden.
    /// </summary>
    public void ShowEditCategoryIcons(ref EditCategoryIconsViewModel editIconsViewModel)
    {
      editIconsViewModel.ParentVM = this;
      EditCategoryPropertyView = new EditCategoryIconsView(ref editIconsViewModel);
      // Hiding the configuration view last means the setter's dispose branch, which runs only for
      // true, does not run.
      ShowConfigureCategoriesView = false;
    }

    public void ShowEditCategoryExpression(ref EditCategoryExpressionViewModel editExpressionViewModel)
    {
      editExpressionViewModel.ParentVM = this;
      EditCategoryPropertyView = new EditCategoryExpressionView(ref editExpressionViewModel);
      ShowConfigureCategoriesView = false;
    }

    public void ShowEditCategoryFieldMappings(ref EditCategoryFieldMappingsViewModel editFieldMappingsViewModel)
    {
      editFieldMappingsViewModel.ParentVM = this;
      EditCategoryPropertyView = new EditCategoryFieldMappingsView(ref editFieldMappingsViewModel);
      ShowConfigureCategoriesView = false;
    }

    public void ShowEditCategorySearchFields(ref EditCategorySearchFieldsViewModel editSearchFieldsViewModel)
    {
      editSearchFieldsViewModel.ParentVM = this;
      EditCategoryPropertyView = new EditCategorySearchFieldsView(ref editSearchFieldsViewModel);
      ShowConfigureCategoriesView = false;
    }

    public void ShowEditCategorySuggestionTemplate(ref EditCategorySuggestionTemplateViewModel editSuggestionTemplateViewModel)
    {
      editSuggestionTemplateViewModel.ParentVM = this;
      EditCategoryPropertyView = new EditCategorySuggestionTemplateView(ref editSuggestionTemplateViewModel);
      ShowConfigureCategoriesView = false;
    }

    public UserControl EditCategoryPropertyView
    {
      get
      {
        return this._editCategoryPropertyView;
      }
      // The old view model is unhooked before the new view is stored, so at most one editor
      // forwards its changes at a time.
      set
      {
        if (this._editCategoryPropertyView != null)
        {
          var vm = this._editCategoryPropertyView.DataContext as EditCategoryPropertyBaseViewModel;
          if (vm != null)
          {
            vm.PropertyChanged -= EditCategoryPropertyViewModel_PropertyChanged;
          }
        }

        // SetProperty raises the change notification for EditCategoryPropertyView.
        SetProperty(ref _editCategoryPropertyView, value, () => EditCategoryPropertyView);

        // Assigning null only unhooks the previous editor.
        if (value != null)
        {
          var vm = value.DataContext as EditCategoryPropertyBaseViewModel;
          if (vm != null)
          {
            vm.PropertyChanged += EditCategoryPropertyViewModel_PropertyChanged;
          }
        }
      }
    }

    public EditCategoryPropertyBaseViewModel EditCategoryPropertyViewModel
    {
      get
      {
        if (this._editCategoryPropertyView == null)
        {
          return null;
        }

        return this._editCategoryPropertyView.DataContext as EditCategoryPropertyBaseViewModel;
      }
    }

    /// <summary>
    /// Raises the editor's change on this pane with the same property name, so bindings to this
    /// dock pane see editor updates.
    /// </summary>
    private void EditCategoryPropertyViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      NotifyPropertyChanged(e);
    }


    public string Title
    {
      get { return _title; }
      set { SetProperty(ref _title, value, () => Title); }
    }

    public string Subtitle
    {
      get { return _subtitle; }
      set { SetProperty(ref _subtitle, value, () => Subtitle); }
    }

    public string UnsavedEditsMessage
    {
      get { return _unsavedEditsMessage; }
      set { SetProperty(ref _unsavedEditsMessage, value, () => UnsavedEditsMessage); }
    }


    public string ValidationMessage
    {
      get
      {
        return this._validationMessage;
      }
      set
      {
        SetProperty(ref this._validationMessage, value, () => ValidationMessage);
      }
    }

    public bool ShowErrorLabel
    {
      get
      {
        return this._showErrorLabel;
      }
      set
      {
        SetProperty(ref this._showErrorLabel, value, () => ShowErrorLabel);
      }
    }

    public bool ShowWarningLabel
    {
      get
      {
        return this._showWarningLabel;
      }
      set
      {
        SetProperty(ref this._showWarningLabel, value, () => ShowWarningLabel);
      }
    }
    
    public bool ShowInfoLabel
    {
      get
      {
        return this._showInfoLabel;
      }
      set
      {
        SetProperty(ref this._showInfoLabel, value, () => ShowInfoLabel);
      }
    }

    #endregion

    #region EditCategoryProperty API

    public bool IsDirty
    {
      get { return _isDirty; }
      set { SetProperty(ref _isDirty, value, () => IsDirty); }
    }

    public bool IsValid
    {
      get { return _isValid; }
      set { SetProperty(ref _isValid, value, () => IsValid); }
    }

    /// <summary>
    /// Set by each editor's ValidateRunnable; the expression editor sets it to IsValid &amp;&amp;
    /// IsDirty. OnNavigateBack checks it before saving.
    /// </summary>
    public bool IsRunnable
    {
      get { return _isRunnable; }
      set { SetProperty(ref _isRunnable, value, () => IsRunnable); }
    }

    #endregion

    #region Commands

    public ICommand NavigateBackCommand
    {
      get
      {
        return this._navigateBackCommand;
      }
    }

    public ICommand ApplyChangesCommand
    {
      get
      {
        return this._applyChangesCommand;
      }
    }

    /// <summary>
    /// Returns false when no editor is open, when ExecuteAsync reports failure or when it throws;
    /// the configuration view is shown again only on success.
    /// </summary>
    public async Task<bool> OnApplyCategoryPropertyChanges()
    {
      bool success = false;

      try
      {
        if (this.EditCategoryPropertyViewModel != null)
        {
          success = await this.EditCategoryPropertyViewModel.ExecuteAsync();

          if (success)
          {
            this.ShowConfigureCategoriesView = true;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }

      return success;
    }

    /// <summary>
    /// Returns false, and the editor stays open, only when the user chooses to save and the save
    /// cannot run or fails. In every other case it returns true.
    /// </summary>
    public async Task<bool> OnNavigateBack()
    {
      try
      {
        // Without unsaved edits, or without an open editor, it goes straight back.
        if (this.IsDirty && this.EditCategoryPropertyViewModel != null)
        {
          // Answering No drops the edits and falls through to the configuration view.
          if (await MapUtilities.ShowMessageBox(this.UnsavedEditsMessage, ConfigureCategoriesRes.UnsavedEdits_Title, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
          {
            // Yes saves only when the editor reports it is runnable; for example, a changed but
            // not yet validated expression gives IsRunnable false, so the editor stays open.
            if (this.IsRunnable)
            {
              if (!await this.EditCategoryPropertyViewModel.ExecuteAsync())
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
        }

        // Returning to the configuration view disposes the current editor's view model.
        this.ShowConfigureCategoriesView = true;
      }
      catch (Exception ex)
      {
        // After an exception the method still returns true, but the view is not switched.
        Logger.Error(ex);
      }

      return true;
    }
    #endregion
	}
}
