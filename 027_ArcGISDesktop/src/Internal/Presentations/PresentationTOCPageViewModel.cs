using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Internal.Presentations;
using ServiceContracts;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class PresentationTOCPageViewModel : PresentationTOCItemViewModel, IVisibilityOverrideProvider
	{
		public PresentationTOCPageViewModel(ITreeViewRootNode root, PresentationTOCViewModel parent, PresentationPageViewModel pageVM)
			: base(root, parent)
		{
			AutomationId = "PresentationTOCPageViewModel_Page_" + pageVM.Label;
			IsExpanded = true;

			PageVM = pageVM;

			if (PageVM?.Page?.ElementContainer is IElementContainerInternal elemContainer)
			{
				elemContainer.Instance.CollectionChanged += ElementsCollectionChanged;

				PageVM.Page.ElementContainer.SelectionChanged += ElementsEditLayer_SelectionChanged;
				InternalPresentationEvent.Subscribe(OnPresentationEventFired, false);

				PageVM.Page.PropertyChanged += Page_PropertyChanged;
			}
		}

		/// <summary>
		/// Locking the page disables the visibility toggle on every map member; unlocking resets it
		/// to null so the control's default applies again.
		/// </summary>
		private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(PresentationPage.IsLocked))
			{
				if (!(_children.FirstOrDefault() is TOCMapViewModel mapViewModel))
					return; //if this page is not a map page, then return

				var isLocked = PageVM.Page.IsLocked;

				TraverseMapLayerItems(mapViewModel, (item, vis)=>
				{
					if (!(item is TOCMapMemberViewModel mapMemberViewModel))
						return;

					mapMemberViewModel.IsVisibilityEnabled = isLocked ? false : null;
				});
			}
		}

		private void OnPresentationEventFired(InternalPresentationEventArgs eventArgs)
		{
			if (PageVM?.Page == null || _children == null || PageVM.Page.IsDisposed)
				return;

			//to handle drop of a map from project
			if (PageVM.Page is MapPresentationPage mapPresPage)
			{
				// A loaded-page event whose map differs from the one shown means a map was dropped
				// onto the page, so the layer tree is rebuilt.
				var currentTOCMapVM = _children.FirstOrDefault() as TOCMapViewModel;
				if (eventArgs is PresentationPageLoadedEventArgs loadedEventArgs && loadedEventArgs.PageURI == mapPresPage.URI)
				{
					if (currentTOCMapVM?.Map?.URI != mapPresPage.MapURI)
					{
						Utilities.NonAwaitScheduleUIThread(CreateMapNode, System.Windows.Threading.DispatcherPriority.Normal);
					}
				}
			}

			//to update the Transition symbol
			if (eventArgs is PresentationPagesUpdatedEventArgs updatedArgs && updatedArgs.Pages.Contains(PageVM.Page))
			{
				NotifyPropertyChanged(nameof(TransitionImage));
			}

			//to update the page media
			if (eventArgs is PresentationPagesEventArgs pagesArg && pagesArg.Pages.Contains(PageVM.Page))
			{
				// Raising PageVM lets bindings re-read the page's media.
				NotifyPropertyChanged(nameof(PageVM));
			}
		}
		private class LayerVisInfo
		{
			public string LayerURI { get; set; }
			public int LayerID { get; set; }
			public bool VisibilityOverride { get; set; } = true;
		}
		/// <summary>
		/// Runs on the UI thread. Rebuilds the map layer tree for a map page and puts it at index 0
		/// of the children, ahead of any element items.
		/// </summary>
		private void CreateMapNode()
		{
			// Unsubscribing before subscribing keeps repeated rebuilds from stacking duplicate
			// handlers for the same events.
			LayersRemovedEvent.Unsubscribe(OnLayersChanged);
			LayersAddedEvent.Unsubscribe(OnLayersChanged);
			LayersMovedEvent.Unsubscribe(OnLayersChanged);
			//settings for the TOC
			LayersRemovedEvent.Subscribe(OnLayersChanged, false);

			if (!(PageVM?.Page is MapPresentationPage presPage) || presPage.IsDisposed)
				return;
			LayersAddedEvent.Subscribe(OnLayersChanged, false);
			LayersMovedEvent.Subscribe(OnLayersChanged, false);

			var presMapView = presPage?.MapView;
			var pageMapView = presPage?.Definition as CIMMapPresentationPage;
			if (presMapView?.Map == null || pageMapView?.MapView == null)
			{
				return;
			}

			TOCMapViewModel oldTOCMapVM = null;
			if (_children.Count > 0)
				oldTOCMapVM = _children.First() as TOCMapViewModel;

			var newTOCMapVM = PresentationUtils.CreateMapTOC(presMapView)?.ContentsViewModel as TOCControlViewModel;
			var mapViewModel = newTOCMapVM?.TOCMapViewModel;
			if (mapViewModel == null)
				return;

			//this prevents the TOC from opening/closing layers based on the user selection in the catalog view
			//it must be taken care of in a different manner.
			newTOCMapVM.SyncLayerExpandState = false;

			// set up the map root
			if (_children.Count == 0 || !(_children[0] is TOCMapViewModel))
			{
				if (_children.Count > 0 && _children[0] is TOCMapViewModel)
					_children.RemoveAt(0);

				var newTOC = new DrawingOrderView(presMapView.Map);
				mapViewModel = new TOCMapViewModel(presMapView, presMapView.Map, mapViewModel.TOCControlViewModel, newTOC);
				mapViewModel.ContextMenuID = ""; // setting to empty - these items don't support context menu operations

				mapViewModel.Root = Root;
				mapViewModel.EnsureLoaded();
			}

			// hide a few category nodes - for pres TOC we do not support these now
			CleanMapTOCCategories(mapViewModel);

			if (mapViewModel.Root is TOCMapViewModel)
				mapViewModel.ItemSelection.ClearSelection();

			mapViewModel.Parent = this;
			mapViewModel.Root = Root;

			mapViewModel.VisibilityOverrideProvider = this;
			// Keyed by layer URI, so expander state carries over from the old tree to the rebuilt
			// one for layers that still exist.
			var oldItemsLookup = new Dictionary<string, TOCLayerViewModel>();

			if (oldTOCMapVM != null)
			{
				mapViewModel.ExpanderVisibility = oldTOCMapVM.ExpanderVisibility;

				TraverseMapLayerItems(oldTOCMapVM, (item, vis) =>
				{
					//disable context menu for items, don't want users to try any TOC commands
					item.ContextMenuID = "";

					if (!(item is TOCLayerViewModel vml))
						return;

					//creating a look-up for the layer visuals before tree refresh and after tree refresh

					oldItemsLookup.Add(vml.Layer.URI, vml);

				});
			}

			TraverseMapLayerItems(mapViewModel, (item, vis) =>
			{
				//disable context menu for items, don't want users to try any TOC commands
				item.ContextMenuID = "";

				if (!(item is TOCLayerViewModel vmLayer))
					return;

				// set up nodes for syncing the children with the corresponding view for layout page
				item.Children.CollectionChanged -= Children_CollectionChanged;
				item.Children.CollectionChanged += Children_CollectionChanged;

				var URI = vmLayer.Layer.URI;
				if (oldItemsLookup.ContainsKey(URI))
				{
					vmLayer.ExpanderVisibility = oldItemsLookup[URI].ExpanderVisibility;
				}
			});

			(PageVM?.Page as MapPresentationPage)?.SetLayerOverridesToView(PageVM.MapView, null, ViewModel.OperationManager, true);

			// Index 0 is reserved for the map node; an existing map node is replaced in place
			// rather than added a second time.
			if (_children.Count < 1 || !(_children[0] is TOCMapViewModel))
				_children.Insert(0, mapViewModel);
			else
				_children[0] = mapViewModel;
		}

		#region IVisibilityOverrideProvider

		/// <summary>
		/// Returns the visibility stored for this page, not the layer's own flag; null means there
		/// is no override for the member and its own visibility applies.
		/// </summary>
		bool? IVisibilityOverrideProvider.GetIsVisible(MapMember mapMember)
		{
			if (string.IsNullOrEmpty(mapMember?.URI))
				return null;

			var overrides = (PageVM?.Page?.Definition as CIMMapPresentationPage)?.MapView?.LayerOverrides;
			if (overrides == null || overrides.Length < 1)
				return null;

			foreach (var overRide in overrides)
			{
				//to check if the layer uri match, incase group layers are collapsed or map is within a map frame
				if (overRide.LayerURI == mapMember.URI)
					return overRide.Visibility;
			}
			return null;
		}

		/// <summary>
		/// Both arrays must have the same non-zero length; visibilities[i] belongs to
		/// mapMembers[i]. All changed overrides are written back in one undoable operation.
		/// </summary>
		void IVisibilityOverrideProvider.SetIsVisible(MapMember[] mapMembers, bool[] visibilities)
		{
			if (mapMembers == null || !mapMembers.Any() || mapMembers.Length != visibilities?.Length)
				return;

			if (PageVM?.MapView == null)
				return;

			if (!(PageVM.Page is MapPresentationPage mapPresPage))
				return;

			if (!(mapPresPage.Definition is CIMMapPresentationPage mapPresPageDeF))
				return;

			if (mapPresPageDeF.MapView == null)
				return;

			// Keyed by layer URI; existing entries are updated and missing ones added, so each
			// layer keeps at most one override.
			var layerLookUp = mapPresPage.GetLayerOverrideLookup();

			for (var i = 0; i < mapMembers.Length; i++)
			{
				var layer = mapMembers[i];
				if (layer == null)
					continue;


				(layer as IInternalLayer)?.OverrideVisibility(visibilities[i]);

				var overRideCheck = layer.URI;

				if (layerLookUp.ContainsKey(overRideCheck))
				{
					var newLayerInfo = layerLookUp[overRideCheck];
					newLayerInfo.Visibility = visibilities[i];

					layerLookUp[overRideCheck] = newLayerInfo;
				}
				else
				{
					var newLayerInfo = new CIMPresentationLayerOverrideSet
					{
						LayerURI = overRideCheck,
						Visibility = visibilities[i],
					};

					layerLookUp[overRideCheck] = newLayerInfo;
				}
			}
			// The complete lookup is written, including overrides for layers not touched here, so
			// those keep their values.
			mapPresPage.SetLayerOverridesToView(PageVM.MapView, layerLookUp.Values.ToArray(), ViewModel.OperationManager, true, true);
		}

		#endregion

		private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!(sender is ObservableCollection<TreeViewItemViewModel> observableCollection))
				return;

			if (!(PageVM?.Page is MapPresentationPage))
				return;

			foreach (var child in observableCollection)
			{
				if (!(child is TOCItemViewModel itemVM))
					continue;

				//disable context menu for items, don't want users to try any TOC commands
				itemVM.ContextMenuID = "";

				if (!(itemVM is TOCLayerViewModel vm))
					continue;

				// set up nodes for syncing the children with the corresponding view for layout page
				itemVM.Children.CollectionChanged -= Children_CollectionChanged;
				itemVM.Children.CollectionChanged += Children_CollectionChanged;
			}
		}

		/// <summary>
		/// Fires for layer changes in any map, so only changes to this page's map trigger a rebuild
		/// of the layer tree.
		/// </summary>
		private void OnLayersChanged(LayerEventsArgs args)
		{
			//the event firing is a statewide event

			if (args == null || args.Layers?.Any() != true || PageVM?.Page?.IsMapPage != true || PageVM.Page.IsDisposed)
				return;

			var mapView = (PageVM?.Page as MapPresentationPage)?.MapView;
			if (mapView?.Map == null || mapView.Map != args.Layers.First().Map)
				return;

			Utilities.NonAwaitScheduleUIThread(()=> { CreateMapNode(); }, System.Windows.Threading.DispatcherPriority.Normal);
		}

		#region TOC

		/// <summary>
		/// Hides Standalone tables and elevations from showing up on the TOC for Pane and view mapviews on a presentation page.
		/// </summary>
		private void CleanMapTOCCategories(TOCMapViewModel mapViewModel)
		{
			if (mapViewModel == null) return; // it's not a map

			// Working on top level children here, so no need for recursion
			var itemsRemoved = mapViewModel.Children.Where(item =>
			{
				// Reference the "categories" directly as to not need to use the Model property, which does an XML deserilization
				var itemType = item.GetType().Name; // Get the name of the class type of the item, not the context

				// Matching on the type name avoids reading Model, which would deserialize XML for
				// every node.
				return itemType == "TOCCategoryViewModel"; // only root level node categories

			}).ToList();

			foreach (TreeViewItemViewModel nodeToRemove in itemsRemoved)
			{
				var catName = nodeToRemove.Model?.GetType()?.Name?.ToLower(); // case-insensitive check

				if (catName.Contains("elevation") || catName.Contains("standalone"))
					mapViewModel.Children.Remove(nodeToRemove);
			}
		}

		/// <summary>
		/// Collects layer items at every depth, leaving out elevation surface layers.
		/// </summary>
		private void GetLayerItems(ObservableCollection<TreeViewItemViewModel> children, ref List<TOCLayerViewModel> layerItems)
		{
			if (children == null) return;
			foreach (var child in children)
			{
				if (child is TOCLayerViewModel && !((child as ViewModelBase).Model is ElevationSurfaceLayer))
				{
					layerItems.Add(child as TOCLayerViewModel);
				}

				if (child.Children != null)
					GetLayerItems(child.Children, ref layerItems);
			}
		}

		/// <summary>
		/// Visits the item and then every descendant depth-first; children that are not TOC items
		/// cut off their branch.
		/// </summary>
		private void TraverseMapLayerItems(TOCItemViewModel item, Action<TOCItemViewModel, bool?> action)
		{
			if (item == null)
				return;

			action?.Invoke(item, true);

			if (item.Children == null || !item.Children.Any())
				return;

			foreach (var child in item.Children)
				TraverseMapLayerItems(child as TOCItemViewModel, action);
		}

		#endregion

		private void ElementsEditLayer_SelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (ViewModel.ActivePageItem == PageVM && PageVM != null)
				(Parent as PresentationTOCViewModel).SyncElementSelection();
		}

		~PresentationTOCPageViewModel()
		{
			if (PageVM?.Page?.ElementContainer is IElementContainerInternal elemContainer)
				elemContainer.Instance.CollectionChanged -= ElementsCollectionChanged;

			if (PageVM?.Page?.IsMapPage == true)
			{
				LayersRemovedEvent.Unsubscribe(OnLayersChanged);
				LayersAddedEvent.Unsubscribe(OnLayersChanged);
				LayersMovedEvent.Unsubscribe(OnLayersChanged);

				InternalPresentationEvent.Unsubscribe(OnPresentationEventFired);
			}
			InternalPresentationEvent.Unsubscribe(OnPresentationEventFired);
		}
		
		/// <summary>
		/// Children are only exposed in element-order view; other views get a new empty collection
		/// on every read.
		/// </summary>
		public override ObservableCollection<TreeViewItemViewModel> Children
		{
			get
			{
				if (!TOCViewModel.IsElementOrderView)
					return new ObservableCollectionFast<TreeViewItemViewModel>();

				return GetChildren();
			}

			set => SetProperty(ref _children, value);
		}

		public PresentationPageViewModel PageVM { get; protected set; }

		/// <summary>
		/// Elements are read on the calling thread, and the list is rebuilt later on the UI thread.
		/// </summary>
		public override void LoadChildren()
		{
			var elemContainer = PageVM?.Page?.ElementContainer;
			if (elemContainer == null)
				return;

			var elements = elemContainer.GetElements();

			Utilities.NonAwaitScheduleUIThread(() =>
			{
				var observableCollection = GetChildren();
				var newChildren = new List<TreeViewItemViewModel>();

				foreach (Element element in elements)
				{
					var newVM = PresentationElementItemViewModelFactory.Create(element, Root, this);
					// Inserting at 0 reverses the container's order, so the last element appears
					// first in the tree.
					newChildren.Insert(0, newVM);
				}

				if (observableCollection.Count > 0)
				{
					// keep any TOC map item at the front
					if (observableCollection[0] is TOCMapViewModel mapViewModel)
					{
						// A map node already present stays in front of the rebuilt element items.
						newChildren.Insert(0, mapViewModel);
					}
				}

				// clear out the observable collection and then add the children.
				// adding and removing one at a time resulted in extreme performance problems when attempting
				// to add say 100+ nodes to the end of a large observable collection.
				observableCollection.Clear();

				if (newChildren.Count > 0)
					observableCollection.AddRange(newChildren);
			 }, System.Windows.Threading.DispatcherPriority.Normal);
		}

		public override void Refresh()
		{
			NotifyPropertyChanged(nameof(ExpanderVisibility));

			var children = GetChildren();
			// A copy is taken before Clear so the same items can be added back, which forces bound
			// views to redraw them.
			var tempChildList = children.ToList();
			children.Clear();

			children.AddRange(tempChildList);
			NotifyPropertyChanged(nameof(Children));
		}

		public override string Title { get => string.Format(PresentationRes.PageIndexFmt, PageVM?.Label ?? string.Empty); set { } }

		private void ElementsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			LoadChildren();
		}

		public override bool IsPageNode => true;

		public override bool CanDragDrop => true;

		public GraphicsLayer GraphicsLayer => PageVM?.Page?.ElementContainer;

		#region Selection

		protected override void ItemSelected()
		{
			base.ItemSelected();
			if (PageVM == null)
				return;
			PageVM.IsSelected = true;
			InternalPresentationEvent.Publish(new PresentationPageSelectionChangedEventArgs
			{
				VM = ViewModel,
				SelectedPageVMs = ViewModel.SelectedPageItems()
			});
			SetActivePageInView();
			// Selecting a page drops any element selection, both in the TOC and in the map view.
			if (ViewModel.HasSelectedElements)
			{
				ViewModel.ClearSelection();
				ViewModel.MapView.ClearElementSelection();
			}
		}

		protected override void ItemUnSelected()
		{
			base.ItemUnSelected();
			if (PageVM == null)
				return;
			PageVM.IsSelected = false;
			InternalPresentationEvent.Publish(new PresentationPageSelectionChangedEventArgs
			{
				VM = ViewModel,
				SelectedPageVMs = ViewModel.SelectedPageItems()
			});
		}

		protected void SetActivePageInView()
		{
			var selectedItems = ViewModel.TOCControlViewModel.ItemSelection.SelectedItems;
			if (selectedItems.IsNullOrEmpty()) return;
			var pageTOCItem = selectedItems.First() as PresentationTOCPageViewModel;
			if (pageTOCItem?.PageVM?.Page == null)
				return;
			// indexOf is -1 when the page is not in PageItems, and that value is then assigned.
			var indexOf = ViewModel.PageItems.IndexOf(pageTOCItem.PageVM);
			if (ViewModel.SelectedPageIndex != indexOf)
				ViewModel.SelectedPageIndex = indexOf;
		}

		#endregion Selection

		public void OnTocViewTypeChanged()
		{
			NotifyPropertyChanged(nameof(Children));
		}


		/// <summary>
		/// Builds the map node only in element view, for the active map page, and only when the
		/// shown map differs from the page's map.
		/// </summary>
		private void LoadMapNode()
		{
			if (_children == null || !(((Parent as PresentationTOCViewModel)?.TOCViewType) == TOCViewType.ElementView) || 
				ViewModel?.ActivePageItem != PageVM || !(ViewModel.ActivePage is MapPresentationPage mapPresPage))
				return;

			if ((_children.FirstOrDefault() as TOCMapViewModel)?.Map?.URI != mapPresPage.MapURI)
			{
				Utilities.NonAwaitScheduleUIThread(CreateMapNode, System.Windows.Threading.DispatcherPriority.Normal);
			}
		}

		public override Task ExpandThisItemAndNeighborsAsync(bool expand)
		{
			LoadMapNode();

			return base.ExpandThisItemAndNeighborsAsync(expand);
		}

		public override Task ExpandAsync(bool expand)
		{
			LoadMapNode();
			return base.ExpandAsync(expand);
		}

		public override bool IsVisible => PageVM.Page.IsVisible;

		public override bool IsLocked => PageVM.Page.IsLocked;


		public override async Task SetSiblingsFlagAsync(ServiceContracts.ElementFlagTypes flagType, bool selfFlag, bool siblingFlag, bool includeSiblings, bool includeChildren)
		{
			if (ViewModel == null)
				return;

			var presentationURI = ViewModel.Presentation?.URI;
			var definition = PageVM?.Page?.Definition;
			var op = ViewModel.OperationManager;
			if (definition == null || string.IsNullOrEmpty(presentationURI) || op == null)
				return;

			try
			{
				// only perform the child filter check if it's determined multiple selection items are used in Map TOC, because
				// otherwise, there's no way to unlock an item without first selecting it.
				List<(PresentationTOCItemViewModel, bool)> flagPairs = null;
				// The selection and the pages' current flags are read on the UI thread; flagPairs
				// stays null if nothing qualifies, which ends the method below.
				Utilities.NonAwaitScheduleUIThread(() => {

					// With several TOC items selected and this page among them, only the selected
					// siblings change; otherwise every sibling page with a definition can be
					// affected.
					var selectedOnly = 1 < Root.ItemSelection.SelectedItems.Count && IsSelected;

					Func<PresentationTOCItemViewModel, bool> childFilter = (child) =>
					{
						return child != this && (child as PresentationTOCPageViewModel)?.PageVM?.Page?.Definition != null && (!selectedOnly || child.IsSelected);
					};

					flagPairs = CreateSiblingFlags(flagType, selfFlag, siblingFlag, includeSiblings ? childFilter : null);

					// will need to filter only the visibility flags that are different here since some of the members of the list may already
					// be at the desired status
					flagPairs = flagPairs.Where(pair =>
					{
						var pageVM = (pair.Item1 as PresentationTOCPageViewModel).PageVM;
						return flagType == ServiceContracts.ElementFlagTypes.LockedFlag ? pageVM.Page.IsLocked != pair.Item2 : pageVM.Page.IsVisible != pair.Item2;
					}).ToList();

				}, System.Windows.Threading.DispatcherPriority.Normal);

				if (flagPairs == null || !flagPairs.Any())
					return;

				// oldPages, flags and pageURIs are all built from the same filtered list, so index
				// i refers to the same page in all three and in newPages.
				var oldPages = flagPairs.Select(pair => (pair.Item1 as PresentationTOCPageViewModel).PageVM.Page.Definition).ToList();

				if (!oldPages.Any())
					return;

				var flags = flagPairs.Select(pair => pair.Item2).ToList();
				var pageURIs = flagPairs.Select(pair => (pair.Item1 as PresentationTOCPageViewModel).PageVM.Page.URI).ToList();

				await QueuedTask.Run(() =>
				{
					// Clones are edited so the old definitions stay unchanged as the undo state of
					// the operation.
					var newPages = oldPages.Select(item => item.Clone()).ToArray();

					for (int i = 0; i < flags.Count; i++)
					{
						if (flagType == ServiceContracts.ElementFlagTypes.LockedFlag)
							newPages[i].Locked = flags[i];
						else
							newPages[i].Visibility = flags[i];
					}

					// NOTE: When locking or hiding an item, leave the selection in tact.

					var hints = flagType == ServiceContracts.ElementFlagTypes.LockedFlag ? ServiceContracts.PresentationPageUpdateHints.LockVisibility : ServiceContracts.PresentationPageUpdateHints.ChangeVisibility;

					var updateOp = new UpdatePresentationPagesOperation((flagType == ServiceContracts.ElementFlagTypes.LockedFlag) ? PresentationRes.ToggleLock : PresentationRes.ToggleVisibility, presentationURI,
						pageURIs.ToArray(), oldPages.ToArray(), newPages, new ServiceContracts.PresentationPageUpdateHints[] { hints });

					op.Do(updateOp);
				});
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.TraceError(e.ToString());
			}
		}

		/// <summary>
		/// Rebuilt on each get from the page's current transition, so raising a change notification
		/// for this name is enough to refresh the symbol after a pages-updated event.
		/// </summary>
		public ImageSource TransitionImage => PresentationUtils.GetTransitionImage(PageVM.TransitionTypeParams(ViewModel));

		private PresentationTransitionType TransitionType => PageVM?.Page?.Definition?.Transition?.TransitionType ?? PresentationTransitionType.None;

		public void SetTransition(TransitionParams newTypeParams)
		{
			if (PageVM?.Page?.Definition == null || string.IsNullOrEmpty(ViewModel?.Presentation?.URI))
				return;

			var transition = PageVM.Page.Definition.Transition?.Clone();
			if (newTypeParams.TransitionType != PresentationTransitionType.None && transition == null)
				transition = new CIMPresentationTransition();

			// pull out the parameters from the current transition so that we can compare this to what would be the new transition parameters, even if
			// they are the same type.

			var oldType = transition?.TransitionType ?? PresentationTransitionType.None;
			TransitionParams oldParams;
			if (oldType == PresentationTransitionType.Swipe)
				oldParams = new TransitionParams(oldType, transition?.SwipeDirection ?? SwipeDirection.Right);
			else if (oldType == PresentationTransitionType.Fly)
				oldParams = new TransitionParams(oldType, transition?.FlyTransitionMode ?? AnimationTransition.Ease);
			else
				oldParams = new TransitionParams(oldType);

			// Compares the kind and the kind-specific parameter only; Duration plays no part, so
			// re-picking the same transition never queues an operation.
			if (oldParams == newTypeParams)
				return; // no change needed

			if (transition != null)
			{
				transition.TransitionType = newTypeParams.TransitionType;
				if (newTypeParams.TransitionType == PresentationTransitionType.Swipe)
					transition.SwipeDirection = newTypeParams.SwipeDirection;
				else if (newTypeParams.TransitionType == PresentationTransitionType.Fly)
					transition.FlyTransitionMode = newTypeParams.FlyTransition;

				// A transition taken from a page with none starts at Duration 0, so it would play
				// instantly; any non-None transition without a positive duration gets 2 seconds.
				if (transition.TransitionType != PresentationTransitionType.None && transition.Duration <= 0)
					transition.Duration = 2.0; // 2 seconds default
			}

			// One serialized snapshot gives two separate copies, so the undo state (oldPage) and
			// the redo state (newPage) share no objects with the live definition or with each
			// other.
			var xml = XmlUtil.SerializeCartoXObject(PageVM.Page.Definition);
			var oldPage = XmlUtil.DeserializeCIMObject(xml) as CIMPresentationPage;
			var newPage = XmlUtil.DeserializeCIMObject(xml) as CIMPresentationPage;
			newPage.Transition = transition;

			string UpdatePageOpLabel = string.Format(PresentationRes.UpdatePageFmt, PageVM.TypeName);

			var updateOp = new UpdatePresentationPageOperation(UpdatePageOpLabel,
					ViewModel.Presentation.URI, PageVM.Page.URI, oldPage, newPage,
					new[] { ServiceContracts.PresentationPageUpdateHints.TransitionPreview });
			// The operation reports on its first Do as well, which the TransitionPreview hint
			// relies on to preview the change as soon as it is applied.
			updateOp.NotifyFirstDo = true;
			var opManager = ViewModel.OperationManager;

			// go ahead and do this operation decoupled from UI thread for the sake of speed;
			// the operation manager should be able to handle consecutive async operations.
			Util.NonAwaitCall(() =>
			{
				return QueuedTask.Run(() =>
				{
					try
					{
						opManager.Do(updateOp);
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.TraceError(e.ToString());
					}
				});
			},
			nameof(SetTransition));
		}
	}
}
