/*
 * Drives the symbology dock pane content for a point cloud layer. It offers a gallery of renderer
 * kinds, shows the layer's current renderer through a symbolizer view model, and switches
 * renderers when a gallery item is picked. Picking an item either restores a renderer held by
 * RendererCacheManager or asks Analyst3DModule to create pane content for the item's type, field
 * and transform. ShowPointCloudRenderer and the renderer-changed event both put the layer's live
 * renderer into that cache. View models are kept as pages in a LayerSymbologyPageNavigator, so
 * ShowPreviousPage can return to a parent page. Static event subscriptions made in the constructor
 * are released in Dispose or the finalizer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.Rendering;
using ArcGIS.Desktop.Mapping.Rendering.Symbolizers;
using PointCloudLayerRendererRes = ArcGIS.Desktop.Internal.Mapping.LocalResources.PointCloudLayerRendererRes;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
	internal partial class PointCloudLayerSymbologyContentProvider : ViewModelBase, IDockPaneContentsProvider
	{
		private bool _disposed = false;
		private bool _loading = false;
		/// <summary>
		/// Set when creating or showing a renderer fails; the pane shows DockPaneErrorInfo while it
		/// is true, and each new attempt clears it first.
		/// </summary>
		private bool _dockPaneErrorState = false;
		private string _name = string.Empty;
		private string _dockPaneErrorInfo = string.Empty;
		/// <summary>
		/// Pane caption; Name's setter rebuilds it whenever the name changes.
		/// </summary>
		private string _captionOverride = string.Empty;

		/// <summary>
		/// Layer whose symbology this provider shows. Event handlers compare it by reference, while
		/// CheckOwner compares it by URI.
		/// </summary>
		private Layer _selectedLayer = null;
		/// <summary>
		/// View model currently shown in the pane; null until a renderer has been shown, and
		/// several members return early or report not initialized while it is null.
		/// </summary>
		private SymbolizerViewModelBase _symbolizerBase = null;
		private LayerSymbologyPageNavigator _pageNavigator = null;
		private DataTemplate _contentPropertiesView = null;

		private PointCloudRendererGalleryItem _selectedRendererItem = null;
		/// <summary>
		/// Every gallery item, built once in InitializeRenderItems and keyed by renderer type so a
		/// type can be mapped back to its item.
		/// </summary>
		private ConcurrentDictionary<PointCloudRendererType, PointCloudRendererGalleryItem> _rendererItemsDict = new ConcurrentDictionary<PointCloudRendererType, PointCloudRendererGalleryItem>();
		/// <summary>
		/// Only the items whose renderer can be used on the selected layer;
		/// SetRendererItemsVisibility replaces it with a filtered list.
		/// </summary>
		private List<PointCloudRendererGalleryItem> _rendererItems = new List<PointCloudRendererGalleryItem>();
		public PointCloudLayerSymbologyContentProvider(Layer layer)
		{
			// Starts inactive; the hosting pane is expected to set it, and it decides whether a
			// data connection change refreshes now or only marks the view model stale.
			IsActiveContentProvider = false;

			// Init renderer gallery items
			InitializeRenderItems();
			// Preselects the first value the dictionary enumerates, so the gallery has a selection
			// before any layer renderer is read.
			if (_rendererItemsDict.Count > 0)
				_selectedRendererItem = _rendererItemsDict.Values.ToList()[0];

			RendererCacheManager = new PointCloudRendererCacheManager();

			// Static subscriptions keep this instance reachable from the event hubs until Dispose
			// unsubscribes them.
			LegendClassChangedEvents.Subscribe(OnLegendClassChanged);
			MapMemberPropertiesChangedEvent.Subscribe(OnLayerChanged);
			PointCloudLayerRendererChangedEvents.Subscribe(OnPointCloudLayerRendererChanged);

			// set template
			var view = Application.LoadComponent(new Uri("/ArcGIS.Desktop.Analyst3D;component/Symbology/PointCloudLayerSymbologyView.xaml", UriKind.Relative)) as UserControl;
			// The data template is read from the resources of the loaded view, and the provider
			// exposes it through ContentPropertiesView.
			_contentPropertiesView = view.FindResource("PointCloudLayerSymbologyContentProviderTemplate") as DataTemplate;
			// The layer must be stored before the navigator is built, because the navigator is
			// created for this layer.
			_selectedLayer = layer;

			// Init the page navigator. This should only happen once per page.
			_pageNavigator = new LayerSymbologyPageNavigator(_selectedLayer);
		}

		#region Destructor
		~PointCloudLayerSymbologyContentProvider()
		{
			Dispose(false);
		}
		#endregion

		#region Properties

		public SymbolizerViewModelBase SymbolizerBase
		{
			get { return _symbolizerBase; }
			set
			{
				// The follow-up work runs only when the value actually changes; setting the same
				// view model again does nothing.
				if (SetProperty(ref _symbolizerBase, value, () => SymbolizerBase))
				{
					// A symbol picker view model gets the session settings applied each time it
					// becomes the active page.
					if (_symbolizerBase is SymbolPickerViewModel)
					{
						(_symbolizerBase as SymbolPickerViewModel).ApplySessionSettings();
					}

					if (_symbolizerBase != null)
						Name = _symbolizerBase.Name;
					else
						Name = string.Empty;
					// Both notifications are raised again after SetProperty so bindings on Name
					// and SymbolizerBase update even when Name's own value stayed the same.
					NotifyPropertyChanged(() => Name);
					NotifyPropertyChanged(() => SymbolizerBase);
				}
			}
		}

		public string Name
		{
			get { return _name; }
			set
			{
				if (SetProperty(ref _name, value, () => Name))
				{
					// A null or empty name gives the plain symbology caption; otherwise the name
					// is formatted into the caption resource.
					if (!string.IsNullOrEmpty(Name))
						CaptionOverride = string.Format(SurfaceLayerRendererRes.SymbologyHypen, Name);
					else
						CaptionOverride = SurfaceLayerRendererRes.Symbology;
				}
			}
		}

		public List<PointCloudRendererGalleryItem> RendererItems
		{
			get { return _rendererItems; }
			set
			{
				SetProperty(ref _rendererItems, value, () => RendererItems);
			}
		}

		public PointCloudRendererGalleryItem SelectedRendererItem
		{
			get { return _selectedRendererItem; }
			set
			{
				// The target layer is the TOC's most recently selected layer, not _selectedLayer;
				// when that is not a point cloud layer the new value is ignored and not stored.
				Layer selectedLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
				if (selectedLayer == null || !(selectedLayer is PointCloudLayer))
					return;

				// The selection is stored and announced before the null check, so setting null
				// clears the gallery selection without touching the renderer.
				_selectedRendererItem = value;
				this.NotifyPropertyChanged(() => SelectedRendererItem);

				if (value == null)
					return;

				// Reset dock pane error state
				DockPaneErrorState = false;
				DockPaneErrorInfo = string.Empty;
				if (SymbolizerBase != null)
				{
					SymbolizerBase.DockPaneErrorState = false;
					SymbolizerBase.DockPaneErrorInfo = string.Empty;
				}

				// A renderer cached for this type is reapplied to the layer as it is; otherwise a
				// new renderer is built from the item's default field and transform.
				if (RendererCacheManager.ContainActiveRendererCache(value.RendererType))
				{
					var pcLayer = selectedLayer as PointCloudLayer;
					if (pcLayer == null)
						return;

					var update = RendererCacheManager.UpdateLayerRenderer(pcLayer, value.RendererType, this);
				}
				else
				{
					var create = Analyst3DModule.CreatePointCloudContentInSymbologyDockPane(value.RendererType, value.Field, value.FieldTransformType);
				}
			}
		}

		public bool Loading
		{
			get { return _loading; }
			set { SetProperty(ref _loading, value, () => Loading); }
		}

		public bool DockPaneErrorState
		{
			get { return _dockPaneErrorState; }
			set { SetProperty(ref _dockPaneErrorState, value, () => DockPaneErrorState); }
		}

		public string DockPaneErrorInfo
		{
			get { return _dockPaneErrorInfo; }
			set { SetProperty(ref _dockPaneErrorInfo, value, () => DockPaneErrorInfo); }
		}

		public PointCloudRendererCacheManager RendererCacheManager
		{
			get;
			set;
		}

		#endregion

		/// <summary>
		/// Runs an operation through the operation manager of the symbology dock pane, which keeps
		/// the change in that pane's undo history. If the pane cannot be found, is not a
		/// SymbologyDockPaneContentProvider or has no operation manager, it returns a completed
		/// task and the operation is not run.
		/// </summary>
		public Task DoOperation(ArcGIS.Desktop.Framework.Contracts.Operation operation)
		{
			var dockPane = FrameworkApplication.DockPaneManager.Find("esri_mapping_symbologyDockPane");
			if (dockPane == null)
				return Task.FromResult(0);
			var dp = dockPane as SymbologyDockPaneContentProvider;
			if (dp == null)
				return Task.FromResult(0);
			if (dp.OperationManager == null)
				return Task.FromResult(0);

			return dp.OperationManager.DoAsync(operation);
		}

		/// <summary>
		/// If the symbology contentprovider belongs to the layer
		/// </summary>
		/// <param name="layer"></param>
		/// <returns></returns>
		public bool CheckOwner(Layer layer)
		{
			// Ownership is decided by URI, so a different Layer instance for the same layer still
			// counts as the owner; with no layer held the answer is false.
			if (_selectedLayer == null)
				return false;
			if (_selectedLayer.URI != layer.URI)
				return false;
			return true;
		}

		#region Create dock pane content
		/// <summary>
		/// Replaces the layer's renderer with one of the given type, field and transform, then
		/// rebuilds the pane's view model for it. Loading stays true for the whole call, and any
		/// failure ends in the error state and a trace message, not an exception to the caller.
		/// </summary>
		public async Task CreatePointCloudRendererInSymbologyPane(PointCloudLayer selectedPointCloudLayer, PointCloudRendererType type, string field, PointCloudFieldTransformType fieldTransformType)
		{
			try
			{
				if (selectedPointCloudLayer == null)
					return;

				Loading = true;
				DockPaneErrorState = false;
				DockPaneErrorInfo = string.Empty;

				// Check input parameters
				var selectedLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
				// The map URI and layer URI used to build the renderer come from the TOC's most
				// recently selected layer, not from the parameter.
				if (selectedLayer == null)
					return;

				// Get original renderer
				var oldRenderer = await selectedPointCloudLayer.QueryRenderer();
				if (oldRenderer == null)
					throw new Exception("Query PointCloud Renderer failed : returned null");

				// If renderer type, field and field transform type are unchanged, keep the original renderer
				var oldRendererType = PointCloudLayerUtils.GetRendererType(oldRenderer);
				// For example, switching from a stretch on elevation to a class breaks renderer on
				// elevation changes the type and creates a new renderer, while asking again for
				// the current stretch on elevation keeps the existing one and only rebuilds the
				// view model.
				if (!(oldRendererType == type && string.Compare(oldRenderer.Field, field) == 0) || oldRenderer.FieldTransformType != fieldTransformType)
				{
					// Create new renderer
					var pcRenderer = await Analyst3DModule.InternalCreatePointCloudRendererAsync(Project.Current.GetID(), selectedLayer.Map.URI, selectedLayer.URI, type, field, fieldTransformType, Progressor.None);
					if (pcRenderer == null)
						throw new Exception("CreatePointCloudRenderer failed : Cannot create renderer");

					// The point size algorithm recorded from the first renderer shown is carried
					// over, so point size stays the same across renderer kinds.
					if (RendererCacheManager.SymbolSizeAlgorithm != null)
						pcRenderer.PointSizeAlgorithm = RendererCacheManager.SymbolSizeAlgorithm;

					// Update point cloud layer

					await PointCloudLayerUtils.UpdateLayerRenderer(this, selectedLayer as PointCloudLayer, oldRenderer, pcRenderer);
				}

				// Push renderer content to symbology dock pane, must clear previous renderer page navigator
				// NOTE: 
				//     When structure of the renderer changes, need to clear previous renderer page navigator
				//     CreatePointCloudRendererInSymbologyPane event is invoked by : PCL renderer galleryItems or OnLayerDataConnectionChanged event
				if (_selectedLayer == selectedPointCloudLayer)
					_pageNavigator.ClearPages(RendererTarget.Undefined);
				// The view model is built from the requested type even when the old renderer was
				// kept.
				SymbolizerBase = PointCloudLayerUtils.CreateRendererViewModelFromRendererType(type, selectedPointCloudLayer);
				if (SymbolizerBase == null)
					throw new Exception("CreatePointCloudRendererInSymbologyPane failed : Unsupported renderer type");

				// The layer is recorded only after a view model exists, so a failed attempt leaves
				// the previous layer in place.
				_selectedLayer = selectedPointCloudLayer;

				await SymbolizerBase.InitializeAsync(null);

				// Note: The CreatePointCloudRendererInSymbologyPane event is invoked by two entities: PCL renderer galleryItems and OnLayerDataConnectionChanged event
				//       This will cause the renderer cache fail to reset, so here forcibly clear renderer cache ui state
				_pageNavigator.ClearPages(RendererTarget.Undefined);
				// The new view model becomes the only page for this target, so ShowPreviousPage
				// finds no parent right after a renderer is created.
				_pageNavigator.AddPage(RendererTarget.Undefined, SymbolizerBase);
			}
			catch (Exception ex)
			{
				DockPaneErrorState = true;
				DockPaneErrorInfo = PointCloudLayerRendererRes.ErrorUpdatingRenderer;

				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
			}
			finally
			{
				// Runs on success, on an early return and on failure, so the busy state never
				// stays on.
				Loading = false;
			}
		}

		/// <summary>
		/// Show point cloud layer symbology in layer design page
		/// </summary>
		/// <param name="selectedPointCloudLayer">point cloud layer</param>
		/// <returns>Task</returns>
		public async Task ShowPointCloudRenderer(PointCloudLayer selectedPointCloudLayer)
		{
			// Shows the renderer the layer already has, without changing it, and caches that
			// renderer under its type and display field so that picking the same gallery type
			// later restores it instead of building a new one.
			try
			{
				if (selectedPointCloudLayer == null)
					return;


				Loading = true;
				DockPaneErrorState = false;
				DockPaneErrorInfo = string.Empty;

				// Get point cloud renderer
				var renderer = await selectedPointCloudLayer.QueryRenderer();
				if (renderer == null)
					throw new Exception("ShowPointCloudRenderer failed : QueryRenderer returned null");

				// Check point cloud layer renderer type
				if (selectedPointCloudLayer.RendererType == PointCloudRendererType.UnknownRenderer)
				{
					// A layer whose type is still unknown gets it from its actual renderer,
					// because both the cache key and the view model depend on this type.
					selectedPointCloudLayer.RendererType = PointCloudLayerUtils.GetRendererType(renderer);
				}

				// Add renderer width algorithm at the first time, to ensure PCL symbol size unified
				RendererCacheManager.SymbolSizeAlgorithm = renderer.PointSizeAlgorithm;

				// Cache original renderer
				string displayField = PointCloudLayerUtils.PointCloudRendererFields.FieldTranformToDisplayField(renderer.Field, renderer.FieldTransformType);
				RendererCacheManager.AddRendererCache(selectedPointCloudLayer.RendererType, displayField, renderer);

				// Push renderer content to symbology dock pane, must clear previous renderer page navigator
				// NOTE: 
				//     When structure of the renderer changes, need to clear previous renderer page navigator
				//     CreatePointCloudRendererInSymbologyPane event is invoked by : PCL renderer galleryItems or OnLayerDataConnectionChanged event
				if (_selectedLayer == selectedPointCloudLayer)
					_pageNavigator.ClearPages(RendererTarget.Undefined);

				SymbolizerBase = PointCloudLayerUtils.CreateRendererViewModelFromRendererType(selectedPointCloudLayer.RendererType, selectedPointCloudLayer);
				if (SymbolizerBase == null)
					throw new Exception("ShowPointCloudRenderer failed: Unsupported renderer type");

				_selectedLayer = selectedPointCloudLayer;
				// Unlike CreatePointCloudRendererInSymbologyPane, the page is added before the
				// view model is initialized.
				_pageNavigator.AddPage(RendererTarget.Undefined, SymbolizerBase);

				await SymbolizerBase.InitializeAsync(null);
			}
			catch (Exception ex)
			{
				DockPaneErrorState = true;
				DockPaneErrorInfo = PointCloudLayerRendererRes.ErrorUpdatingRenderer;

				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
			}
			finally
			{
				Loading = false;
			}
		}
		#endregion

		#region SymbolPicker

		/// <summary>
		/// Returns the parent of the active page, or null when there is no layer, no active page,
		/// no parent, or an exception occurs, which is traced and not rethrown.
		/// </summary>
		public SymbolizerViewModelBase GetPreviousPageViewModel()
		{
			try
			{
				if (_selectedLayer == null || _pageNavigator == null)
					return null;

				SymbolizerViewModelBase viewModel = _pageNavigator.GetActivePage(RendererTarget.Undefined);
				if (viewModel == null)
					return null;

				SymbolizerViewModelBase parentViewModel = _pageNavigator.GetParentPage(RendererTarget.Undefined, viewModel);
				if (parentViewModel == null)
					return null;

				return parentViewModel;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
			}
			return null;
		}

		public async Task ShowPreviousPage()
		{
			try
			{
				// Each failed precondition throws only to reach the shared trace in the catch; the
				// caller never sees the exception.
				if (_selectedLayer == null || _pageNavigator == null)
					throw new Exception("SymbologyDockPaneViewModel : ShowPreviousPane failed");

				SymbolizerViewModelBase viewModel = _pageNavigator.GetActivePage(RendererTarget.Undefined);
				if (viewModel == null)
					throw new Exception("SymbologyDockPaneViewModel : ShowPreviousPane failed");

				SymbolizerViewModelBase parentViewModel = _pageNavigator.GetParentPage(RendererTarget.Undefined, viewModel);
				if (parentViewModel == null)
					throw new Exception("SymbologyDockPaneViewModel : ShowPreviousPane failed");

				_pageNavigator.SetActivePage(RendererTarget.Undefined, parentViewModel, false);
				SymbolizerBase = parentViewModel;

				// A parent page visited before keeps its initialized state and is not initialized
				// again.
				if (!SymbolizerBase.ViewModelInitialized)
					await SymbolizerBase.InitializeAsync(null);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
			}
		}
		#endregion

		public async Task ShowSymbologyAdvancedProperties()
		{
			// This provider has no advanced properties, so the call completes at once.
			await Task.FromResult(0);
		}


		/// <summary>
		/// Changes only the gallery highlight: the backing field is written directly, so the
		/// SelectedRendererItem setter, and with it any renderer change, does not run. An unknown
		/// type leaves the selection as it is.
		/// </summary>
		public void SetSelectedRendererItemUI(PointCloudRendererType rendererType)
		{
			PointCloudRendererGalleryItem item = null;
			if (_rendererItemsDict.TryGetValue(rendererType, out item))
			{
				_selectedRendererItem = item;
				NotifyPropertyChanged(() => SelectedRendererItem);
			}
		}

		#region selection changed

		private void OnLegendClassChanged(LegendClassChangedEventArgs obj)
		{
			try
			{
				if (obj == null)
					return;
				// Legend changes for any other layer are ignored; the comparison is by reference.
				if (obj.ParentLayer != _selectedLayer)
					return;

				var pointCloudLayer = _selectedLayer as PointCloudLayer;
				if (pointCloudLayer == null)
					throw new Exception("OnLegendClassChanged : SelectedLayer is not a point cloud layer");

				// The view model is told whether this provider is the active one, so it can decide
				// how much to update.
				SymbolizerBase.LegendUpdated(obj.UpdatedLegend, IsActiveContentProvider);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Symbology dock pane OnLegendClassChanged : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane OnLegendClassChanged : end ---");
			}
		}

		/// <summary>
		/// Refreshes the cache after any point cloud renderer change. The layer comes from the
		/// TOC's most recently selected layer, not from the event arguments, and the cache key uses
		/// that layer's stored RendererType.
		/// </summary>
		private async void OnPointCloudLayerRendererChanged(PointCloudLayerRendererChangedEventArgs obj)
		{
			if (obj == null)
				return;

			PointCloudLayer pcLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as PointCloudLayer;
			if (pcLayer == null)
				return;

			// Update cache : Cache original renderer
			var renderer = await pcLayer.QueryRenderer();
			if (renderer == null)
				return;

			// Add renderer width algorithm at the first time, to ensure PCL symbol size unified
			RendererCacheManager.SymbolSizeAlgorithm = renderer.PointSizeAlgorithm;

			string displayField = PointCloudLayerUtils.PointCloudRendererFields.FieldTranformToDisplayField(renderer.Field, renderer.FieldTransformType);
			RendererCacheManager.AddRendererCache(pcLayer.RendererType, displayField, renderer);
		}

		// Point cloud layer data connection changed, invoked by : add layer, remove layer, change layer connection
		private async void OnLayerDataConnectionChanged(MapMemberPropertiesChangedEventArgs obj)
		{
			// Return when the layer data connection not changed
			if (obj != null && obj.MapMembers.Count() > 0 && obj.EventHints.Contains(MapMemberEventHint.DataConnection) && _symbolizerBase != null)
			{
				if (obj.MapMembers.Contains(_selectedLayer))
				{
					// An inactive provider only marks its view model stale, so Initialized reports
					// false and the next Initialize runs InitializeAsync again; the active
					// provider refreshes right away.
					if (!IsActiveContentProvider)
						SymbolizerBase.ViewModelInitialized = false;
					else
						await SymbolizerBase.Refresh(false);
				}
			}
		}

		/// <summary>
		/// Sends data connection hints to OnLayerDataConnectionChanged and handles name hints here;
		/// one event can carry both.
		/// </summary>
		private void OnLayerChanged(MapMemberPropertiesChangedEventArgs obj)
		{
			if (obj == null)
				return;

			// MapMemberEventHint.DataConnection : point cloud layer data connection changed.
			if (obj.EventHints.Contains(MapMemberEventHint.DataConnection))
				OnLayerDataConnectionChanged(obj);

			// MapMemberEventHint.Name
			if (obj.EventHints.Contains(MapMemberEventHint.Name))
			{
				// Change layer name
				var selectedLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
				if (selectedLayer == null)
					return;

				// The renamed member is matched to the TOC selection by URI, and its name flows
				// through Name into CaptionOverride.
				var mapMember = obj.MapMembers.SingleOrDefault(val => val.URI == selectedLayer.URI);
				if (mapMember == null)
					return;

				Name = mapMember.Name;
				NotifyPropertyChanged(() => Name);
			}
		}

		#endregion

		#region Renderer Types

		private void InitializeRenderItems()
		{
			// Clearing first keeps the dictionary at exactly these four entries if the method runs
			// again, since TryAdd skips existing keys.
			_rendererItemsDict.Clear();

			// Stretch Renderer
			var item = new PointCloudRendererGalleryItem(PointCloudLayerRendererRes.StretchSymbolizerDescription,
				"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RasterRendererStretched32.png",
				PointCloudLayerRendererRes.GroupSymbol,
				PointCloudLayerRendererRes.StretchSymbolizerHeading,
				PointCloudRendererType.StretchRenderer,
				PointCloudLayerUtils.PointCloudRendererFields.Elevation,
				PointCloudFieldTransformType.NoTransformation);
			// SetRendererItemsVisibility recomputes each item's visibility for the selected
			// layer every time it runs.
			item.Visible = Visibility.Visible;
			_rendererItemsDict.TryAdd(PointCloudRendererType.StretchRenderer, item);

			// Class Breaks Renderer
			item = new PointCloudRendererGalleryItem(PointCloudLayerRendererRes.ClassifySymbolizerDescription,
				"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RasterRendererClassified32.png",
				PointCloudLayerRendererRes.GroupSymbol,
				PointCloudLayerRendererRes.ClassifySymbolizerHeading,
				PointCloudRendererType.ClassBreaksRenderer,
				PointCloudLayerUtils.PointCloudRendererFields.Elevation,
				PointCloudFieldTransformType.NoTransformation);
			item.Visible = Visibility.Visible;
			_rendererItemsDict.TryAdd(PointCloudRendererType.ClassBreaksRenderer, item);

			// Unique Value Renderer
			item = new PointCloudRendererGalleryItem(PointCloudLayerRendererRes.UniqueValuesSymbolizerDescription,
				"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RasterRendererUniqueValues32.png",
				PointCloudLayerRendererRes.GroupSymbol,
				PointCloudLayerRendererRes.UniqueValuesSymbolizerHeading,
				PointCloudRendererType.UniqueValueRenderer,
				PointCloudLayerUtils.PointCloudRendererFields.ClassCode,
				PointCloudFieldTransformType.NoTransformation);
			item.Visible = Visibility.Visible;
			_rendererItemsDict.TryAdd(PointCloudRendererType.UniqueValueRenderer, item);

			// RGB Renderer
			item = new PointCloudRendererGalleryItem(PointCloudLayerRendererRes.RGBSymbolizerDescription,
				"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/RasterRendererRGBComposite32.png",
				PointCloudLayerRendererRes.GroupSymbol,
				PointCloudLayerRendererRes.RGBSymbolizerHeading,
				PointCloudRendererType.RGBRenderer,
				PointCloudLayerUtils.PointCloudRendererFields.RGB,
				PointCloudFieldTransformType.NoTransformation);
			item.Visible = Visibility.Visible;
			_rendererItemsDict.TryAdd(PointCloudRendererType.RGBRenderer, item);
		}

		/// <summary>
		/// Asks the module, one renderer type at a time, which fields the selected layer offers,
		/// and shows a gallery item only when its query returned a non-null array. A missing or
		/// broken layer returns early and leaves the previous visibility.
		/// </summary>
		internal async Task SetRendererItemsVisibility()
		{
			var pcLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as PointCloudLayer;
			if (pcLayer == null || pcLayer.ConnectionStatus == ConnectionStatus.Broken)
				return;

			string[] rgbFields = null;
			string[] stretchFields = null;
			string[] classBreaksFields = null;
			string[] uniqueValueFields = null;

			// If one query throws, it and every later query stay null; for example, a failure on
			// class breaks hides class breaks and unique values but keeps RGB and stretch.
			try
			{
				// RGB
				rgbFields = await Analyst3DModule.InternalQueryPointCloudRendererFields(Project.Current.GetID(), pcLayer.URI, PointCloudRendererType.RGBRenderer, Progressor.None);

				// Stretch
				stretchFields = await Analyst3DModule.InternalQueryPointCloudRendererFields(Project.Current.GetID(), pcLayer.URI, PointCloudRendererType.StretchRenderer, Progressor.None);

				// Class Breaks
				classBreaksFields = await Analyst3DModule.InternalQueryPointCloudRendererFields(Project.Current.GetID(), pcLayer.URI, PointCloudRendererType.ClassBreaksRenderer, Progressor.None);

				// Unique Vaule
				uniqueValueFields = await Analyst3DModule.InternalQueryPointCloudRendererFields(Project.Current.GetID(), pcLayer.URI, PointCloudRendererType.UniqueValueRenderer, Progressor.None);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- PCL symbology dock pane SetRendererItemsVisibility : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- PCL symbology dock pane SetRendererItemsVisibility : end ---");
			}
			finally
			{
				// update
				_rendererItemsDict[PointCloudRendererType.RGBRenderer].Visible = rgbFields == null ? Visibility.Collapsed : Visibility.Visible;
				_rendererItemsDict[PointCloudRendererType.StretchRenderer].Visible = stretchFields == null ? Visibility.Collapsed : Visibility.Visible;
				_rendererItemsDict[PointCloudRendererType.ClassBreaksRenderer].Visible = classBreaksFields == null ? Visibility.Collapsed : Visibility.Visible;
				_rendererItemsDict[PointCloudRendererType.UniqueValueRenderer].Visible = uniqueValueFields == null ? Visibility.Collapsed : Visibility.Visible;

				// The old list is emptied before the filtered list replaces it, and SetProperty
				// then announces the new list to the gallery.
				_rendererItems.Clear();
				RendererItems = _rendererItemsDict.Values.ToList().Where(item => item.Visible == Visibility.Visible).ToList();
			}
		}

		#endregion


		/// <summary>
		/// Prefers the manager of the held layer's map, then the active map view's map, and is null
		/// when neither exists.
		/// </summary>
		public OperationManager OperationManager
		{
			get
			{
				if (_selectedLayer != null && _selectedLayer.Map != null && _selectedLayer.Map.OperationManager != null)
					return _selectedLayer.Map.OperationManager;
				else if (Analyst3DModule.MappingInternal.ActiveMapView != null && Analyst3DModule.MappingInternal.ActiveMapView.Map != null)
					return Analyst3DModule.MappingInternal.ActiveMapView.Map.OperationManager;

				return null;
			}
		}
		/// <summary>
		/// Symbol picking is not offered for point cloud renderers here, so the picker methods
		/// below complete without doing anything.
		/// </summary>
		public bool CanShowSymbolPicker
		{
			get { return false; }
		}
		public Task ShowSymbolPicker(Layer selectedLayer, LegendClass selectedLegendClass, int symbolIndex = -1, RendererTarget target = RendererTarget.Undefined)
		{
			return Task.FromResult(0);
		}
		public Task ShowSymbolPickerParentContent()
		{
			return Task.FromResult(0);
		}


		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Guarded by _disposed so a second call does nothing. The finalizer passes false and skips
		/// the collection handler, but the static events are unsubscribed on both paths.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			if (disposing)
			{
				// dispose managed resources
				(Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers as System.Collections.Specialized.INotifyCollectionChanged).CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(SelectedLayersChanged);
			}

			// unsubscribe static events
			LegendClassChangedEvents.Unsubscribe(OnLegendClassChanged);
			MapMemberPropertiesChangedEvent.Unsubscribe(OnLayerChanged);
			PointCloudLayerRendererChangedEvents.Unsubscribe(OnPointCloudLayerRendererChanged);

			_disposed = true;
		}
		#region IDockPaneContentsProvider

		public string CaptionOverride
		{
			get { return _captionOverride; }
			set
			{
				SetProperty(ref _captionOverride, value, () => CaptionOverride);
			}
		}

		public DataTemplate ContentPropertiesView
		{
			get { return _contentPropertiesView; }
		}

		/// <summary>
		/// False while there is no view model, which makes the pane call Initialize.
		/// </summary>
		public bool Initialized
		{
			get
			{
				if (SymbolizerBase == null)
					return false;
				return SymbolizerBase.ViewModelInitialized;
			}
		}

		public async Task Initialize()
		{
			// Gallery visibility is brought up to date before any view model work starts.
			await SetRendererItemsVisibility();

			// Initialize 
			Task t;
			// With no view model yet, the layer's current renderer is shown; otherwise the
			// existing view model is initialized again, for example after a data connection change
			// marked it stale. The chosen task is started but Initialize does not wait for it to
			// finish.
			if (SymbolizerBase == null)
			{
				if (Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer is PointCloudLayer)
					t = ShowPointCloudRenderer(Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as PointCloudLayer);
			}
			else
			{
				t = SymbolizerBase.InitializeAsync(null);
			}
		}

		/// <summary>
		/// Updates gallery visibility, then starts a refresh of the current view model without
		/// waiting for it; with no view model only the gallery is updated.
		/// </summary>
		public async Task Refresh()
		{
			await SetRendererItemsVisibility();

			if (SymbolizerBase == null)
				return;

			Task t = SymbolizerBase.Refresh(false);
		}

		public bool IsActiveContentProvider
		{
			get;
			set;
		}

		/// <summary>
		/// Only a stretch renderer has a color ramp here; any other renderer, or a missing layer or
		/// legend class, gives null. The legend class is checked for null but not otherwise used.
		/// </summary>
		public async Task<CIMColorRamp> GetActiveColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass)
		{
			PointCloudLayer selectedPointCloudLayer = selectedLayer as PointCloudLayer;
			if (selectedPointCloudLayer == null || selectedLegendClass == null)
				return null;

			var pcRenderer = await selectedPointCloudLayer.QueryRenderer();
			var stretchRenderer = pcRenderer as ArcGIS.Core.Internal.CIM.CIMPointCloudStretchRenderer;
			if (stretchRenderer == null)
				return null;
			return stretchRenderer.ColorRamp;
		}

		/// <summary>
		/// Writes the ramp into the layer's stretch renderer, applies it, then shows the renderer
		/// again so the view model and renderer cache hold the new ramp. Layers with another
		/// renderer are left unchanged.
		/// </summary>
		public async Task ApplyColorRampInTOC(Layer selectedLayer, LegendClass selectedLegendClass, CIMColorRamp colorRamp)
		{
			PointCloudLayer selectedPointCloudLayer = selectedLayer as PointCloudLayer;
			if (selectedPointCloudLayer == null || selectedLegendClass == null)
				return;

			var pcRenderer = await selectedPointCloudLayer.QueryRenderer();
			var stretchRenderer = pcRenderer as ArcGIS.Core.Internal.CIM.CIMPointCloudStretchRenderer;
			if (stretchRenderer == null)
				return;

			stretchRenderer.ColorRamp = colorRamp;
			await selectedPointCloudLayer.UpdateRenderer(stretchRenderer);

			await ShowPointCloudRenderer(selectedPointCloudLayer);
		}
		#endregion
	}
}
