using System.ComponentModel;
using System.Windows;

using MindFusion.Diagramming.Wpf.Layout;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The model pane's diagram set up anew and its options (layout, routing, links) applied
	/// from the pane's current model builder settings.
	/// </summary>
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>Empties the diagram and sets it up again (behaviour, sizes, text style).</summary>
		internal void InitDiagram()
		{
			diagram.ClearAll();
			diagram.Init();
		}

		/// <summary>Gives the layout, the link router and the links the pane's current settings.</summary>
		internal void SetModelBuilderOptions()
		{
			var settings = _MBCurrentSettings;
			if (settings == null || _layout == null) return;

			_layout.LayerDistance = settings.LayerDistance;
			_layout.NodeDistance = settings.NodeDistance;
			_layout.LinkPadding = settings.LinkPadding;
			_layout.LinksCompactFactor = settings.LinksCompactFactor;
			_layout.TimeLimit = (int)settings.TimeLimit;
			_layout.SwapPairIterations = settings.SwapPairIterations;
			_layout.Margins = new Size(settings.Margins, settings.Margins);
			_layout.Orientation = settings.Orientation;
			_layout.Direction = settings.Direction;
			_layout.IgnoreNodeSize = settings.IgnoreNodeSize;
			_layout.SplitLayers = settings.SplitLayers;
			_layout.StableSort = settings.StableSort;
			_layout.StraightenLongLinks = settings.StraightenLongLinks;
			_layout.EnforceLinkFlow = settings.EnforceLinkFlow;
			_layout.GrowToFit = settings.GrowToFit;
			_layout.KeepGroupLayout = settings.KeepGroupLayout;
			_layout.KeepRootPosition = settings.KeepRootPosition;
			_layout.LinkType = settings.LinkType ? LayeredLayoutLinkType.SharesEndPoints : LayeredLayoutLinkType.ConnectedDirectly;
			_layout.MultipleGraphsPlacement = settings.MultiGraphsPlacementOrder;
			_GroupMultipleGrapsPlacement = settings.GroupMultiGraphsPlacementOrder;

			var routing = diagram.RoutingOptions;
			routing.GridSize = settings.GridSize;
			routing.LengthCost = settings.LengthCost;
			routing.TurnCost = settings.TurnCost;
			routing.NodeVicinityCost = settings.NodeVicinityCost;
			routing.NodeVicinitySize = settings.NodeVicinitySize;
			diagram.RouteLinks = settings.UseGridRouter;
			diagram.FlowDirection = settings.RTLFlowDirection ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

			LinkShape = settings.LinkShape;
		}

		/// <summary>
		/// A setting changed on the pane's options (the ribbon's or the settings panel's): the
		/// options are applied and the links routed again; the model keeps them with its diagram.
		/// </summary>
		private void OnMBSettingsChangeAsync(object sender, PropertyChangedEventArgs e)
		{
			if (_disposed || _diagram == null) return;
			IsSettingsDirty = true;
			SetModelBuilderOptions();
			diagram.RouteAllLinks();
			OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
		}
	}
}
