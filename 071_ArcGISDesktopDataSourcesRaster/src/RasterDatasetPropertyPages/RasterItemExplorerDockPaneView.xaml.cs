/*
 * Drives a dock pane that shows two pages for one raster layer: an item selector on tab 0 and an
 * item inspector on tab 1. InitializeFromLayerAsync clears the previous state and watches the
 * layer and its map so the title can follow name changes. It then reads the current selection and
 * the service's allowed fields, hands both to each page, and picks a starting tab. Changing tabs
 * deactivates the old page and activates the new one, and showing the inspector refreshes it from
 * the selector's filtered set. Map, layer and project events hide the visible pane once its layer
 * or owning map goes away.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Events;
using System.Linq;
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping.Events;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
	/// <summary>
	/// Interaction logic for RasterItemExplorerDockPaneView.xaml
	/// </summary>
	internal partial class RasterItemExplorerDockPaneView : UserControl
	{
		public RasterItemExplorerDockPaneView()
		{
			InitializeComponent();
		}
	}

	internal class RasterItemExplorerDockPaneViewModel : DockPane
	{
        #region Private Fields

        /// <summary>
        /// Starts true, so pages are told they are not visible until OnShow reports that the pane
        /// is visible.
        /// </summary>
        public bool IsHidden { get; private set; } = true;

        /// <summary>
        /// -1 means no tab is chosen yet, so the first assignment of 0 or 1 always differs and runs
        /// the page switch in the setter.
        /// </summary>
        private int _activePageTabIndex = -1;

        private string _title = string.Empty;
        private HybridLayerWrapper _layer;
        private MapViewInternal _ownerMapView;
        private IReadOnlyList<int> _selectedOIDs;
        private IReadOnlyList<string> _allowedFields;
        /// <summary>
        /// Both pages are created here, and InitializeAsync casts the selector to
        /// RasterItemSelectorViewModel to hook its event, so this field must keep holding that
        /// type.
        /// </summary>
        private IRasterItemExplorerPage _itemSelectorVM = new RasterItemSelectorViewModel();
        private IRasterItemExplorerPage _itemInspectorVM = new RasterItemInspectorViewModel();

        #endregion Private Fields

        #region Constructors

        public RasterItemExplorerDockPaneViewModel()
		{
			this.PageTabs = new List<PanelHeader>()
			{
				new PanelHeader { Text = RasterResources.SelectRasterItems },
				new PanelHeader { Text = RasterResources.InspectRasterItems }
			};
		}

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// The global event handlers subscribed here ignore events while the pane is not visible.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			MapClosedEvent.Subscribe(this.OnMapClosed, false);
			MapRemovedEvent.Subscribe(this.OnMapRemoved, false);
			LayersRemovedEvent.Subscribe(this.OnLayerRemoved, false);
            ProjectClosingEvent.Subscribe(this.OnProjectClosing, false);
            (_itemSelectorVM as RasterItemSelectorViewModel).InspectRasterItemsEvent += InvokePage;

            await _itemSelectorVM.InitializeAsync();
            await _itemInspectorVM.InitializeAsync();
            await base.InitializeAsync();
		}

		protected override async Task UninitializeAsync()
		{
            MapClosedEvent.Unsubscribe(this.OnMapClosed);
            MapRemovedEvent.Unsubscribe(this.OnMapRemoved);
            LayersRemovedEvent.Unsubscribe(this.OnLayerRemoved);
            ProjectClosingEvent.Unsubscribe(this.OnProjectClosing);
            (_itemSelectorVM as RasterItemSelectorViewModel).InspectRasterItemsEvent -= InvokePage;
            // Reset runs before the pages uninitialize, so the layer and map PropertyChanged
            // handlers are removed first.
            this.Reset();

            await _itemSelectorVM.UninitializeAsync();
            await _itemInspectorVM.UninitializeAsync();
            await base.UninitializeAsync();
		}

        protected override void OnHidden()
        {
            // Reset drops the layer, selection and field list, so a later InitializeFromLayerAsync
            // call must supply them again; the title is kept.
            IsHidden = true;
            this.Reset();

            ActivePage?.OnHidden();
            base.OnHidden();
        }

        protected override void OnShow(bool isVisible)
        {
            IsHidden = !isVisible;
            ActivePage?.OnShow(isVisible);
            base.OnShow(isVisible);
        }

        #endregion Overrides

        #region Public API

        /// <summary>
        /// Reset runs first to unhook the previous layer's handlers, so they do not pile up when
        /// the pane is reused for another layer.
        /// </summary>
        public async Task InitializeFromLayerAsync(HybridLayerWrapper layer)
        {
            this.Reset();
            this.SetTitle(layer);

            // The active map view is taken as the owner; OnMapClosed and OnMapRemoved compare
            // against it to decide when to hide.
            _ownerMapView = DataSourcesRasterModule.MappingInternal.ActiveMapView;
            _layer = layer;
            _layer.TheLayer.PropertyChanged += OnMapOrLayerPropertyChanged;
            _layer.TheLayer.Map.PropertyChanged += OnMapOrLayerPropertyChanged;
            _selectedOIDs = await GetSelectionAsync();

            // Layers that are not image service layers keep an empty field list string. Otherwise
            // a value such as "NAME,DATE" becomes OBJECTID, NAME, DATE once OBJECTID is put first.
            string allowedFieldsStr = string.Empty;
            if (_layer.ImageLayer is IInternalImageServiceLayer imageServiceLayer)
            {
                var cim = await imageServiceLayer.GetImageServiceInfoAsync();
                if (cim != null)
                {
                    allowedFieldsStr = cim.GetValue("ALLOWED_FIELDS") as string ?? string.Empty;
                }
            }

            var fields = allowedFieldsStr.Split(',').ToList();
            if (!fields.Contains("OBJECTID"))
            {
                fields.Insert(0, "OBJECTID"); // Always include the OBJECTID
            }
            _allowedFields = fields.AsReadOnly();

            if (_itemSelectorVM != null)
            {
                await _itemSelectorVM.UpdateAsync(_layer, _allowedFields, _selectedOIDs, !IsHidden);
            }
            if (_itemInspectorVM != null)
            {
                await _itemInspectorVM.UpdateAsync(_layer, _allowedFields, _selectedOIDs, !IsHidden);
            }

            // The inspector tab (1) opens unless HasSelection is false; only false opens the
            // selector tab (0).
            ActivePageTabIndex = layer.HasSelection != false ? 1 : 0;
        }

        #endregion Public API

        #region Binding Properties

        public string Title
        {
            get => _title;
            private set => SetProperty(ref _title, value, () => Title);
        }

        public List<PanelHeader> PageTabs { get; private set; }

        public IRasterItemExplorerPage ActivePage { get; private set; }

        public int ActivePageTabIndex
        {
            get => _activePageTabIndex;
            set
            {
                // SetProperty returns false when the value is unchanged, so choosing the same tab
                // again neither deactivates, refreshes nor reactivates anything.
                if (!SetProperty(ref _activePageTabIndex, value, () => ActivePageTabIndex))
                {
                    return;
                }

                ActivePage?.DeactivateAsync();

                if (!IsHidden && _activePageTabIndex == 1 && _itemSelectorVM != null)
                {
                    // Refresh inspector VM based on selector VM each time inspector tab shown
                    var filteredSet = _itemSelectorVM.GetFilteredSet();
                    // The inspector gets the selector's filtered set here, not the map selection
                    // read in InitializeFromLayerAsync.
                    _itemInspectorVM.UpdateAsync(_layer, _allowedFields, filteredSet, !IsHidden);
                }

                // Any index other than 0 selects the inspector page.
                ActivePage = (_activePageTabIndex == 0) ? _itemSelectorVM : _itemInspectorVM;
                ActivePage?.ActivateAsync();
                NotifyPropertyChanged("ActivePage");
            }
        }

        /// <summary>
        /// Handles the selector's InspectRasterItemsEvent. It writes the backing field directly, so
        /// the setter's logic is skipped: the inspector is refreshed only when it reports an
        /// invalid selection set, and then it is moved to itemId. If pageIndex equals the current
        /// tab, nothing happens and itemId is not applied.
        /// </summary>
        private void InvokePage(int pageIndex, int itemId)
        {
            if (!SetProperty(ref _activePageTabIndex, pageIndex, () => ActivePageTabIndex))
            {
                return;
            }

            if (ActivePage != null)
            {
                ActivePage.DeactivateAsync();
                ActivePage = (_activePageTabIndex == 0) ? _itemSelectorVM : _itemInspectorVM;
                if (ActivePage is RasterItemInspectorViewModel inspectorVM)
                {
                    if (!inspectorVM.IsValidSelectionSet)
                    {
                        var filteredSet = _itemSelectorVM.GetFilteredSet();
                        _itemInspectorVM.UpdateAsync(_layer, _allowedFields, filteredSet, !IsHidden);
                    }
                    inspectorVM.CurrentItemID = itemId;
                }

                ActivePage.ActivateAsync();
                NotifyPropertyChanged("ActivePage");
            }
        }
        #endregion Binding Properties

        #region Private Methods

        /// <summary>
        /// Unhooks the name handlers from the current layer and its map, then clears the per-layer
        /// data; Title, the tab index and the pages are left as they are.
        /// </summary>
        private void Reset()
        {
			if (_layer != null)
			{
                _layer.TheLayer.PropertyChanged -= this.OnMapOrLayerPropertyChanged;
                _layer.TheLayer.Map.PropertyChanged -= this.OnMapOrLayerPropertyChanged;
			}
            _layer = null;
            _selectedOIDs = null;
            _allowedFields = null;
        }

        /// <summary>
        /// Returns the selected object IDs as ints, or null when reading fails or the layer is
        /// neither a FeatureLayer nor an ImageServiceLayer.
        /// </summary>
        private async Task<IReadOnlyList<int>> GetSelectionAsync()
		{
            IReadOnlyList<int> selectedOIDs = null;

            if (_layer.FeatureLayer is FeatureLayer)
			{
                // GetSelection runs inside QueuedTask.Run because ArcGIS Pro requires layer
                // selection access on its main CIM thread.
                selectedOIDs = await QueuedTask.Run(() =>
                {
                    using (var selection = (_layer.FeatureLayer as FeatureLayer).GetSelection())
					{
                        try
                        {
                            return selection.GetObjectIDs().Select(i => (int)i).ToList();
                        }
                        catch (Exception ex)
                        {
                            // Exceptions are reported and swallowed, and the lambda then returns
                            // null as the selection.
                            DataSourcesRasterUtils.ProcessException("RasterItemExplorerDockPaneViewModel", "GetSelectionAsync", ex);
                        }

                        return null;
                    }
                });

            }
            else if (_layer.FeatureLayer is ImageServiceLayer)
			{
                // Image service layers supply their catalog selection through the internal
                // interface instead of a Selection object.
                var selectionArray = await (_layer.FeatureLayer as IInternalImageServiceLayer).GetCatalogSelectionAsync();

                if (selectionArray != null)
                {
                    selectedOIDs = selectionArray.Select(i => (int)i).ToList();
                }
            }

            return selectedOIDs;
        }

		void OnMapOrLayerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// nameof yields "Name", so a rename of either the layer or the map refreshes the
			// title, since both appear in it.
			if (e.PropertyName == nameof(_layer.TheLayer.Name))
			{
                this.SetTitle(_layer);
            }
        }

		private void OnMapClosed(MapClosedEventArgs e)
		{
			// Events are ignored while the pane is hidden.
			if (!IsVisible)
			{
				return;
			}

			//Auto-hide the dockpane if the owner map is successfully closed
			if (_ownerMapView == null || (e.MapPane != null && e.MapPane.MapView == _ownerMapView.ToMapView()))
			{
				// The pane also hides when no owner map view was recorded.
				Hide();
			}
		}

		private void OnMapRemoved(MapRemovedEventArgs e)
		{
			if (!IsVisible)
			{
				return;
			}

			//Auto-hide the dockpane if the owner map is successfully removed
			if (_ownerMapView == null || e.MapPath == _ownerMapView.MapURI)
			{
				// The removed map is matched by comparing its path with the owner view's map URI;
				// with no owner view recorded, any map removal hides the pane.
				Hide();
			}
		}

		private void OnLayerRemoved(LayerEventsArgs e)
		{
			if (!IsVisible)
			{
				return;
			}

			//Auto-hide the dockpane if the target layer is removed
			if (_layer == null || _layer.TheLayer == null || e.Layers == null)
			{
				// With no tracked layer or no removed-layer list, the pane hides without checking
				// which layers were removed.
				Hide();
				return;
			}

			// Layers are matched by reference against the tracked layer.
			foreach (var layer in e.Layers)
			{
				if (layer == _layer.TheLayer)
				{
					Hide();
					break;
				}
			}
		}

		private Task OnProjectClosing(ProjectClosingEventArgs arg)
		{
            if (IsVisible)
			{
				Hide();
			}

			// The subscription needs a Task, and hiding is synchronous, so a completed task is
			// returned.
			return Task.FromResult(0);
		}

        private void SetTitle(HybridLayerWrapper layer)
        {
            // Builds the title as "map name : layer name", for example "Map1 : DEM"; a null layer
            // gives an empty title.
            this.Title = layer != null ? $"{layer.TheLayer.Map.Name} : {layer.TheLayer.Name}" : string.Empty;
        }

        #endregion Private Methods
    }
}
