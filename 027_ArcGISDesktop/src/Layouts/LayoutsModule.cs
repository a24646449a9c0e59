using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LayoutView = ArcGIS.Desktop.Layouts.LayoutView;
using MapView = ArcGIS.Desktop.Mapping.MapView;

namespace ArcGIS.Desktop.Layouts
{
	public sealed partial class LayoutsModule : Module, ILayoutSync, IElementSync, IDefaultStyleSync, IInternalLayoutsModule, IArcGISModuleMetadata, IElementClipboard, ILayoutSettingsInternal
	{
		internal static ArcGIS.Desktop.Internal.Reports.IReportHook ReportHook;


		#region align helper functions and commands

		void UpdateVerticalCenters(ref Placement[] graphicPlacements, ref Placement[] placements)
		{
			if (graphicPlacements == null || placements == null || graphicPlacements.Length != placements.Length || placements.Length < 3)
				return;
			// we need to sort the Top-Bottom into list
			var sortedList = new List<Tuple<int, double>>();
			for (int i = 0; i < graphicPlacements.Count(); i++)
			{
				sortedList.Add(new Tuple<int, double>(i, CenterY(graphicPlacements[i])));
			}
			sortedList.Sort((a, b) => a.Item2.CompareTo(b.Item2));
			var start = sortedList.First().Item2;
			var end = sortedList.Last().Item2;
			// Spacing between centers across the span from lowest to highest center. Example:
			// centers at 0, 3 and 10 with three items give spacing 5, so the middle item moves to
			// 5.
			var spacing = (end - start) / (graphicPlacements.Length - 1);

			// see if our margins are enough
			if (spacing < 0)
				spacing = 0;

			// The lowest and highest centers stay fixed and set the span; only the items between
			// them move.
			for (int i = 1; i < sortedList.Count - 1; i++) // don't do the first and last
			{
				var index = sortedList[i].Item1;
				// The offset is measured on the graphic placement but added to the simple
				// placement, so both must describe the same element at the same index.
				var moveTop = start + spacing * i - CenterY(graphicPlacements[index]);
				placements[index].y += moveTop;
				placements[index].bottom += moveTop;
			}
		}

		void UpdateHorizontalSpacing(ref Placement[] graphicPlacements, ref Placement[] placements)
		{
			if (graphicPlacements == null || placements == null || graphicPlacements.Length != placements.Length || placements.Length < 3)
				return;
			// we need to sort the Left-Right into list
			var sortedList = new List<Tuple<int, double>>();
			double total = 0;
			for (int i = 0; i < graphicPlacements.Count(); i++)
			{
				total += graphicPlacements[i].width;
				sortedList.Add(new Tuple<int, double>(i, graphicPlacements[i].left));
			}
			sortedList.Sort((a, b) => a.Item2.CompareTo(b.Item2));
			var start = sortedList.First().Item2;
			var end = graphicPlacements[sortedList.Last().Item1].left + graphicPlacements[sortedList.Last().Item1].width;
			// Gap per slot is the free span left after subtracting every width, split into count
			// minus one gaps. Example: span 0 to 30 with widths 5, 5 and 5 gives (30 - 0 - 15) / 2
			// = 7.5.
			var spacing = (end - start - total) / (graphicPlacements.Length - 1);

			// see if our margins are enough
			if (spacing < 0)
				spacing = 0;

			// The leftmost item stays put and anchors the chain; each later item is laid out from
			// the previous one's right edge.
			var first = sortedList[0].Item1;
			var targetleft = graphicPlacements[first].left + graphicPlacements[first].width + spacing;
			for (int i = 1; i < sortedList.Count; i++) // don't do the first
			{
				var index = sortedList[i].Item1;
				var move2left = targetleft - graphicPlacements[index].left;
				// adjust the actual placements for display
				placements[index].x += move2left;
				placements[index].left += move2left;
				// adjust the graphic placement for following calcualtions
				graphicPlacements[index].x += move2left;
				graphicPlacements[index].left += move2left;

				targetleft = graphicPlacements[index].left + graphicPlacements[index].width + spacing;
			}
		}

		void UpdateVerticalSpacing(ref Placement[] graphicPlacements, ref Placement[] placements)
		{
			if (graphicPlacements == null || placements == null || graphicPlacements.Length != placements.Length || placements.Length < 3)
				return;
			// we need to sort the Top-Bottom into list
			var sortedList = new List<Tuple<int, double>>();
			double total = 0;
			for (int i = 0; i < graphicPlacements.Count(); i++)
			{
				total += graphicPlacements[i].height;
				// Items are keyed by their top edge (bottom + height) and sorted in descending
				// order, so the chain runs from the top item downward.
				sortedList.Add(new Tuple<int, double>(i, graphicPlacements[i].bottom + graphicPlacements[i].height));
			}
			sortedList.Sort((a, b) => b.Item2.CompareTo(a.Item2));
			var start = sortedList.First().Item2;
			var end = graphicPlacements[sortedList.Last().Item1].bottom;
			// Free vertical span from the highest top to the lowest bottom, minus all heights,
			// split into count minus one gaps.
			var spacing = (start - end - total) / (graphicPlacements.Length - 1);

			// see if our margins are enough
			if (spacing < 0)
				spacing = 0;

			var first = sortedList[0].Item1;
			// The next item's top goes one gap below the current item's bottom.
			var targetbottom = graphicPlacements[first].bottom - spacing;
			for (int i = 1; i < sortedList.Count; i++) // don't do the first
			{
				var index = sortedList[i].Item1;
				// Shift that brings this item's top edge onto the target.
				var move2bottom = targetbottom - (graphicPlacements[index].bottom + graphicPlacements[index].height);
				// adjust the actual placements for display
				placements[index].y += move2bottom;
				placements[index].bottom += move2bottom;
				// adjust the graphic placement for following calcualtions
				graphicPlacements[index].y += move2bottom;
				graphicPlacements[index].bottom += move2bottom;

				targetbottom = graphicPlacements[index].bottom - spacing;
			}
		}

		void FitToMarginsImpl(bool fitWidth, bool fitHeight, View view, ref Placement[] graphicPlacements, ref Placement[] placements)
		{
			// Empty, null or mismatched arrays leave every placement unchanged.
			if (graphicPlacements?.Any() != true || placements?.Any() != true || graphicPlacements.Length != placements.Length)
				return;

			// grab the extent of the "page" that we are fitting into
			EnvelopeN pageExtent = null;
			var page = (view as LayoutViewInternal)?.Layout?.Page;
			// In a report the target is the active section's element bounds, not the page; the
			// section is read from ActiveElementView rather than from the view that was passed in.
			if (view is ReportViewInternal)
			{
				var section = (ActiveElementView as ReportViewInternal)?.Report?.ActiveSection;
				pageExtent = section?.QueryElementBounds();
			}
			else if (page != null)
			{
				var margin = page.Margin;
				if (margin != null)
					pageExtent = new EnvelopeN { XMin = margin.Left, YMin = margin.Bottom, XMax = page.Width - margin.Right, YMax = page.Height - margin.Top };
				else
					pageExtent = new EnvelopeN { XMin = 0, YMin = 0, XMax = page.Width, YMax = page.Height };
			}
			else if (view is MapViewInternal)
			{
				var extent = ((view as MapViewInternal).GetExtent());
				if (extent != null)
					pageExtent = new EnvelopeN { XMin = extent.XMin, YMin = extent.YMin, XMax = extent.XMax, YMax = extent.YMax };
			}

			// A view with no page, section or extent leaves the placements unchanged.
			if (pageExtent == null)
				return;

			if (fitWidth)
			{
				for (int i = 0; i < placements.Length; i++)
				{
					// The difference between the graphic and simple widths is treated as border or
					// frame extent that sits outside the content; it is kept so the outer edge
					// lands on the margin.
					var borderMargin = graphicPlacements[i].width - placements[i].width;
					if (borderMargin < 0)
						borderMargin = 0;
					// Scale is the share of the free width the content should fill. Example: a
					// target 7 wide with border 1 and width 3 gives 2, so the width becomes 6. A
					// zero width here would divide by zero.
					var scale = (pageExtent.XMax - pageExtent.XMin - borderMargin) / placements[i].width;
					placements[i].width *= scale;
					placements[i].sizeChanged = true;
					// now reset the left and let the anchor fix things for x
					placements[i].left = borderMargin / 2 + pageExtent.XMin;
					// x is the anchor point, so it is derived from the new left and width
					// according to which side the anchor sits on.
					switch (placements[i].anchor)
					{
						case Anchor.TopLeftCorner:
						case Anchor.LeftMiddle:
						case Anchor.BottomLeftCorner:
							placements[i].x = placements[i].left;
							break;
						case Anchor.TopMiddle:
						case Anchor.CenterPoint:
						case Anchor.BottomMiddle:
							placements[i].x = placements[i].left + placements[i].width / 2;
							break;
						case Anchor.TopRightCorner:
						case Anchor.RightMiddle:
						case Anchor.BottomRightCorner:
							placements[i].x = placements[i].left + placements[i].width;
							break;
					};
				}
			}

			if (fitHeight)
			{
				for (int i = 0; i < placements.Length; i++)
				{
					// Same border handling as the width pass, applied to height.
					var borderMargin = graphicPlacements[i].height - placements[i].height;
					if (borderMargin < 0)
						borderMargin = 0;
					var scale = (pageExtent.YMax - pageExtent.YMin - borderMargin) / placements[i].height;
					placements[i].height *= scale;
					placements[i].sizeChanged = true;
					placements[i].bottom = borderMargin / 2 + pageExtent.YMin;
					// now reset the bottom and let the anchor fix things for y
					switch (placements[i].anchor)
					{
						case Anchor.TopLeftCorner:
						case Anchor.TopMiddle:
						case Anchor.TopRightCorner:
							placements[i].y = placements[i].bottom + placements[i].height;
							break;
						case Anchor.LeftMiddle:
						case Anchor.CenterPoint:
						case Anchor.RightMiddle:
							placements[i].y = placements[i].bottom + placements[i].height / 2;
							break;
						case Anchor.BottomLeftCorner:
						case Anchor.BottomMiddle:
						case Anchor.BottomRightCorner:
							placements[i].y = placements[i].bottom;
							break;
					};
				}
			}
		}

		/// <summary>
		/// cmd
		/// 
		/// Left, Center, Right, Bottom, Middle, Top
		/// HorizontalCenters, VerticalCenters, HorizontalSpacing, VerticalSpacing
		/// SameSize, SameWidth, SameHeight
		/// Margins, MarginWidth, MarginHeight
		/// RotateLeft, RotateRight
		/// </summary>
		Task UpdatePlacementAsync(string cmd)
		{
			// make sure everything is supported (assumes it is called from a button)
			var view = ActiveElementView;
			if (view == null)
				return Task.FromResult(0);
			// Only containers that expose selection names and an operation manager can apply the
			// result.
			var elementContainer = view.ElementContainer as IElementContainerInternal;
			if (elementContainer == null)
				return Task.FromResult(0);
			var elements = ElementUtil.SelectedElements;
			if (elements == null || elements.Length < 1)
				return Task.FromResult(0);
			// Names must match the elements array index for index; the same-size commands address
			// elements by position.
			var selectedElementNames = elementContainer.SelectedElementNames;

			return QueuedTask.Run(() =>
			{
				// The mode chooses which extent the graphic placement reports: Graphic for the
				// size commands, Distribute for the spacing and centers commands, and the rotated
				// graphic for everything else.
				var placementMode = ElementPlacementOptions.RotatedGraphic;
				if (cmd.Contains("Same"))
					placementMode = ElementPlacementOptions.Graphic;
				if (cmd.Contains("Spacing") || cmd.Contains("Centers"))
					placementMode = ElementPlacementOptions.Distribute;

				// create a total list of the original graphic placements and the normal placement
				// (graphic placement is used to do a lot of the calculation since all the code is less ambiguous)
				var graphicPlacements = new Placement[elements.Length];
				for (int i = 0; i < elements.Length; i++)
					graphicPlacements[i] = elements[i].QueryPlacement(placementMode, true);
				var placements = new Placement[elements.Length];
				for (int i = 0; i < elements.Length; i++)
					placements[i] = elements[i].QueryPlacement(ElementPlacementOptions.Simple, true);
				// By default every selected element is updated; the size commands narrow this to
				// exclude the first element.
				var updatingElementNames = selectedElementNames;
				var updatingPlacements = placements;
				var bounds = GetAlignTarget(graphicPlacements);

				// With a report hook present, the active report section replaces the computed
				// align target.
				if (ReportHook != null)
				{
					var section = (ActiveElementView as ReportViewInternal)?.Report?.ActiveSection;
					if (section != null)
						bounds = section.QueryElementBounds();
				}

				switch (cmd)
				{
					#region alignment
					case "Left":
						{
							for (int i = 0; i < placements.Length; i++)
							{
								var move2left = bounds.XMin - graphicPlacements[i].left;
								placements[i].x += move2left;
								placements[i].left += move2left;
							}
						}
						break;
					case "Center":
						{
							for (int i = 0; i < placements.Length; i++)
							{
								// special case - scalebars that are aligned to zeropoint
								if (elements[i].CIMElement is CIMScaleBar && (elements[i].CIMElement as CIMScaleBar).AlignToZeroPoint)
								{
									var move2left = (bounds.XMin + bounds.XMax) / 2 - graphicPlacements[i].x;
									placements[i].x += move2left;
									placements[i].left += move2left;
								}
								else
								{
									var move2left = (bounds.XMin + bounds.XMax) / 2 - (graphicPlacements[i].left + graphicPlacements[i].width / 2);
									placements[i].x += move2left;
									placements[i].left += move2left;
								}
							}
						}
						break;
					case "Right":
						{
							for (int i = 0; i < placements.Length; i++)
							{
								var move2left = bounds.XMax - (graphicPlacements[i].left + graphicPlacements[i].width);
								placements[i].x += move2left;
								placements[i].left += move2left;
							}
						}
						break;
					case "Bottom":
						{
							for (int i = 0; i < placements.Length; i++)
							{
								var move2bottom = bounds.YMin - graphicPlacements[i].bottom;
								placements[i].y += move2bottom;
								placements[i].bottom += move2bottom;
							}
						}
						break;
					case "Middle":
						{
							for (int i = 0; i < placements.Length; i++)
							{
								var move2bottom = (bounds.YMin + bounds.YMax) / 2 - (graphicPlacements[i].bottom + graphicPlacements[i].height / 2);
								placements[i].y += move2bottom;
								placements[i].bottom += move2bottom;
							}
						}
						break;
					case "Top":
						{
							for (int i = 0; i < placements.Length; i++)
							{
								var move2bottom = bounds.YMax - (graphicPlacements[i].bottom + graphicPlacements[i].height);
								placements[i].y += move2bottom;
								placements[i].bottom += move2bottom;
							}
						}
						break;
					case "HorizontalCenters":
						{
							// use a graphic placement to do the computation
							UpdateHorizontalCenters(ref graphicPlacements, ref placements);
						}
						break;
					case "VerticalCenters":
						{
							// use a graphic placement to do the computation
							UpdateVerticalCenters(ref graphicPlacements, ref placements);
						}
						break;
					case "HorizontalSpacing":
						UpdateHorizontalSpacing(ref graphicPlacements, ref placements);
						break;
					case "VerticalSpacing":
						{
							// use a graphic placement to do the computation
							UpdateVerticalSpacing(ref graphicPlacements, ref placements);
						}
						break;
					#endregion
					#region same size
					case "SameSize":
						{
							// Index 0 is the reference and is never resized; its graphic size is
							// the value to copy.
							for (int i = 1; i < placements.Length; i++)
							{
								// maybe no set the box, see if the actual gaphic size is set
								var box = placements[i];
								// A zero or negative reference size is skipped so that a
								// degenerate element does not collapse the others.
								if (0 < graphicPlacements[0].width)
									box.width = graphicPlacements[0].width;
								if (0 < graphicPlacements[0].height)
									box.height = graphicPlacements[0].height;

								try
								{
									// The graphic size is converted back into a simple placement
									// for this element. On failure, the unconverted original
									// placement is kept but still flagged as changed.
									placements[i] = ElementService.ConvertElementPlacement(Project.Current.GetID(), elementContainer.URI, selectedElementNames[i], box);
								}
								catch (Exception exc)
								{
									Utilities.LogError($"ConvertElementPlacement failed: {exc}");
								}
								placements[i].sizeChanged = true;
							}
							// The reference element is dropped from the update so the operation
							// touches only the resized elements.
							updatingElementNames = selectedElementNames.Where((string name, int index) => { return 0 < index; })?.ToArray();
							updatingPlacements = placements.Where((Placement p, int index) => { return 0 < index; })?.ToArray();
						}
						break;
					case "SameWidth":
						{
							for (int i = 1; i < placements.Length; i++)
							{
								// maybe no set the box, see if the actual gaphic size is set
								if (0 < graphicPlacements[0].width)
								{
									var box = placements[i];
									box.width = graphicPlacements[0].width;
									// The element's own graphic height is kept so that only the
									// width follows the reference.
									box.height = graphicPlacements[i].height;
									try
									{
										placements[i] = ElementService.ConvertElementPlacement(Project.Current.GetID(), elementContainer.URI, selectedElementNames[i], box);
									}
									catch (Exception exc)
									{
										Utilities.LogError($"ConvertElementPlacement failed: {exc}");
									}
									placements[i].sizeChanged = true;
								}
							}
							updatingElementNames = selectedElementNames.Where((string name, int index) => { return 0 < index; })?.ToArray();
							updatingPlacements = placements.Where((Placement p, int index) => { return 0 < index; })?.ToArray();
						}
						break;
					case "SameHeight":
						{
							for (int i = 1; i < placements.Length; i++)
							{
								// maybe no set the box, see if the actual gaphic size is set
								if (0 < graphicPlacements[0].height)
								{
									var box = placements[i];
									box.height = graphicPlacements[0].height;
									// The element's own graphic width is kept so that only the
									// height follows the reference.
									box.width = graphicPlacements[i].width;
									try
									{
										placements[i] = ElementService.ConvertElementPlacement(Project.Current.GetID(), elementContainer.URI, selectedElementNames[i], box);
									}
									catch (Exception exc)
									{
										Utilities.LogError($"ConvertElementPlacement failed: {exc}");
									}
									placements[i].sizeChanged = true;
								}
							}
							updatingElementNames = selectedElementNames.Where((string name, int index) => { return 0 < index; })?.ToArray();
							updatingPlacements = placements.Where((Placement p, int index) => { return 0 < index; })?.ToArray();
						}
						break;
					#endregion
					#region fit to margins
					case "Margins":
						{
							// use the graphic placements for computation since they are 'in sync' for width/height
							FitToMarginsImpl(true, true, view, ref graphicPlacements, ref placements);
						}
						break;
					case "MarginWidth":
						{
							// use the graphic placements for computation since they are 'in sync' for width/height
							FitToMarginsImpl(true, false, view, ref graphicPlacements, ref placements);
						}
						break;
					case "MarginHeight":
						{
							// use the graphic placements for computation since they are 'in sync' for width/height
							FitToMarginsImpl(false, true, view, ref graphicPlacements, ref placements);
						}
						break;
					#endregion
					#region rotate
					case "RotateLeft":
						{
							for (int i = 0; i < placements.Length; i++)
							{
								// A positive rotation turns counterclockwise, a quarter turn per
								// command; the value is not wrapped to 0 to 360.
								placements[i].rotation += 90;
								placements[i].rotationChanged = true;
							}
						}
						break;
					case "RotateRight":
						{
							for (int i = 0; i < placements.Length; i++)
							{
								placements[i].rotation -= 90;
								placements[i].rotationChanged = true;
							}
						}
						break;
						#endregion
				}

				// All changes go into one operation so that a single undo restores every element.
				var updatingOperation = new ApplyPlacementOperation(Project.Current.GetID(), elementContainer.URI, updatingElementNames, updatingPlacements);
				// Blocking wait inside the queued task keeps the operation applied before the task
				// completes.
				elementContainer.OperationManager.DoAsync(updatingOperation).Wait();
			});
		}
		#endregion



		#region align
		//12.2
		internal bool CanAlignLeft => CanAlign;

		/// <summary>
		/// Align the currently selected elements to the left side of the page
		/// </summary>
		internal async void AlignLeft()
		{
			// try to catch early
			if (!CanAlignLeft)
				return;

			await UpdatePlacementAsync("Left");
		}

		//12.2
		internal bool CanAlignCenter => CanAlign;
		/// <summary>
		/// align the currently selected elements to the center of the page
		/// </summary>
		internal async void AlignCenter()
		{
			// try to catch early
			if (!CanAlignCenter)
				return;

			await UpdatePlacementAsync("Center");
		}

		//12.2
		internal bool CanAlignRight => CanAlign;
		/// <summary>
		/// align the currently selected elements to the right of the page
		/// </summary>
		internal async void AlignRight()
		{
			// try to catch early
			if (!CanAlignRight)
				return;

			await UpdatePlacementAsync("Right");
		}

		//12.2
		internal bool CanAlignBottom => CanAlign;
		/// <summary>
		/// align the currently selected elements to the bottom of the page
		/// </summary>
		internal async void AlignBottom()
		{
			// try to catch early
			if (!CanAlignBottom)
				return;

			await UpdatePlacementAsync("Bottom");
		}

		//12.2
		internal bool CanAlignMiddle => CanAlign;
		/// <summary>
		/// align the currently selected elements to the middle of the page
		/// </summary>
		internal async void AlignMiddle()
		{
			// try to catch early
			if (!CanAlignMiddle)
				return;

			await UpdatePlacementAsync("Middle");
		}

		//12.2
		internal bool CanAlignTop => CanAlign;
		/// <summary>
		/// align the currently selected elements to the top of the page
		/// </summary>
		internal async void AlignTop()
		{
			// try to catch early
			if (!CanAlignTop)
				return;

			await UpdatePlacementAsync("Top");
		}

		//12.2
		bool CanDistribute
		{
			get
			{
				// Distributing needs at least three elements, since the two outer ones stay fixed.
				string[] selected = ActiveElementView?.ElementContainerInternal?.SelectedElementNames;
				if (selected == null)
					return false;
				if (selected.Length < 3)
					return false;
				return true;
			}
		}

		//12.2
		internal bool CanDistributeHorizontalCenters => CanDistribute;
		/// <summary>
		/// distribute the centers of the currently selected elements horizontally at even intervals
		/// </summary>
		internal async void DistributeHorizontalCenters()
		{
			// try to catch early
			if (!CanDistributeHorizontalCenters)
				return;

			await UpdatePlacementAsync("HorizontalCenters");
		}

		//12.2
		internal bool CanDistributeVerticalCenters => CanDistribute;
		/// <summary>
		/// distribute the centers of the currently selected elements vertically at even intervals
		/// </summary>
		internal async void DistributeVerticalCenters()
		{
			// try to catch early
			if (!CanDistributeVerticalCenters)
				return;

			await UpdatePlacementAsync("VerticalCenters");
		}

		//12.2
		internal bool CanDistributeHorizontalSpacing => CanDistribute;
		/// <summary>
		/// distribute the currently selected elements horizontally so the gaps between them are even
		/// </summary>
		internal async void DistributeHorizontalSpacing()
		{
			// try to catch early
			if (!CanDistributeHorizontalSpacing)
				return;

			await UpdatePlacementAsync("HorizontalSpacing");
		}

		//12.2
		internal bool CanDistributeVerticalSpacing => CanDistribute;
		/// <summary>
		/// distribute the currently selected elements vertically so the gaps between them are even
		/// </summary>
		internal async void DistributeVerticalSpacing()
		{
			// try to catch early
			if (!CanDistributeVerticalSpacing)
				return;

			await UpdatePlacementAsync("VerticalSpacing");
		}

		//12.2
		bool CanSize
		{
			get
			{
				string[] selected = ActiveElementView?.ElementContainerInternal?.SelectedElementNames;
				if (selected == null)
					return false;
				if (selected.Length < 2)
					return false;
				return true;
			}
		}

		//12.2
		internal bool CanMakeSameSize
		{
			get
			{
				// The first element is the reference, so only the elements after it must be free
				// of a locked aspect ratio.
				if (ElementUtil.SelectedElements?.Where((Element e, int index) => { return 0 < index; })?.All((Element e) => { return !e.CIMElement.LockedAspectRatio; }) != true)
					return false;
				return CanSize;
			}
		}
		/// <summary>
		/// Make the width and height of the selected elements the same as the first element selected
		/// </summary>
		internal async void MakeSameSize()
		{
			// try to catch early
			if (!CanMakeSameSize)
				return;

			await UpdatePlacementAsync("SameSize");
		}

		//12.2
		internal bool CanMakeSameWidth => CanSize;
		/// <summary>
		/// Make the width of the selected elements the same as the first element selected
		/// </summary>
		internal async void MakeSameWidth()
		{
			// try to catch early
			if (!CanMakeSameWidth)
				return;

			await UpdatePlacementAsync("SameWidth");
		}

		//12.2
		internal bool CanMakeSameHeight => CanSize;
		/// <summary>
		/// Make the height of the selected elements the same as the first element selected
		/// </summary>
		internal async void MakeSameHeight()
		{
			// try to catch early
			if (!CanMakeSameHeight)
				return;

			await UpdatePlacementAsync("SameHeight");
		}

		//12.2
		internal bool CanFitToMargins
		{
			get
			{
				// ignore aspect locked
				if (ElementUtil.GetSelectedElements(ActiveElementView?.ElementContainer)?.Any((Element e) => { return e.CIMElement.LockedAspectRatio; }) == true)
					return false;

				// we support it when in any layout (not use with scale ratio though)
				if (ActiveElementView is LayoutViewInternal)
					return ActiveElementView?.ElementContainerInternal?.SelectedElementNames?.Any() == true;

				return false;
			}
		}
		/// <summary>
		/// Resize and position the selected elements so that they fit within the margins of their containing page
		/// </summary>
		internal async void FitToMargins()
		{
			// try to catch early
			if (!CanFitToMargins)
				return;

			await UpdatePlacementAsync("Margins");
		}

		//12.2
		internal bool CanFitToMarginWidth
		{
			get
			{
				// we support it when in any layout (not use with scale ratio though)
				if (ActiveElementView is LayoutViewInternal)
					return ActiveElementView?.ElementContainerInternal?.SelectedElementNames?.Any() == true;

				return false;
			}
		}
		/// <summary>
		/// Adjust the width of the selected elements to fit between the left and right margins of their containing page without changing the height
		/// </summary>
		internal async void FitToMarginWidth()
		{
			// try to catch early
			if (!CanFitToMarginWidth)
				return;

			await UpdatePlacementAsync("MarginWidth");
		}
		#endregion
	}
}
