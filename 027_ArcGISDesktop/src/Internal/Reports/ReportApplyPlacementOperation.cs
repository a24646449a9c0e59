/*
 * Applies placement edits from the caller to report layout elements as one undoable operation. The
 * constructor drops whole report sections from the list. For a single report section element, it
 * hands the work to a ReportChangeSectionHeightOperation, whose Name, Category, Do, Redo and Undo
 * are then used instead. Otherwise Initialize runs once, at the first InternalDo, to query old
 * placements, clamp new ones into their containing section, rescale attachment frame images and
 * find section and page changes caused by a height edit. Do and Undo then push page, section,
 * attachment and element changes to the layout and element services in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using static ArcGIS.Desktop.Internal.Reports.ReportUtilities;

namespace ArcGIS.Desktop.Internal.Reports
{
	internal class ReportApplyPlacementOperation : Operation
	{
		/// <summary>
		/// Attachment frame CIM definitions whose ImageHeight and ImageWidth Initialize recomputed;
		/// InternalDo serializes them to JSON and pushes them by name, and a non-empty list also
		/// makes Undo restore the old payloads.
		/// </summary>
		private readonly List<CIMElement> _attachmentChanges = new List<CIMElement>();
		private int _currentProjectID;
		/// <summary>
		/// Changes for the elements that are not ReportSection or ReportRelateSection; each holds
		/// the requested NewPlacement and, after Initialize, the queried OldPlacement that Undo
		/// applies.
		/// </summary>
		private List<ElementPlacementChange> _elementChanges;
		/// <summary>
		/// Guards Initialize so old placements are queried and clamping is done only once; Redo
		/// reruns InternalDo with the values already worked out.
		/// </summary>
		private bool _initialized;
		private Layout _layout;
		/// <summary>
		/// Passed unchanged to every ApplyElementPlacement call and to the height operation; the
		/// shorter constructor supplies -1.
		/// </summary>
		private int _interactiveToken;
		/// <summary>
		/// Full payloads of the attachment frames just before InternalDo replaced them, restored by
		/// Undo under the names in _newAttachmentNames.
		/// </summary>
		private ICIMPayload[] _oldAttachmentPayloads;
		/// <summary>
		/// Page definition change from GetReportSectionHeightChangedItems; Do sets its new payload
		/// and Undo its old one, and it stays null when no section height change yields a result.
		/// </summary>
		private CIMDefinitionChange _pageChange;
		/// <summary>
		/// Placements of report sections affected by an element's height change; null until
		/// Initialize finds such a change, and set at most once.
		/// </summary>
		private List<ElementPlacementChange> _reportSectionChanges;
		private string[] _newAttachmentNames;
		/// <summary>
		/// When set, every override forwards to it and the placement logic here is not used.
		/// </summary>
		private ReportChangeSectionHeightOperation _heightOperation;

		/// <summary>The placement applied with no interactive edit under way (the token -1, as the placement panel passes it).</summary>
		public ReportApplyPlacementOperation(int currentProjectID, string layoutPath, string[] elementNames, ServiceContracts.Placement[] placements)
			: this(currentProjectID, layoutPath, elementNames, placements, -1)
		{
		}

		/// <summary>
		/// Names and placements are paired by index, so placements must be at least as long as
		/// elementNames. _initialized is left false so the placement queries wait until the first
		/// InternalDo.
		/// </summary>
		public ReportApplyPlacementOperation(int currentProjectID, string layoutPath, string[] elementNames, ServiceContracts.Placement[] placements, int interactiveToken)
		{
			_currentProjectID = currentProjectID;
			_layout = LayoutsModule.Current.GetLayout(layoutPath);
			_elementChanges = new List<ElementPlacementChange>();
			IElementContainer container = _layout;
			for (int i = 0; i < elementNames.Length; i++)
			{
				// A name that FindElement does not find passes both tests and is kept.
				if (!(container.FindElement(elementNames[i], true) is ReportSection) && !(container.FindElement(elementNames[i], true) is ReportRelateSection))
				{
					_elementChanges.Add(new ElementPlacementChange() { ElementName = elementNames[i], NewPlacement = placements[i] });
				}
			}
			_interactiveToken = interactiveToken;
			// Runs after _elementChanges and _interactiveToken are set, because it reads both when
			// building the height operation.
			CheckForSectionHeigthChange();
			_initialized = false;
		}

		/// <summary>
		/// The label is chosen from the first change only, checking rotation, then size, then
		/// position, and falling back to the rename text; with more than one change the shared
		/// multiple-elements text replaces the element name.
		/// </summary>
		public override string Name
		{
			get
			{
				if (_heightOperation != null)
					return _heightOperation.Name;
				string name = _elementChanges.Count == 1 ? _elementChanges[0].ElementName : Resources.MultipleElements;
				if (_elementChanges[0].RotationChanged)
					return string.Format(Resources.OperationRotateElements, name);
				if (_elementChanges[0].SizeChanged)
					return string.Format(Resources.OperationScaleElementName, name);
				if (_elementChanges[0].PositionChanged)
					return string.Format(Resources.OperationMoveElements, name);

				return string.Format(Resources.OperationRenameElement, name);
			}
		}

		public override string Category
		{
			get
			{
				if (_heightOperation != null)
				{
					return _heightOperation.Category;
				}
				return Resources.Operations_ElementCategory;
			}
		}

		#region Operation Overrides

		/// <summary>
		/// The height operation, when present, does all the work; otherwise InternalDo runs on the
		/// queued task.
		/// </summary>
		protected override Task DoAsync()
		{
			if (_heightOperation != null)
				return _heightOperation.DoAsyncImpl();
			return QueuedTask.Run(() => InternalDo());
		}

		/// <summary>
		/// Calls InternalDo on the current thread instead of queuing it, so the caller must already
		/// be on the thread InternalDo checks for.
		/// </summary>
		protected override bool Do()
		{
			if (_heightOperation != null)
				return _heightOperation.DoImpl();
			return InternalDo();
		}

		/// <summary>
		/// Redo repeats Do; because _initialized is already true, the stored old and new placements
		/// are reused rather than queried again.
		/// </summary>
		protected override Task RedoAsync()
		{
			if (_heightOperation != null)
				return _heightOperation.RedoAsyncImpl();
			return DoAsync();
		}

		/// <summary>
		/// Async Undo()
		/// </summary>
		protected override Task UndoAsync()
		{
			if (_heightOperation != null)
				return _heightOperation.UndoAsyncImpl();
			return QueuedTask.Run(() => InternalUndo());
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Returns false when the constructor kept no element or when a service call throws;
		/// exceptions go to BlindCatchHandler and are not rethrown. The page is set first, then
		/// section placements, then attachment payloads, and the chosen elements are placed last.
		/// </summary>
		private bool InternalDo()
		{
			Interop.ThrowOnWrongThread();
			Initialize();
			try
			{
				if (_elementChanges.Count == 0)
					return false;

				if (_pageChange != null)
				{
					LayoutsModule.LayoutService.SetPage(_currentProjectID, _layout.URI, _pageChange.NewDefinitionPayload, ServiceContracts.PageUpdateHint.Other, false);
				}

				/// Also apply the report section changes
				if (_reportSectionChanges != null)
				{
					// Section placements from GetReportSectionHeightChangedItems are applied as
					// one batch with the same token.
					LayoutsModule.ElementService.ApplyElementPlacement(_currentProjectID, _layout.URI, _reportSectionChanges.Select(change => change.ElementName).ToArray(), _reportSectionChanges.Select(change => change.NewPlacement).ToArray(), _interactiveToken, 0);
				}
				if (_attachmentChanges?.Any() == true)
				{
					var newPayloads = new ICIMPayload[_attachmentChanges.Count];
					for (int i = 0; i < _attachmentChanges.Count; i++)
					{
						newPayloads[i] = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(_attachmentChanges[i], CIMPayloadFormat.JSON);
					}
					// Attachment payloads are swapped for the changed attachment frames by name. The old
					// payloads are queried first, so that Undo can restore them.
					var names = _attachmentChanges.Select(element => element.Name).ToArray();
					_oldAttachmentPayloads = LayoutsModule.ElementService.QueryElements(_currentProjectID, _layout.URI, names, ServiceContracts.SerializationFlags.complete);
					// Elements are looked up before UpdateElements so their CIM names can be read
					// afterwards; a name that is not found gives a null entry and later a null
					// name.
					var newElements = names.Select(elementName => ((IElementContainer)_layout)?.FindElement(elementName, true))?.Cast<Element>().ToList();
					LayoutsModule.ElementService.UpdateElements(_currentProjectID, _layout.URI, names, newPayloads, 0, true);
					// These names, read after the update, are the ones Undo passes back to
					// UpdateElements with the old payloads.
					_newAttachmentNames = newElements?.Select(e => e?.CIMElement?.Name)?.ToArray();
				}

				// The chosen elements get their NewPlacement values, which Initialize may have
				// clamped.
				LayoutsModule.ElementService.ApplyElementPlacement(_currentProjectID, _layout.URI, _elementChanges.Select(change => change.ElementName).ToArray(), _elementChanges.Select(change => change.NewPlacement).ToArray(), _interactiveToken, 0);
				return true;
			}
			catch (Exception ex)
			{
				ex.BlindCatchHandler();
			}
			return false;
		}

		/// <summary>
		/// Mirrors InternalDo in the same order, using the old page payload, the sections' and
		/// elements' OldPlacement values and the saved attachment payloads. All the work is wrapped
		/// in ReportUtilities.BlindCatchHandler.
		/// </summary>
		private void InternalUndo()
		{
			Interop.ThrowOnWrongThread();
			ReportUtilities.BlindCatchHandler(() =>
			{
				if (_pageChange != null)
				{
					LayoutsModule.LayoutService.SetPage(_currentProjectID, _layout.URI, _pageChange.OldDefinitionPayload, ServiceContracts.PageUpdateHint.Other, false);
				}

				/// Also undo the report section changes
				if (_reportSectionChanges != null)
				{
					LayoutsModule.ElementService.ApplyElementPlacement(_currentProjectID, _layout.URI, _reportSectionChanges.Select(change => change.ElementName).ToArray(), _reportSectionChanges.Select(change => change.OldPlacement).ToArray(), _interactiveToken, 0);
				}

				if (_attachmentChanges?.Any() == true)
				{
					// Both arrays are filled only in InternalDo's attachment step, so that step
					// must have run before Undo.
					LayoutsModule.ElementService.UpdateElements(_currentProjectID, _layout.URI, _newAttachmentNames, _oldAttachmentPayloads, 0, true);
				}
				LayoutsModule.ElementService.ApplyElementPlacement(_currentProjectID, _layout.URI, _elementChanges.Select(change => change.ElementName).ToArray(), _elementChanges.Select(change => change.OldPlacement).ToArray(), _interactiveToken, 0);
			});
		}

		/// <summary>
		/// _initialized is set before any work, so a failure part way leaves the partly adjusted
		/// changes in place and is not retried. An exception that escapes the loop goes to
		/// BlindCatchHandler.
		/// </summary>
		private void Initialize()
		{
			if (_initialized)
				return;

			try
			{
				_initialized = true;

				if (_elementChanges.Count == 0)
					return;

				var names = new HashSet<string>();
				IElementContainer container = _layout;
				/// First, update the new placements based on the old placements (assuming we didn't have a complete new placement from Avatar).
				foreach (var elementChange in _elementChanges)
				{
					names.Add(elementChange.ElementName);
					try
					{
						// Every coordinate field of NewPlacement goes through EnsureNotNaN with
						// the matching old field, so any subset of them may arrive as NaN.
						elementChange.OldPlacement = LayoutsModule.ElementService.QueryElementPlacement(_currentProjectID, _layout.URI, elementChange.ElementName, ServiceContracts.ElementPlacementOptions.Simple);
						EnsureNotNaN(ref elementChange.NewPlacement.bottom, elementChange.OldPlacement.bottom);
						EnsureNotNaN(ref elementChange.NewPlacement.height, elementChange.OldPlacement.height);
						EnsureNotNaN(ref elementChange.NewPlacement.left, elementChange.OldPlacement.left);
						EnsureNotNaN(ref elementChange.NewPlacement.rotation, elementChange.OldPlacement.rotation);
						EnsureNotNaN(ref elementChange.NewPlacement.width, elementChange.OldPlacement.width);
						EnsureNotNaN(ref elementChange.NewPlacement.x, elementChange.OldPlacement.x);
						EnsureNotNaN(ref elementChange.NewPlacement.y, elementChange.OldPlacement.y);
					}
					catch (Exception)
					{
						// query placement can fail. Just continue on.
						elementChange.OldPlacement = new ServiceContracts.Placement();
					}

					// The change flags are copied from the new placement onto the old one, so the
					// placement Undo applies reports the same anchor, aspect, rotation and size
					// changes.
					elementChange.OldPlacement.anchorChanged = elementChange.NewPlacement.anchorChanged;
					elementChange.OldPlacement.lockedAspectChanged = elementChange.NewPlacement.lockedAspectChanged;
					elementChange.OldPlacement.rotationChanged = elementChange.NewPlacement.rotationChanged;
					elementChange.OldPlacement.sizeChanged = elementChange.NewPlacement.sizeChanged;

					/// Look for secondary effects to other placements.
					if (_reportSectionChanges == null)
					{
						// Only the first height change that yields a result sets the section and
						// page changes, because the null check skips the rest; reportElement is
						// passed as null when the element is not a ReportSectionElement.
						var reportElement = container.FindElement(elementChange.ElementName, true) as ReportSectionElement;
						if (elementChange.HeightChanged)
						{
							var result = ElementPlacementChange.GetReportSectionHeightChangedItems(_layout, reportElement, elementChange);
							if (result != null)
							{
								_reportSectionChanges = result.Item1;
								_pageChange = result.Item2;
							}
						}
					}

					// Attachment frames whose size changed get their image size rescaled instead
					// of being clamped into a section; every other element, including an
					// attachment frame without a size change, goes through
					// AdjustPlacementInSection.
					if (container.FindElement(elementChange.ElementName, true) is AttachmentFrame attachmentElement && elementChange.NewPlacement.sizeChanged)
					{
						// The number of grid rows and columns stays the same and the image size changes to fill the frame.
						if (attachmentElement.CIMElement is CIMAttachmentFrame)
						{
							var attachmentFrameCIM = attachmentElement.CIMElement as CIMAttachmentFrame;
							// given height & number of rows, set image height.
							int numRows = Math.Max(Math.Abs(attachmentFrameCIM.GridRows), 1);
							double oldMarginHeight = Math.Max((elementChange.OldPlacement.height - attachmentFrameCIM.ImageHeight * numRows) / (2 * numRows), 0);
							attachmentFrameCIM.ImageHeight = Math.Max((Math.Abs(elementChange.NewPlacement.height) - 2 * oldMarginHeight * numRows) / numRows, 0.0000001);
							// do the same for width
							int numCols = Math.Max(Math.Abs(attachmentFrameCIM.GridColumns), 1);
							// Width uses the same formula with GridColumns, ImageWidth and the old
							// and new widths.
							double oldMarginWidth = Math.Max((elementChange.OldPlacement.width - attachmentFrameCIM.ImageWidth * numCols) / (2 * numCols), 0);
							attachmentFrameCIM.ImageWidth = Math.Max((Math.Abs(elementChange.NewPlacement.width) - 2 * oldMarginWidth * numCols) / numCols, 0.0000001);
							// Update
							_attachmentChanges.Add(attachmentFrameCIM);

						}
					}
					else
						AdjustPlacementInSection(elementChange);
				}
			}
			catch (Exception ex)
			{
				// Something bad happened with the initial placement. The best we can do is punt and not do anything.
				ex.BlindCatchHandler();
			}
		}

		/// <summary>
		/// Creates the height operation only when exactly one element is changed and it is a
		/// ReportSectionElement other than a ReportSection or ReportRelateSection; only the new
		/// height is passed on. The return value tells whether it did so, and the constructor does
		/// not read it.
		/// </summary>
		private bool CheckForSectionHeigthChange()
		{
			if (_elementChanges.Count == 1)
			{
				var reportSectionElement = ((IElementContainer)_layout).FindElement(_elementChanges[0].ElementName, true) as ReportSectionElement;
				if (reportSectionElement != null &&
					!(reportSectionElement is ReportSection) &&
					!(reportSectionElement is ReportRelateSection))
				{
					_heightOperation = new ReportChangeSectionHeightOperation(_layout, _elementChanges[0].ElementName, _elementChanges[0].NewPlacement.height, _interactiveToken);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clamps NewPlacement in place so the element stays inside the report section that
		/// contains it. It does nothing if the layout has no report, the element has no container
		/// section, or neither size nor position changed. Size is clamped first, then position,
		/// both against the bounds from QueryElementBounds.
		/// </summary>
		private void AdjustPlacementInSection(ElementPlacementChange elementChange)
		{
			var report = _layout.FindReport();
			if (report == null)
				return;

			var section = report.FindContainerReportSectionElement(elementChange.ElementName);
			if (section == null)
				return;

			// Don't allow an element (other than a section, which is handled above) to be interactively resized outside of its container section
			if (elementChange.SizeChanged || elementChange.PositionChanged)
			{
				var sectionBounds = section.QueryElementBounds();
				var elementBounds = PlacementToBounds(elementChange.NewPlacement);
				// An element already inside the section on all four sides keeps its requested
				// placement, and no position clamping happens either.
				if (elementBounds.XMin >= sectionBounds.XMin && elementBounds.XMax <= sectionBounds.XMax &&
					elementBounds.YMin >= sectionBounds.YMin && elementBounds.YMax <= sectionBounds.YMax)
					return; // All contained, we're done.

				if (elementChange.SizeChanged)
				{
					// ratio stays 1 unless the aspect is locked; it is width over height of the
					// requested placement before any cut, and is used to rebuild the other side
					// after one side is cut.
					double ratio = 1;
					if (elementChange.NewPlacement.lockedAspect)
						ratio = elementChange.NewPlacement.width / elementChange.NewPlacement.height;

					// Height is cut by anchor row. A bottom anchor keeps bottom and stops at the
					// section top; a middle anchor keeps y and takes twice the smaller distance to
					// top or bottom; a top anchor keeps y as the top edge and stops at the section
					// bottom. Example: section Y 0 to 10, centre anchor at y 7 and height 8 span 3
					// to 11, so height becomes 2 * min(3, 7) = 6, spanning 4 to 10.
					if (elementChange.HeightChanged)
					{
						// ensure top edge won't go above the top   
						if (((elementChange.NewPlacement.anchor == Anchor.BottomLeftCorner) || (elementChange.NewPlacement.anchor == Anchor.BottomMidPoint) || (elementChange.NewPlacement.anchor == Anchor.BottomRightCorner)) && (elementBounds.YMax > sectionBounds.YMax))
						{
							elementChange.NewPlacement.height = sectionBounds.YMax - elementChange.NewPlacement.bottom;
						}

						// ensure centre won't go above above the top or below the bottom
						else if (((elementChange.NewPlacement.anchor == Anchor.LeftMidPoint) || (elementChange.NewPlacement.anchor == Anchor.CenterPoint) || (elementChange.NewPlacement.anchor == Anchor.RightMidPoint)) && ((elementBounds.YMax > sectionBounds.YMax) || (elementBounds.YMin < sectionBounds.YMin)))
						{
							elementChange.NewPlacement.height = 2 * Math.Min((sectionBounds.YMax - elementChange.NewPlacement.y), (elementChange.NewPlacement.y - sectionBounds.YMin));
						}

						// ensure the bottom edge won't go below the bottom
						if (((elementChange.NewPlacement.anchor == Anchor.TopLeftCorner) || (elementChange.NewPlacement.anchor == Anchor.TopMidPoint) || (elementChange.NewPlacement.anchor == Anchor.TopRightCorner)))
						{
							if (elementBounds.YMin < sectionBounds.YMin)
							{
								elementChange.NewPlacement.height = elementChange.NewPlacement.y - sectionBounds.YMin;
							}
						}

						// With a locked aspect the width follows the new height, is then cut
						// against the section side the anchor column leaves free, and the height
						// is brought back to the ratio.
						if (elementChange.NewPlacement.lockedAspect)
						{
							elementChange.NewPlacement.width = elementChange.NewPlacement.height * ratio;

							// ensure right edge won't go over the right edge
							if (((elementChange.NewPlacement.anchor == Anchor.BottomLeftCorner) || (elementChange.NewPlacement.anchor == Anchor.LeftMidPoint) || (elementChange.NewPlacement.anchor == Anchor.TopLeftCorner)) && (elementChange.NewPlacement.width > sectionBounds.XMax - elementChange.NewPlacement.x))
							{
								elementChange.NewPlacement.width = sectionBounds.XMax - elementChange.NewPlacement.x;
								elementChange.NewPlacement.height = elementChange.NewPlacement.width / ratio;
							}

							// ensure outer edges won't go over the left or right edge
							else if (((elementChange.NewPlacement.anchor == Anchor.BottomMidPoint) || (elementChange.NewPlacement.anchor == Anchor.CenterPoint) || (elementChange.NewPlacement.anchor == Anchor.TopMidPoint)) && ((elementChange.NewPlacement.x + elementChange.NewPlacement.width / 2) > sectionBounds.XMax || (elementChange.NewPlacement.x - elementChange.NewPlacement.width / 2) < sectionBounds.XMin))
							{
								elementChange.NewPlacement.width = 2 * Math.Min(sectionBounds.XMax - elementChange.NewPlacement.x, (elementChange.NewPlacement.x - sectionBounds.XMin));
								elementChange.NewPlacement.height = elementChange.NewPlacement.width / ratio;
							}

							// ensure left edge won't go over the left edge
							else if (((elementChange.NewPlacement.anchor == Anchor.BottomRightCorner) || (elementChange.NewPlacement.anchor == Anchor.RightMidPoint) || (elementChange.NewPlacement.anchor == Anchor.TopRightCorner)) &&
							(elementChange.NewPlacement.x - elementChange.NewPlacement.width < sectionBounds.XMin))
							{
								elementChange.NewPlacement.width = elementChange.NewPlacement.x - sectionBounds.XMin;
								elementChange.NewPlacement.height = elementChange.NewPlacement.width / ratio;
							}
						}
					}

					/// If only the width was changed, check if it exceeds the borders
					elementBounds = PlacementToBounds(elementChange.NewPlacement);
					// Bounds are first recomputed from the height-adjusted placement. Width is
					// then cut by anchor column: left anchors stop at the section's right edge,
					// middle anchors take twice the smaller distance from x to either side, and
					// right anchors stop at the section's left edge.
					if (elementChange.WidthChanged)
					{
						// ensure right edge won't go over the right edge
						if (((elementChange.NewPlacement.anchor == Anchor.BottomLeftCorner) || (elementChange.NewPlacement.anchor == Anchor.LeftMidPoint) || (elementChange.NewPlacement.anchor == Anchor.TopLeftCorner)) && (elementChange.NewPlacement.width > sectionBounds.XMax - elementChange.NewPlacement.x))
						{
							elementChange.NewPlacement.width = sectionBounds.XMax - elementChange.NewPlacement.x;
						}

						// ensure centre won't go over the left or right edge
						else if (((elementChange.NewPlacement.anchor == Anchor.BottomMidPoint) || (elementChange.NewPlacement.anchor == Anchor.CenterPoint) || (elementChange.NewPlacement.anchor == Anchor.TopMidPoint)) && (((elementChange.NewPlacement.x + elementChange.NewPlacement.width / 2) > sectionBounds.XMax) || ((elementChange.NewPlacement.x - elementChange.NewPlacement.width / 2) < sectionBounds.XMin)))
						{
							elementChange.NewPlacement.width = 2 * Math.Min(sectionBounds.XMax - elementChange.NewPlacement.x, (elementChange.NewPlacement.x - sectionBounds.XMin));
						}

						// ensure left edge won't go over the left edge
						else if (((elementChange.NewPlacement.anchor == Anchor.BottomRightCorner) || (elementChange.NewPlacement.anchor == Anchor.RightMidPoint) || (elementChange.NewPlacement.anchor == Anchor.TopRightCorner)) && (elementChange.NewPlacement.x - elementChange.NewPlacement.width < sectionBounds.XMin))
						{
							elementChange.NewPlacement.width = elementChange.NewPlacement.x - sectionBounds.XMin;
						}

						// The height is rebuilt from the ratio and cut against top or bottom by
						// anchor row, with the width following again; these vertical tests use the
						// bounds computed before the width cut.
						if (elementChange.NewPlacement.lockedAspect)
						{
							elementChange.NewPlacement.height = elementChange.NewPlacement.width / ratio;

							// ensure top edge won't go above the top   
							if (((elementChange.NewPlacement.anchor == Anchor.BottomLeftCorner) || (elementChange.NewPlacement.anchor == Anchor.BottomMidPoint) || (elementChange.NewPlacement.anchor == Anchor.BottomRightCorner)) && (elementBounds.YMax > sectionBounds.YMax))
							{
								elementChange.NewPlacement.height = sectionBounds.YMax - elementChange.NewPlacement.bottom;
								elementChange.NewPlacement.width = elementChange.NewPlacement.height * ratio;
							}

							// ensure centre won't go above above the top or below the bottom
							else if (((elementChange.NewPlacement.anchor == Anchor.LeftMidPoint) || (elementChange.NewPlacement.anchor == Anchor.CenterPoint) || (elementChange.NewPlacement.anchor == Anchor.RightMidPoint)) && ((elementBounds.YMax > sectionBounds.YMax) || (elementBounds.YMin < sectionBounds.YMin)))
							{
								elementChange.NewPlacement.height = 2 * Math.Min((sectionBounds.YMax - elementChange.NewPlacement.y), (elementChange.NewPlacement.y - sectionBounds.YMin));
								elementChange.NewPlacement.width = elementChange.NewPlacement.height * ratio;
							}

							// ensure the bottom edge won't go below the bottom
							else if (((elementChange.NewPlacement.anchor == Anchor.TopLeftCorner) || (elementChange.NewPlacement.anchor == Anchor.TopMidPoint) || (elementChange.NewPlacement.anchor == Anchor.TopRightCorner)) && (elementBounds.YMin < sectionBounds.YMin))
							{
								elementChange.NewPlacement.height = elementChange.NewPlacement.y - sectionBounds.YMin;
								elementChange.NewPlacement.width = elementChange.NewPlacement.height * ratio;
							}
						}
					}
				}

				/// Just a position change
				if (elementChange.PositionChanged)
				{
					// Position clamping runs after any size clamping, only when the placement was
					// not fully inside and a position change is flagged. left is limited to XMin
					// through XMax minus width, and the outer Math.Min wins if the element is
					// wider than the section. Example: section X 0 to 10, width 3 and left 9 give
					// min(max(9, 0), 7) = 7.
					if (elementChange.XChanged)
					{
						// limit new position to being inside the section
						elementChange.NewPlacement.left = Math.Min(Math.Max(elementChange.NewPlacement.left, sectionBounds.XMin), sectionBounds.XMax - elementChange.NewPlacement.width);

						// We need to recalculate x as well, since it's anchor-relative
						switch (elementChange.NewPlacement.anchor)
						{
							// x is rebuilt from the clamped left by anchor column: middle anchors
							// add half the width, right anchors the full width, and left anchors
							// use left itself.
							case Anchor.TopMidPoint:
							case Anchor.CenterPoint:
							case Anchor.BottomMidPoint:
								elementChange.NewPlacement.x = elementChange.NewPlacement.left + elementChange.NewPlacement.width / 2;
								break;
							case Anchor.TopRightCorner:
							case Anchor.RightMidPoint:
							case Anchor.BottomRightCorner:
								elementChange.NewPlacement.x = elementChange.NewPlacement.left + elementChange.NewPlacement.width;
								break;
							default:
								elementChange.NewPlacement.x = elementChange.NewPlacement.left;
								break;
						}
					}

					// bottom is clamped the same way between YMin and YMax minus height. y is then
					// rebuilt by anchor row: top anchors add the full height, middle anchors half
					// of it, and bottom anchors use bottom itself.
					if (elementChange.YChanged)
					{
						// limit new position to being inside the section
						elementChange.NewPlacement.bottom = Math.Min(Math.Max(elementChange.NewPlacement.bottom, sectionBounds.YMin), sectionBounds.YMax - elementChange.NewPlacement.height);

						// We need to recalculate y as well, since it's anchor-relative
						switch (elementChange.NewPlacement.anchor)
						{
							case Anchor.TopLeftCorner:
							case Anchor.TopMidPoint:
							case Anchor.TopRightCorner:
								elementChange.NewPlacement.y = elementChange.NewPlacement.bottom + elementChange.NewPlacement.height;
								break;
							case Anchor.LeftMidPoint:
							case Anchor.CenterPoint:
							case Anchor.RightMidPoint:
								elementChange.NewPlacement.y = elementChange.NewPlacement.bottom + elementChange.NewPlacement.height / 2;
								break;
							default:
								elementChange.NewPlacement.y = elementChange.NewPlacement.bottom;
								break;
						}
					}
				}
			}
		}

		#endregion
	}
}
