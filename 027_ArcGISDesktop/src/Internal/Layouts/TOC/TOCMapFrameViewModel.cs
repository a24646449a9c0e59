/*
 * Shows a layout map frame in the contents tree by grafting the map view's own contents tree under
 * the frame node and adding nodes for the frame's extent indicators and grids, keeping map
 * surround categories across reloads. The constructor records the layout view, loads children,
 * sets the expander and subscribes to layout view events and the layout view's property changes;
 * Dispose removes both on the UI thread. Element updates and MapViewInternals changes run Refresh,
 * which may re-point the contents pane before reloading. When the frame overrides layer
 * visibility, this node supplies visibility to the grafted layer nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	/// <summary>
	/// The class used by the TOC to represent a map frame in a layout
	/// </summary>
	internal partial class TOCMapFrameViewModel : TOCElementViewModel, ITOCExpanderCallback, IVisibilityOverrideProvider
	{

		private LayoutViewInternal _layoutViewInternal;
		/// <summary>
		/// True when the root is the drawing-order view; then extent indicators and grids are
		/// grouped under their own category nodes instead of sitting directly under the frame.
		/// </summary>
		private bool _showMap;
		/// <summary>
		/// Set after visibility overrides are written so the next LoadChildren returns at once
		/// instead of rebuilding the tree; that call clears it again.
		/// </summary>
		private bool _ignoreNextRefresh = false;

		#region Properties

		/// <summary>
		/// The associated mapframe
		/// </summary>
		internal ArcGIS.Desktop.Layouts.MapFrame MapFrame
		{
			get
			{
				return Element as ArcGIS.Desktop.Layouts.MapFrame;
			}
		}
		#endregion

		#region Constructors

		
		public TOCMapFrameViewModel(LayoutViewInternal layoutView, ArcGIS.Desktop.Layouts.MapFrame mapFrame, ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(mapFrame, root, parent)
		{
			// The root's type alone decides whether category nodes are shown.
			Init(layoutView, root is TOCLayoutOrderDrawingViewModel);
			
			LayoutViewEvent.Subscribe(OnLayoutViewEvent);
		}

		private void Init(LayoutViewInternal layoutView, bool showMap)
		{
			_layoutViewInternal = layoutView;
			_showMap = showMap;
			LoadChildren();
			RefreshExpander();

			// Paired with the removal in Dispose; without it the layout view would keep this node
			// alive.
			_layoutViewInternal.PropertyChanged += LayoutView_PropertyChanged;
		}

		#endregion

		public override void Dispose()
		{
			// Unsubscribing and base disposal are queued to the UI thread, so they may finish
			// after Dispose returns.
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				LayoutViewEvent.Unsubscribe(OnLayoutViewEvent);
				_layoutViewInternal.PropertyChanged -= LayoutView_PropertyChanged;
				base.Dispose();

			});
		}

		/// <summary>
		/// Events from any sender but this frame are ignored; a MapViewInternals change triggers a
		/// full refresh on the UI thread, and every other property goes to the base handler.
		/// </summary>
		protected override async void Element_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (sender != this.MapFrame)
				return;
			if (e.PropertyName == "MapViewInternals")
			{
				await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() => Refresh());
			}
			else
				base.Element_PropertyChanged(sender, e);
		}

		internal override void OnElementUpdated()
		{
			Refresh();
			base.OnElementUpdated();
		}

		private void Refresh()
		{
			// Re-points the contents pane to the active map view before rebuilding children.
			if (LayoutsModule.IsMapFrameActivated())
				ActivateMapTOC();

			LoadChildren();
			RefreshExpander();
		}


		void LayoutView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "DefaultMapFrame")
			{
				// Re-raises the layout view's default-frame change as this node's
				// IsDefaultMapFrame so bindings read it again.
				NotifyPropertyChanged("IsDefaultMapFrame");
			}
		}

		private void OnLayoutViewEvent(LayoutViewEventArgs eventArgs)
		{
			// Only the Activated hint is acted on; the map view for this frame is told the frame
			// became active.
			if (eventArgs.Hint == LayoutViewEventHint.Activated)
				LayoutViewInternal?.GetMapView(MapFrame)?.OnMapFrameActivated();
		}

		#region Overrides

		/// <summary>
		/// Loads the children of this view model.
		/// </summary>
		internal override void LoadChildren()
		{
			// Skips exactly one rebuild after SetIsVisible, then resets.
			if (_ignoreNextRefresh)
			{
				_ignoreNextRefresh = false;
				return;
			}

			// No point creating any more view models if we're not active
			LayoutUtil.EnsureGUIThread(true);

			try
			{
				// Loading children adds children by ourselves, so temporarily prevent selection being updated.
				using (new SuspendContainerSelectionUpdate(Root))
				{
					// The map view is found through the root's layout view, so a root of another
					// type yields null and an empty node.
					MapViewInternal mapView = (Root as TOCLayoutViewModelBase)?.LayoutViewInternal?.GetMapView(MapFrame);

					// With no map or no map view the node is emptied; otherwise the map view's
					// tree is grafted in.
					if (MapFrame?.Map == null || mapView == null)
						DisposeAndClearChildren();
					else if (mapView != null)
						AdoptMapNode(mapView);
				}
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Exception, "TOCMapFrameViewModel.LoadChildren: " + ex.Message, false);
			}
		}

		/// <summary>
		/// Returns children whose title equals the MapSurrounds resource text, or null when there
		/// are no children or none match.
		/// </summary>
		private TreeViewItemViewModel[] FindSpecialCategories()
		{
			if (Children == null)
				return null;
			List<TreeViewItemViewModel> specialCategories = new List<TreeViewItemViewModel>();
			foreach (var item in Children)
			{
				if (item is TOCCategoryViewModel && (item as TOCCategoryViewModel).Category == ArcGIS.Desktop.Internal.Layouts.Properties.Resources.MapSurrounds)
					specialCategories.Add(item);
			}
			if (specialCategories.Count < 1)
				return null;
			return specialCategories.ToArray();
		}

		/// <summary>
		/// Order matters: surrounds are saved before clearing, then the map node, extent
		/// indicators, grids and finally the saved surrounds are added.
		/// </summary>
		private void AdoptMapNode(MapViewInternal mapView)
		{
			LayoutUtil.EnsureGUIThread(true);

			try
			{
				//Map surrounds must be handle specially because they are stored in the mapview and not in the TOCMapView
				//When conncting to the mapview, they are removed from this. We store them here and look them up
				TreeViewItemViewModel[] specialCategories = FindSpecialCategories();

				//clear everything else out here
				DisposeAndClearChildren();

				//Update the map node by adding in the mapview's TOC
				var mapNode = (mapView?.Contents?.ContentsViewModel as ArcGIS.Desktop.Internal.Mapping.TOC.TOCControlViewModel)?.TOCMapViewModel;

				if (null != mapNode)
				{
					if (mapNode.Root is TOCMapViewModel)
					{
						// When the map node still heads its own tree, its selection is cleared
						// before it moves here.
						mapNode.ItemSelection.ClearSelection();
					}

					// Reparenting and re-rooting every descendant makes selection go through this
					// tree's root.
					mapNode.Parent = this;
					mapNode.Root = Root;

					var all = mapNode.Find(item => true);
					if (all != null)
					{
						foreach (var child in all)
						{
							child.Root = Root;
						}
					}

					Children.Add(mapNode);

					// This node serves as visibility provider only when the frame overrides layer
					// visibility; otherwise layers use their own state.
					mapNode.VisibilityOverrideProvider = MapFrame.CIMMapFrame?.OverrideLayerVisibility == true ? this : null;

					mapNode.AlternativeColorManagementSettings = new ColorManagementSettings(Layout.ColorModel, Layout.RGBColorProfile, Layout.CMYKColorProfile);
				}

				//The parent map frame and its child items cannot be selected together so we unselect the parent if a child is selected
				if (ElementPart.IsPartSelected(this.Element))
				{
					Root.ItemSelection.ClearSelection();
				}

				//Attach the extent indicators.
				CIMMapFrame frame = MapFrame.CIMElement as CIMMapFrame;
				if (frame != null && frame.ExtentIndicators != null)
				{
					TreeViewItemViewModel treeViewItem = this;
					if (_showMap)
					{
						treeViewItem = new TOCCategoryViewModel(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.ExtentIndicators, Root, this);
						treeViewItem.IsExpanded = frame.ExtentIndicatorsExpanded;
						// Inserted at index 0, so it sits above the map node.
						Children.Insert(0, treeViewItem);
					}

					// Walking the array backwards while inserting each at index 0 keeps its order:
					// A, B, C inserted as C, B, A gives A, B, C.
					foreach (CIMExtentIndicator extentIndicator in Enumerable.Reverse(frame.ExtentIndicators))
					{
						TOCExtentIndicatorViewModel extntIndcViewModel = new TOCExtentIndicatorViewModel(MapFrame, extentIndicator, Root, treeViewItem);
						treeViewItem.Children.Insert(0, extntIndcViewModel);
						Root.ItemSelection.SelectItem(
							extntIndcViewModel, Layout.IsElementPartSelected(this.MapFrame, extentIndicator));
					}

					// The frame node is selected only when none of its own extent indicators is
					// selected, so a frame and its parts are never selected together.
					if (!frame.ExtentIndicators.Any(extentIndicator => Layout.IsElementPartSelected(this.MapFrame, extentIndicator)))
					{
						Root.ItemSelection.SelectItem(this,
							Layout.IsSelected(this.MapFrame));
					}

				}

				if (frame != null && frame.Grids != null && frame.Grids.Length != 0)
				{
					TreeViewItemViewModel treeViewItem = this;
					if (_showMap)
					{
						treeViewItem = new TOCCategoryViewModel(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Grids, Root, this);
						treeViewItem.IsExpanded = frame.MapGridsExpanded;

						if (this.Children != null)
							Children.Insert(0, treeViewItem);
					}

					// Walked forwards with inserts at index 0, so grids G1, G2 show as G2, G1.
					foreach (CIMMapGrid grid in (frame.Grids))
					{
						TOCMapGridViewModel mapGridViewModel = new TOCMapGridViewModel(MapFrame, grid, Root, treeViewItem);
						treeViewItem.Children.Insert(0, mapGridViewModel);
						Root.ItemSelection.SelectItem(mapGridViewModel,
							Layout.IsElementPartSelected(this.MapFrame, grid));
					}

					// Same rule as for extent indicators: the frame is selected only when no grid
					// is.
					if (!frame.Grids.Any(grid => Layout.IsElementPartSelected(this.MapFrame, grid)))
					{
						Root.ItemSelection.SelectItem(this,
								Layout.IsSelected(this.MapFrame));
					}
				}

				//Attach back the map surrounds
				if (specialCategories != null)
				{
					foreach (TreeViewItemViewModel specialCategory in specialCategories)
					{
						// Surround categories return after everything else, so they stay last.
						Children.Add(specialCategory);
					}
				}

				//Layout specific
				RefreshOverrideLayerVisibility();

			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Exception, "TOCMapFrameViewModel.AdoptMapNode: " + ex.Message, false);
			}
		}

		bool? IVisibilityOverrideProvider.GetIsVisible(MapMember mapMember)
		{
			// A matching override entry, found by layer URI, wins; otherwise a layer's own
			// visibility is used and any other member without an override gives false.
			var overrideSet = MapFrame?.CIMMapFrame?.LayerVisibilityOverrides?.FirstOrDefault(o => o.LayerURI == mapMember?.URI);
			if (overrideSet != null)
				return overrideSet.Value;
			else
				return (mapMember as Layer)?.IsVisible ?? false;
		}

		async void IVisibilityOverrideProvider.SetIsVisible(MapMember[] mapMembers, bool[] visibilities)
		{
			// Needs a non-empty member array with one visibility per member.
			if (mapMembers?.Any() != true || mapMembers.Length != visibilities?.Length)
				return;

			await MapFrame?.SetLayerVisibilityOverrides(mapMembers, visibilities);

			//Refresh each layer ViewModels visibility
			await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				foreach (var mapMember in mapMembers)
				{
					// Refreshes only the first layer node found for each member.
					var childLayer = Find(i => (i as TOCLayerViewModel)?.Layer == mapMember)?.FirstOrDefault();
					(childLayer as TOCLayerViewModel)?.RefreshVisibility();
				}
			});

			// The overrides change the element, and the resulting reload is skipped because the
			// layer nodes were already refreshed.
			_ignoreNextRefresh = true;
		}

		#endregion

		public override bool IsDefaultMapFrame
		{
			get
			{
				return (_layoutViewInternal.DefaultMapFrame == MapFrame);
			}
		}

		public override void ChildSelected()
		{
			// Selecting anything inside this frame makes it the layout view's default map frame.
			_layoutViewInternal.DefaultMapFrame = MapFrame;
			base.ChildSelected();
		}

		private void RefreshExpander()
		{
			// The expander shows only when the frame has a map.
			ExpanderVisibility = MapFrame.Map == null ? Visibility.Hidden : Visibility.Visible;
		}

		internal static void ActivateMapTOC()
		{
			// Both the contents dock pane and the active TOC are pointed at the active map view's
			// contents.
			var host = FrameworkApplication.DockPaneManager.Find("esri_core_contentsDockPane") as IContentsHost;
			if (host != null)
				host.Contents = LayoutsModule.MappingInternal.ActiveMapView?.Contents;
			if (LayoutsModule.MappingInternal.ActiveTOC != null)
				LayoutsModule.MappingInternal.ActiveTOC.Internal.TOC = LayoutsModule.MappingInternal.ActiveMapView?.Contents?.ContentsViewModel as IMultiSelectTreeViewModel;
		}

		internal override bool HasParts
		{
			get
			{
				return true;
			}
		}

		#region ITOCExpanderCallback

		/// <summary>
		/// Reads the stored expanded state for the extent indicators and grids categories; any
		/// other category counts as expanded.
		/// </summary>
		bool ITOCExpanderCallback.GetIsExpanded(string category)
		{
			if (category == Properties.Resources.ExtentIndicators)
				return MapFrame.ExtentIndicatorsExpanded;
			else if (category == Properties.Resources.Grids)
				return MapFrame.MapGridsExpanded;
			else
				return true;
		}

		async Task ITOCExpanderCallback.ExpandAsync(string category, bool value)
		{
			// Persists the expanded state as an element flag; other categories are not stored.
			if (category == Properties.Resources.ExtentIndicators)
				await Element?.SetFlagAsync(ServiceContracts.ElementFlagTypes.ExtentIndicatorsExpandedFlag, false, value);
			else if (category == Properties.Resources.Grids)
				await Element?.SetFlagAsync(ServiceContracts.ElementFlagTypes.MapGridsExpandedFlag, false, value);
		}

		#endregion
	}
}
