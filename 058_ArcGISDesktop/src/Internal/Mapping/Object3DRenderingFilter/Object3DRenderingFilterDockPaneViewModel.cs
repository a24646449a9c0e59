/*
 * Drives the dock pane that edits the active 3D object rendering filter of the single selected
 * layer in the active table of contents. On initialization it subscribes to selection, map view,
 * map member and filter-change events, and each handler can rebuild the pane through
 * InitializeViewModelAsync. That rebuild checks the selection, finds the filter and hands it to a
 * fresh Object3DRenderingFilterViewModel. _selectedLayer and _filter hold what the latest rebuild
 * found, and when a check fails, ErrorMessage and HasError replace the editor and the caption
 * returns to its default.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Utils;
using static ArcGIS.Desktop.Internal.Mapping.ManagerBookmarks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Model;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter
{
	internal class Object3DRenderingFilterDockPaneViewModel : DockPane
	{
		/// <summary>
		/// Cached pane found by GetInstance; it stays null, and is looked up again on each call,
		/// until the dock pane manager returns a pane of this type.
		/// </summary>
		private static Object3DRenderingFilterDockPaneViewModel _instance = null;

		private string _captionOverride;
		private bool _eventsAttached;
		private bool _hasError;
		private string _headerText;
		private string _errorMessage;

		/// <summary>
		/// The filter-capable layer or ancestor that passed VerifyLayerSelection; null after any
		/// failed check.
		/// </summary>
		private Layer _selectedLayer;
		private Object3DRenderingFilterViewModel _Object3DRenderingFilterViewModel;

		private CIMObject3DRenderingFilter _filter;

		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();

			// AttachToEvents ignores repeated calls, so this stays paired with the detach in
			// UninitializeAsync.
			AttachToEvents(true);

			await InitializeViewModelAsync();
		}

		protected override async Task UninitializeAsync()
		{
			await base.UninitializeAsync();

			AttachToEvents(false);
		}

		public static Object3DRenderingFilterDockPaneViewModel GetInstance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FrameworkApplication.DockPaneManager.Find("esri_mapping_buildingSceneLayerObject3DRenderingFilterDockPane") as Object3DRenderingFilterDockPaneViewModel;
				}
				return _instance;
			}
		}

		/// <summary>
		/// Rebuilds from the current selection by choosing the filter whose ID equals the layer's
		/// active filter ID. If the selection check failed, _selectedLayer is null, the lookup
		/// yields null, and InitializeViewModelImplAsync keeps the error message.
		/// </summary>
		public Task InitializeViewModelAsync()
		{
			HasError = false;
			ErrorMessage = null;

			VerifyLayerSelection();

			_filter = null;
			var internalObject3DRenderingFilter = _selectedLayer?.SelfAndAncestors?.OfType<IInternalObject3DRenderingFilter>()?.FirstOrDefault();
			if (internalObject3DRenderingFilter != null)
			{
				var id = internalObject3DRenderingFilter.GetActiveFilterID();
				var filters = internalObject3DRenderingFilter.GetFilters();
				_filter = filters?.FirstOrDefault(p => p.ID == id);
			}

			return InitializeViewModelImplAsync(_filter);
		}

		/// <summary>
		/// Rebuilds for a given filter, for example a freshly duplicated one, but the selection
		/// must still pass VerifyLayerSelection; a null filter leads to the no-filter message.
		/// </summary>
		public Task InitializeViewModelAsync(CIMObject3DRenderingFilter filter)
		{
			_filter = filter;
			HasError = false;
			ErrorMessage = null;

			VerifyLayerSelection();

			return InitializeViewModelImplAsync(filter);
		}

		private async Task InitializeViewModelImplAsync(CIMObject3DRenderingFilter filter)
		{
			try
			{
				// A message left by VerifyLayerSelection ends the build here; the finally block
				// turns it into the error state.
				if (!String.IsNullOrEmpty(ErrorMessage))
					return;

				if (filter == null)
				{
					ErrorMessage = Object3DRenderingFilterRes.NoFilterSelected;
					return;
				}

				HeaderText = _selectedLayer.Name;
				Caption = string.Format(Object3DRenderingFilterRes.DockPaneCaptionHyphen, _selectedLayer.Name);

				ISummaryStatisticsInterop[] summaryStatistics = null;
				Fields commonFields = null;
				// Statistics and common fields are read inside QueuedTask.Run, and the new view
				// model is built only after that await.
				var internalObject3DRenderingFilter = _selectedLayer.SelfAndAncestors.OfType<IInternalObject3DRenderingFilter>().FirstOrDefault();
				if (internalObject3DRenderingFilter != null)
				{
					await QueuedTask.Run(() =>
					{
						summaryStatistics = internalObject3DRenderingFilter.GetSummaryStatistics();
						commonFields = internalObject3DRenderingFilter.GetCommonFields();
					});
				}

				Object3DRenderingFilterViewModel = new Object3DRenderingFilterViewModel(_selectedLayer, summaryStatistics, commonFields);
				Object3DRenderingFilterViewModel.InitializeViewModel(filter);
			}
			finally
			{
				// Also runs after an early return, so any non-empty message sets HasError. This
				// covers the missing-statistics case, where VerifyLayerSelection sets only the
				// message.
				if (!String.IsNullOrEmpty(ErrorMessage))
				{
					HasError = true;
					HeaderText = null;
					Caption = Object3DRenderingFilterRes.DockPaneCaption;
				}
			}
		}

		private void AttachToEvents(bool attach)
		{
			// Returns when the requested state already holds, so handlers are never added or
			// removed twice.
			if ((attach && _eventsAttached) || (!attach && !_eventsAttached))
				return;

			_eventsAttached = attach;

			if (attach)
			{
				MappingModule.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayers_CollectionChanged;
				ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
				MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged, false);
				BuildingRenderingFiltersChangedEvents.Subscribe(LayerObject3DRenderingFiltersChanged, false);
			}
			else
			{
				MappingModule.ActiveTOC.SelectedLayers.CollectionChanged -= SelectedLayers_CollectionChanged;
				ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
				MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);
				BuildingRenderingFiltersChangedEvents.Unsubscribe(LayerObject3DRenderingFiltersChanged);
			}
		}

		/// <summary>
		/// Checks run in this order: exactly one selected layer; it or an ancestor supports
		/// rendering filters; statistics exist; and for a building scene layer, no feature scene
		/// sublayer is visible. Each failure sets ErrorMessage and leaves _selectedLayer null.
		/// </summary>
		private void VerifyLayerSelection()
		{
			var selectedLayers = MappingModule.ActiveTOC?.SelectedLayers;
			_selectedLayer = null;
			ErrorMessage = null;

			if (selectedLayers == null || selectedLayers.Count == 0)
			{
				HasError = true;
				ErrorMessage = Object3DRenderingFilterRes.NoLayerSelected;
				return;
			}

			if (selectedLayers.Count > 1)
			{
				HasError = true;
				ErrorMessage = Object3DRenderingFilterRes.MultipleLayersSelected;
				return;
			}

			var renderingFilteredLayer = selectedLayers.First().SelfAndAncestors.OfType<IInternalObject3DRenderingFilter>().FirstOrDefault();
			if (renderingFilteredLayer == null)
			{
				ErrorMessage = Object3DRenderingFilterRes.LayerDoesNotSupportObject3DRenderingFilters;
				HasError = true;
				return;
			}

            if (!renderingFilteredLayer.HasSummaryStatistics())
            {
                ErrorMessage = Object3DRenderingFilterRes.MissingStatisticsFilterNA;
                return;
			}

            if (renderingFilteredLayer is BuildingSceneLayer buildingSceneLayer)
            {
				if (buildingSceneLayer.Layers.OfType<FeatureSceneLayer>().Any(p => p.IsVisible))
				{
					HasError = true;
					ErrorMessage = Object3DRenderingFilterRes.SelectFullModel;
					return;
				}
			}

			_selectedLayer = renderingFilteredLayer as Layer;
		}

		/// <summary>
		/// Returns false only when one layer is selected and its nearest filter-capable self or
		/// ancestor is the stored layer. Example: after an error the stored layer is null, and a
		/// single selected layer without filter support also yields null, so no rebuild happens.
		/// </summary>
		private bool SelectedLayerChanged()
		{
			var selectedLayers = MappingModule.ActiveTOC?.SelectedLayers;
			if (selectedLayers == null || selectedLayers.Count != 1 || _selectedLayer != selectedLayers.First().SelfAndAncestors.OfType<IInternalObject3DRenderingFilter>().FirstOrDefault())
				return true;

			return false;
		}
		private void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (SelectedLayerChanged())
			{
				Util.NonAwaitCall(() => InitializeViewModelAsync());
			}
		}

		private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
		{
			if (MappingModule.ActiveMapView?.Map == null)
				return;

			Util.NonAwaitCall(() => InitializeViewModelAsync());
		}

		private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
		{
			if (obj == null)
				return;

			// A visibility change under a filter-capable parent can change the visible-sublayer
			// check, so this rebuilds even while the pane shows an error.
			if (obj.EventHints.Contains(MapMemberEventHint.Visibility))
			{
				if (obj.MapMembers.OfType<Layer>().Any(p => p.Parent is IInternalObject3DRenderingFilter))
				{
					Utilities.RunOnUIThread(InitializeViewModelAsync);
					return;
				}
			}

			if (HasError)
				return;

			if (!obj.MapMembers.Contains(_selectedLayer))
				return;

			if (obj.EventHints.Contains(MapMemberEventHint.Name))
			{
				HeaderText = _selectedLayer.Name;
			}

			// A data source or connection status change rebuilds the pane, while a name change
			// only refreshes the header.
			if (obj.EventHints.Contains(MapMemberEventHint.DataSource))
			{
				Util.NonAwaitCall(() => InitializeViewModelAsync());
			}
			else if (obj.EventHints.Contains(MapMemberEventHint.ConnectionStatus))
			{
				Util.NonAwaitCall(() => InitializeViewModelAsync());
			}
		}

		private void LayerObject3DRenderingFiltersChanged(BuildingRenderingFiltersChangedEventsArgs obj)
		{
			if (obj.Layer != _selectedLayer)
				return;

			// When the shown filter's ID is absent from the layer's updated filters, the pane
			// rebuilds with no filter and shows the no-filter message.
			if (_filter != null && obj.UpdatedObject3DRenderingFilters.FirstOrDefault(p => p.ID == _filter.ID) == null)
				Util.NonAwaitCall(() => InitializeViewModelAsync((CIMObject3DRenderingFilter)null));
		}

		public void ShowDockingPane()
		{
			// Activates the shared pane instance rather than this object, and does nothing when
			// the pane cannot be found.
			var vsfDockPaneVM = GetInstance;
			if (vsfDockPaneVM == null)
				return;

			vsfDockPaneVM.Activate();
		}

		public string CaptionOverride
		{
			get => _captionOverride;
			set => SetProperty(ref _captionOverride, value, () => CaptionOverride);
		}

		public bool HasError
		{
			get => _hasError;
			set => SetProperty(ref _hasError, value, () => HasError);
		}

		public string HeaderText
		{
			get => _headerText;
			set => SetProperty(ref _headerText, value, () => HeaderText);
		}

		public string ErrorMessage
		{
			get => _errorMessage;
			set => SetProperty(ref _errorMessage, value, () => ErrorMessage);
		}

		public Object3DRenderingFilterViewModel Object3DRenderingFilterViewModel
		{
			get => _Object3DRenderingFilterViewModel;
			set => SetProperty(ref _Object3DRenderingFilterViewModel, value, () => Object3DRenderingFilterViewModel);
		}
	}
}
