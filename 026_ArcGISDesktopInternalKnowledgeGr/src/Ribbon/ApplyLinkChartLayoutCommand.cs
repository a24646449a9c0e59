/*
 * A ribbon button that applies the module's active link chart layout to the link chart of the
 * active knowledge graph layer, and shows that layout's icon. The constructor and each OnUpdate
 * call UpdateIcons, which reads KnowledgeGraphModule.Current.ActiveLinkChartLayout and has
 * GetImage map its algorithm to a 16 or 32 pixel image resource. OnClick converts the active
 * layout to CIM form and passes the algorithms, with the active layer, to
 * ApplyLayoutToLinkChartMap on the QueuedTask thread.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// ApplyLinkChartLayoutCommand is a Button that is used to apply the active or last used layout to a link chart.
	/// </summary>
	internal sealed class ApplyLinkChartLayoutCommand : Button
	{
		public ApplyLinkChartLayoutCommand()
		{
			// Sets the icons at construction so the button shows the active layout's image before
			// its first update.
			UpdateIcons();
		}

		/// <summary>
		/// Called when the Button is updated.
		/// </summary>
		protected override void OnUpdate()
		{
			base.OnUpdate();

			// Refreshing on every update lets the icon follow changes to the active layout.
			UpdateIcons();
		}

		protected override async void OnClick()
		{
			try
			{
				// Both CIM layouts are converted from the layout that is active at the moment of
				// the click, and only their Algorithm values are used below.
				CIMKnowledgeLinkChartLayout originalLayout = LinkChartLayout.ToCIMLayout(KnowledgeGraphModule.Current.ActiveLinkChartLayout);
				CIMKnowledgeLinkChartLayout newLayout = LinkChartLayout.ToCIMLayout(KnowledgeGraphModule.Current.ActiveLinkChartLayout);

				// Apply the Layout in the background
				await QueuedTask.Run(
					async () =>
					{
						// This runs on the QueuedTask thread and the returned task is awaited,
						// so an exception thrown inside it reaches the catch below.
						await KnowledgeGraphModule.ApplyLayoutToLinkChartMap(
							KnowledgeGraphModule.GetActiveKnowledgeGraphLayer(), 
							originalLayout.Algorithm,
							newLayout.Algorithm);
					});
			}
			catch (Exception ex)
			{
				// Failures while building or applying the layouts are caught here; they
				// are traced and the click otherwise does nothing.
				Trace.WriteLine("Failed to apply link chart layout: " + ex.Message);
			}
		}

		private void UpdateIcons()
		{
			LinkChartLayout layout = KnowledgeGraphModule.Current.ActiveLinkChartLayout;

			// When no layout is active, the images already on the button are kept rather than
			// cleared.
			if (layout != null)
			{
				this.LargeImage = GetImage(layout, isLarge: true);
				this.SmallImage = GetImage(layout, isLarge: false);
			}
		}

		private Object GetImage(LinkChartLayout layout, bool isLarge)
		{
			object image = null;
			string iconBaseName = string.Empty;
			// The size suffix is joined to a per-algorithm base name; for example, ForceDirected
			// with isLarge true gives "ForceDirectedLinkChartLayout32".
			string size = isLarge ? "32" : "16";

			switch (layout.LayoutAlgorithm)
			{
				case KnowledgeLinkChartLayoutAlgorithm.GridRandom:
					iconBaseName = "GridRandomLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.ForceDirected:
					iconBaseName = "ForceDirectedLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.LeafCircle:
					iconBaseName = "LeafCircleLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.Fusiform:
					iconBaseName = "FusiformLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.Community:
					iconBaseName = "CommunityLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.Geographic:
					iconBaseName = "GeographicLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.LeftToRight:
					iconBaseName = "LeftToRightLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.RightToLeft:
					iconBaseName = "RightToLeftLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.TopToBottom:
					iconBaseName = "TopToBottomLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.BottomToTop:
					iconBaseName = "BottomToTopLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.RadialTree:
					iconBaseName = "RadialTreeLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.NodeCentric:
					iconBaseName = "NodeCentricLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.TopToBottomHierarchy:
					iconBaseName = "TopToBottomHierarchyLinkChartLayout" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.BottomToTopHierarchy:
					iconBaseName = "BottomToTopHierarchyLinkChartLayout" + size;
					break;
				// The two timeline algorithms do not follow the naming pattern: vertical maps to
				// "MultiTimeline" and horizontal to "SingleTimeline".
				case KnowledgeLinkChartLayoutAlgorithm.TimelineVertical:
					iconBaseName = "MultiTimeline" + size;
					break;
				case KnowledgeLinkChartLayoutAlgorithm.TimelineHorizontal:
					iconBaseName = "SingleTimeline" + size;
					break;
			}

			// An algorithm with no case leaves the name empty, so no lookup is made and null is
			// returned; a resource that is missing or is not an ImageSource also gives null.
			if (!string.IsNullOrEmpty(iconBaseName))
			{
				image = Application.Current.Resources[iconBaseName] as ImageSource;
			}

			return image;
		}
	}
}
