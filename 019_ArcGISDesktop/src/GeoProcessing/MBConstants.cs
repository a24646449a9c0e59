using System.Windows;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The model builder diagram's fixed sizes, margins, steps and handle styles, shared by the
	/// pane, its extent manager, the diagram view and the group nodes. Sizes are in the diagram's
	/// units (the pane lays its elements out on a 12-unit DELTA; a new label is 100 by 50).
	/// </summary>
	internal static class MBConstants
	{
		/// <summary>The size of a new element's node (as the pane's new labels).</summary>
		internal static readonly Size MBNodeSize = new Size(100, 50);

		/// <summary>The smallest node the diagram view lets a resize leave (the pane's 20-unit flags).</summary>
		internal static readonly Size DVMinNodeSize = new Size(20, 20);

		/// <summary>The zoom (percent) that neither zooming in nor fitting the window goes past.</summary>
		internal const double MaxZoomFactor = 400.0;

		/// <summary>The smallest area the diagram keeps, whatever its content.</summary>
		internal static readonly Rect DiagramBounds = new Rect(0, 0, 1000, 800);

		/// <summary>The room left around the content when the window is fitted to it.</summary>
		internal static readonly Size InflateSize = new Size(24, 24);

		/// <summary>
		/// The shift given to the fitted content, scaled by its height over ConFactorY (room for
		/// the view's status bar at the bottom).
		/// </summary>
		internal static readonly Vector OffsetSize = new Vector(0, 24);
		internal const double ConFactorY = 1000.0;

		/// <summary>The steps that new unconnected elements are laid out by, side by side and down.</summary>
		internal const double TranslationX = 150.0;
		internal const double TranslationY = 100.0;

		/// <summary>A group's caption, open and folded, its fold icon and its margin round its members.</summary>
		internal const double GroupCaptionHeight = 24.0;
		internal const double GroupFoldedCaptionHeight = 24.0;
		internal const double GroupFoldIconSize = 12.0;
		internal const double GroupMargin = 12.0;

		/// <summary>A new group's least size (an element with the group's margins) and its folded size.</summary>
		internal static readonly Size GroupNodeMinSize = new Size(MBNodeSize.Width + 2 * GroupMargin, MBNodeSize.Height + 2 * GroupMargin + GroupCaptionHeight);
		internal static readonly Size GroupNodeFoldedSize = new Size(MBNodeSize.Width, GroupFoldedCaptionHeight);

		/// <summary>The diagram's elements draw their own selection (MBNode.DrawSelectionHilit); labels show a frame.</summary>
		internal const HandlesStyle MBNodeHandleStyle = HandlesStyle.Custom;
		internal const HandlesStyle LabelHandleStyle = HandlesStyle.DashFrame;

		/// <summary>Every handle: a group is moved and resized from any of them.</summary>
		internal const AdjustmentHandles MBModeEnabledHandles = (AdjustmentHandles)(-1);

		internal const FlowDirection SysFlowDirection = FlowDirection.LeftToRight;
	}
}
