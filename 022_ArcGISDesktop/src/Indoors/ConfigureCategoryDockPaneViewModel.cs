/*
 * Hosts the Indoors configure-categories dock pane. It builds three child view models for the
 * category tree, the explore view and the layer tree. It switches between that configure view and
 * a single edit view for one category property. Each Show* method links an edit model back to this
 * pane, installs its view and hides the configure view. The edit model then reports Title,
 * messages and the IsDirty, IsValid and IsRunnable flags through the pane, and the pane forwards
 * that model's property changes to its own bindings. Map layer add and remove events are handled
 * one batch at a time under a lock, and each batch ends by publishing at most one follow-up event.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    internal class ConfigureCategoryDockPaneViewModel : DockPane
    {
        /// <summary>
        /// The child view models are created once in CreateViewModels and kept for the pane's
        /// lifetime; Initialize only refreshes their contents.
        /// </summary>
        private CategoriesGroupTreeViewModel _categoriesGroupVM = null;
        private ExploreCategoriesViewModel _exploreCategoriesVM = null;
        private ConfigureCategoriesLayers_TreeViewModel _configureCategoriesLayersVM = null;
        /// <summary>
        /// The current edit-property view. When its DataContext is an
        /// EditCategoryPropertyBaseViewModel, that model is the one Apply, Navigate Back and the
        /// forwarded notifications act on.
        /// </summary>
        private UserControl _editCategoryPropertyView = null;
        /// <summary>
        /// True shows the configure view; false shows _editCategoryPropertyView.
        /// </summary>
        private bool _showConfigureCategoriesView = true;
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

        /// <summary>
        /// Scratch lists that UpdateLayer fills during one layer batch and that are cleared at the
        /// start of the next batch; they are only touched while _layerBatchLock is held.
        /// </summary>
        private List<CategoryLayerInfo> _addLayerInfos = new List<CategoryLayerInfo>();
        private List<string> _removeLayerUris = new List<string>();
        /// <summary>
        /// A single-slot semaphore, so overlapping add and remove events process one batch at a
        /// time, since both share the two lists above.
        /// </summary>
        private readonly SemaphoreSlim _layerBatchLock = new SemaphoreSlim(1, 1);
        private RelayCommand _navigateBackCommand;
        private RelayCommand _applyChangesCommand;

        #region Constructor

        internal ConfigureCategoryDockPaneViewModel()
        {
            // This writes the module-wide configure-category value behind SubPanelIndex, so
            // constructing the pane sets it to 1 for every reader of that value.
            SubPanelIndex = 1;

            // These subscriptions are removed in Disposed; until then the handlers run for every
            // project open and every layer change.
            ProjectOpenedEvent.Subscribe(OnProjectOpened, false);
            LayersRemovedEvent.Subscribe(OnLayerRemoved, false);
            LayersAddedEvent.Subscribe(OnLayerAdded, false);

            // Each command awaits its method inside an async lambda, so the bool result is
            // discarded; only the change to the view state matters here.
            _navigateBackCommand = new RelayCommand(async () => await OnNavigateBack(), true);
            _applyChangesCommand = new RelayCommand(async () => await OnApplyCategoryPropertyChanges(), true);

            // Created in the constructor so the VM properties are set as soon as the pane exists;
            // the null checks let a repeated call keep the same instances.
            CreateViewModels();
        }

        #endregion Constructor

        #region Dockpane

        /// <summary>
        /// Refreshes each child view model in turn; the explore model is also handed this pane.
        /// </summary>
        protected internal void Initialize()
        {
            if (_categoriesGroupVM != null)
            {
                _categoriesGroupVM.InitializeTree();
            }

            if (_exploreCategoriesVM != null)
            {
                _exploreCategoriesVM.InitializeExploreView(this);
            }

            if (_configureCategoriesLayersVM != null)
            {
                _configureCategoriesLayersVM.InitializeTree();
            }
        }

        protected override void OnHidden()
        {
            // reset
            ShowConfigureCategoriesView = true;
            // Operations in the IndoorsCategories undo category are cleared when the pane hides,
            // so none can be undone or redone against a view that is no longer shown.
            if (OperationManager != null)
            {
                OperationManager.ClearUndoCategory(CategoryOperationsRes.IndoorsCategories);
                OperationManager.ClearRedoCategory(CategoryOperationsRes.IndoorsCategories);
            }
            base.OnHidden();
        }

        /// <summary>
        /// Detaches the three event handlers and the forwarding handler on the current edit model;
        /// the disposing argument is not read.
        /// </summary>
        internal void Disposed(bool disposing)
        {
            ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
            LayersRemovedEvent.Unsubscribe(OnLayerRemoved);
            LayersAddedEvent.Unsubscribe(OnLayerAdded);

            if (_editCategoryPropertyView != null)
            {
                EditCategoryPropertyBaseViewModel editLabelVM = _editCategoryPropertyView.DataContext as EditCategoryPropertyBaseViewModel;
                if (editLabelVM != null)
                {
                    editLabelVM.PropertyChanged -= EditCategoryPropertyViewModel_PropertyChanged;
                }
            }
        }

        #endregion Dockpane

        #region Category Operations

        /// <summary>
        /// Routes this pane's undo and redo to the operation manager held by the shared category
        /// manager, so the pane uses the same stacks as every other user of that manager.
        /// </summary>
        public override OperationManager OperationManager
        {
            get
            {
                return CategoryManager.GetCategoryManager().CategoriesOperationManager;
            }
        }

        #endregion Category Operations

        #region MapMember Events

        /// <summary>
        /// Rebuilds the category tree for the newly opened project, passing null and an empty
        /// string.
        /// </summary>
        private async void OnProjectOpened(ProjectEventArgs eventArgs)
        {
            await _categoriesGroupVM.InitializeTreeView(null, "");
        }

        /// <summary>
        /// Copies the event's layers into a list and runs the connect path (disconnect = false);
        /// null args or a null layer collection are ignored.
        /// </summary>
        private async void OnLayerAdded(LayerEventsArgs args)
        {
            if (args == null || args.Layers == null)
            {
                return;
            }
            List<ArcGIS.Desktop.Mapping.Layer> layers = new List<ArcGIS.Desktop.Mapping.Layer>(args.Layers);
            await UpdateDisconnectCategoryState(layers, false);
        }

        /// <summary>
        /// The same as OnLayerAdded, but runs the disconnect path for the removed layers.
        /// </summary>
        private async void OnLayerRemoved(LayerEventsArgs args)
        {
            if (args == null || args.Layers == null)
            {
                return;
            }
            List<ArcGIS.Desktop.Mapping.Layer> layers = new List<ArcGIS.Desktop.Mapping.Layer>(args.Layers);
            await UpdateDisconnectCategoryState(layers, true);
        }

        /// <summary>
        /// Processes one batch of layers: feature layers directly and, inside group layers, every
        /// feature layer of the flattened list; other layer types are skipped. If any UpdateLayer
        /// call asks for a reload, only RanDisconnectCategoriesEvent is published and the collected
        /// lists are ignored. Otherwise the collected infos (add) or URIs (remove) are published.
        /// Example: removing a group of two feature layers whose service calls both return false
        /// publishes one RemoveLayerWithoutCategoriesEvent with both URIs.
        /// </summary>
        private async Task UpdateDisconnectCategoryState(List<ArcGIS.Desktop.Mapping.Layer> layers, bool disconnect)
        {
            // The lock covers the whole batch because the shared lists are cleared, filled and
            // read within the same batch.
            await _layerBatchLock.WaitAsync();
            try
            {
                bool reloadView = false;
                // Cleared for each batch, so results from a previous event are never published
                // again.
                _addLayerInfos.Clear();
                _removeLayerUris.Clear();
                foreach (ArcGIS.Desktop.Mapping.Layer layer in layers)
                {
                    if (layer is FeatureLayer flayer)
                    {
                        // The |= keeps the flag true once any layer needs a reload, while the
                        // remaining layers are still processed.
                        reloadView |= await UpdateLayer(flayer, disconnect);
                    }
                    else if (layer is GroupLayer groupLayer)
                    {
                        foreach (ArcGIS.Desktop.Mapping.Layer flayer1 in groupLayer.GetLayersAsFlattenedList())
                        {
                            if (flayer1 is FeatureLayer)
                            {
                                reloadView |= await UpdateLayer(flayer1 as FeatureLayer, disconnect);
                            }
                        }
                    }
                }

                // The published lists are copies, so clearing the fields for the next batch does
                // not change what subscribers received.
                if (reloadView)
                {
                    RanDisconnectCategoriesEvent.Publish(new EventArgs());
                }
                else if (!disconnect && !_addLayerInfos.IsEmpty())
                {
                    // after removing the category, re-add it
                    AddLayerWithoutCategoriesEvent.Publish(new AddCategoryLayerEventArgs(new List<CategoryLayerInfo>(_addLayerInfos)));
                }
                else if (disconnect && !_removeLayerUris.IsEmpty())
                {
                    // after updating the service, remove the category
                    RemoveLayerWithoutCategoriesEvent.Publish(new RemoveCategoryLayerEventArgs(new List<string>(_removeLayerUris)));
                }
            }
            finally
            {
                // Released in finally so that an exception from a service call cannot leave later
                // batches waiting.
                _layerBatchLock.Release();
            }
        }

        /// <summary>
        /// Returns true when the category service call succeeds, which means the whole view should
        /// reload. On removal every feature layer is sent; on addition only layers whose ShapeType
        /// is mitaDorPoint or mitaDorPolygon are sent, and the others return false with nothing
        /// recorded. When the call returns false, a removal records the URI for deleting the
        /// category later, and an addition records the URI together with its cache index and cached
        /// CategoryLayer.
        /// </summary>
        private async Task<bool> UpdateLayer(FeatureLayer layer, bool disconnect)
        {
            bool reloadView = false;
            if (disconnect || layer.ShapeType == mitaDorType.mitaDorPoint || layer.ShapeType == mitaDorType.mitaDorPolygon)
            {
                if (await ServiceMethods.DisconnectCategories(layer.URI, disconnect))
                {
                    reloadView = true;
                }
                else
                {
                    if (disconnect)
                    {
                        // remember the uri so we can delete the category after the category service has been updated
                        _removeLayerUris.Add(layer.URI);
                    }
                    else
                    {
                        // remember the uri and layer info so we can restore the category
                        int index = IndoorsModule.LayersCache.FindCachedLayerIndex(layer.URI);
                        CategoryLayer cached = IndoorsModule.LayersCache.FindCachedLayer(layer.URI);
                        // Both cache lookups must succeed; a layer missing from LayersCache is
                        // skipped without being recorded.
                        if (index != -1 && cached != null)
                        {
                            _addLayerInfos.Add(new CategoryLayerInfo(layer.URI, index, cached));
                        }
                    }
                }
            }
            return reloadView;
        }

        #endregion MapMember Events

        #region Create ViewModels

        private void CreateViewModels()
        {
            if (_categoriesGroupVM == null)
            {
                _categoriesGroupVM = new CategoriesGroupTreeViewModel();
            }

            if (_exploreCategoriesVM == null)
            {
                _exploreCategoriesVM = new ExploreCategoriesViewModel(this);
            }

            if (_configureCategoriesLayersVM == null)
            {
                _configureCategoriesLayersVM = new ConfigureCategoriesLayers_TreeViewModel();
            }
        }

        #endregion Create ViewModels

        #region ViewModel Items

        // used by Configure Categories to determine the view
        public int SubPanelIndex
        {
            get
            {
                // Backed by the static IndoorsModule.currentConfigureCategory, so every pane
                // instance reads and writes the same value; the int is cast to and from
                // ConfigureCategoryType.
                return (int) IndoorsModule.currentConfigureCategory;
            }
            set
            {
                IndoorsModule.currentConfigureCategory = (IndoorsModule.ConfigureCategoryType) value;
                // The notification is raised on every set, even when the value is unchanged.
                NotifyPropertyChanged("SubPanelIndex");
            }
        }

        public CategoriesGroupTreeViewModel CategoriesGroupVM
        {
            get
            {
                return _categoriesGroupVM;
            }
            set
            {
                SetProperty(ref _categoriesGroupVM, value, () => CategoriesGroupVM);
            }
        }

        public ExploreCategoriesViewModel ExploreCategoriesVM
        {
            get
            {
                return _exploreCategoriesVM;
            }
            set
            {
                SetProperty(ref _exploreCategoriesVM, value, () => ExploreCategoriesVM);
            }
        }

        public ConfigureCategoriesLayers_TreeViewModel ConfigureCategoriesLayersVM
        {
            get
            {
                return _configureCategoriesLayersVM;
            }
            set
            {
                SetProperty(ref _configureCategoriesLayersVM, value, () => ConfigureCategoriesLayersVM);
            }
        }

        /// <summary>
        /// Setting true returns to the configure view and disposes the active edit model, dropping
        /// its view. Setting false only changes the flag, so the Show* methods install
        /// EditCategoryPropertyView first.
        /// </summary>
        public bool ShowConfigureCategoriesView
        {
            get
            {
                return _showConfigureCategoriesView;
            }

            set
            {
                SetProperty(ref _showConfigureCategoriesView, value, () => ShowConfigureCategoriesView);
                // The view is dropped only when its DataContext is an
                // EditCategoryPropertyBaseViewModel. The field is written directly, so no
                // EditCategoryPropertyView notification is raised.
                if (value && _editCategoryPropertyView != null)
                {
                    EditCategoryPropertyBaseViewModel editLabelVM = _editCategoryPropertyView.DataContext as EditCategoryPropertyBaseViewModel;
                    if (editLabelVM != null)
                    {
                        editLabelVM.Dispose();
                        _editCategoryPropertyView = null;
                    }
                }
            }
        }

        /// <summary>
        /// Each Show* method follows the same order: point the edit model at this pane, build the
        /// view around it (the ref parameter goes straight to the view), install it so its changes
        /// are forwarded, then hide the configure view.
        /// </summary>
        public void ShowEditCategoryIcons(ref EditCategoryIconsViewModel editIconsViewModel)
        {
            editIconsViewModel.ParentVM = this;
            // Installing through the property rather than the field attaches the property-changed
            // forwarding.
            EditCategoryPropertyView = new EditCategoryIconsView(ref editIconsViewModel);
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

        /// <summary>
        /// Swapping the view moves the forwarding handler from the old edit model to the new one,
        /// so only the current model's changes reach the pane; assigning null just detaches the old
        /// handler.
        /// </summary>
        public UserControl EditCategoryPropertyView
        {
            get
            {
                return _editCategoryPropertyView;
            }
            set
            {
                if (_editCategoryPropertyView != null)
                {
                    EditCategoryPropertyBaseViewModel editLabelVM = _editCategoryPropertyView.DataContext as EditCategoryPropertyBaseViewModel;
                    if (editLabelVM != null)
                    {
                        editLabelVM.PropertyChanged -= EditCategoryPropertyViewModel_PropertyChanged;
                    }
                }

                SetProperty(ref _editCategoryPropertyView, value, () => EditCategoryPropertyView);

                if (value != null)
                {
                    EditCategoryPropertyBaseViewModel editLabelVM = value.DataContext as EditCategoryPropertyBaseViewModel;
                    if (editLabelVM != null)
                    {
                        editLabelVM.PropertyChanged += EditCategoryPropertyViewModel_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Null when no edit view is installed or its DataContext is not an edit property model; in
        /// that case Apply and Navigate Back skip the edit model.
        /// </summary>
        public EditCategoryPropertyBaseViewModel EditCategoryPropertyViewModel
        {
            get
            {
                if (_editCategoryPropertyView == null)
                {
                    return null;
                }
                return _editCategoryPropertyView.DataContext as EditCategoryPropertyBaseViewModel;
            }
        }

        /// <summary>
        /// Re-raises the edit model's PropertyChanged on the pane with the same property name.
        /// </summary>
        private void EditCategoryPropertyViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // pass it on
            NotifyPropertyChanged(e);
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value, () => Title);
            }
        }

        public string Subtitle
        {
            get
            {
                return _subtitle;
            }
            set
            {
                SetProperty(ref _subtitle, value, () => Subtitle);
            }
        }

        public string UnsavedEditsMessage
        {
            get
            {
                return _unsavedEditsMessage;
            }
            set
            {
                SetProperty(ref _unsavedEditsMessage, value, () => UnsavedEditsMessage);
            }
        }

        public string ValidationMessage
        {
            get
            {
                return _validationMessage;
            }
            set
            {
                SetProperty(ref _validationMessage, value, () => ValidationMessage);
            }
        }

        public bool ShowErrorLabel
        {
            get
            {
                return _showErrorLabel;
            }
            set
            {
                SetProperty(ref _showErrorLabel, value, () => ShowErrorLabel);
            }
        }

        public bool ShowWarningLabel
        {
            get
            {
                return _showWarningLabel;
            }
            set
            {
                SetProperty(ref _showWarningLabel, value, () => ShowWarningLabel);
            }
        }

        public bool ShowInfoLabel
        {
            get
            {
                return _showInfoLabel;
            }
            set
            {
                SetProperty(ref _showInfoLabel, value, () => ShowInfoLabel);
            }
        }

        // dirty indicates the user has changed something and so we should ask if they would like to apply changes on navigate away
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                SetProperty(ref _isDirty, value, () => IsDirty);
            }
        }

        /// <summary>
        /// Written by the active edit model's ValidateRunnable, which also sets IsRunnable to
        /// IsValid &amp;&amp; IsDirty; Navigate Back only saves when IsRunnable is true.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value, () => IsValid); }
        }

        public bool IsRunnable
        {
            get { return _isRunnable; }
            set { SetProperty(ref _isRunnable, value, () => IsRunnable); }
        }

        public ICommand NavigateBackCommand
        {
            get { return _navigateBackCommand; }
        }

        public ICommand ApplyChangesCommand
        {
            get { return _applyChangesCommand; }
        }

        /// <summary>
        /// Runs the active edit model's save, and only a true result returns to the configure view.
        /// With no edit model it returns false; any exception is logged and also returns false,
        /// which leaves the edit view open.
        /// </summary>
        public async Task<bool> OnApplyCategoryPropertyChanges()
        {
            bool success = false;
            try
            {
                if (EditCategoryPropertyViewModel != null)
                {
                    success = await EditCategoryPropertyViewModel.ExecuteAsync();
                    if (success) // navigate back
                    {
                        ShowConfigureCategoriesView = true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return success;
        }

        /// <summary>
        /// Returns false to keep the edit view open and true once the view has switched back. With
        /// no unsaved edits or no edit model it goes straight back. On Yes the edits are saved
        /// first, and the view stays open if they are not runnable or the save fails; on No they
        /// are discarded. Example: dirty but invalid edits answered Yes return false without
        /// calling ExecuteAsync.
        /// </summary>
        public async Task<bool> OnNavigateBack()
        {
            try
            {
                if (IsDirty && EditCategoryPropertyViewModel != null)
                {
                    MessageBoxResult result = await MapUtilities.ShowMessageBox(UnsavedEditsMessage,
                                                                                ConfigureCategoriesRes.UnsavedEdits_Title,
                                                                                MessageBoxButton.YesNo,
                                                                                MessageBoxImage.Warning);
                    if (result == MessageBoxResult.Yes)
                    {
                        if (IsRunnable)
                        {
                            if (!await EditCategoryPropertyViewModel.ExecuteAsync())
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
                ShowConfigureCategoriesView = true;
            }
            catch (Exception e)
            {
                // An exception is logged, and the method still returns true whether or not the
                // view switched.
                Logger.Error(e);
            }
            return true;
        }

        #endregion ViewModel Items
    }
}
