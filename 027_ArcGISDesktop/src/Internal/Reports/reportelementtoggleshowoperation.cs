/*
 * Shows or hides one report section element as an undoable operation. For elements other than
 * whole sections and page sections, it also restacks the sibling elements so the visible ones sit
 * end to end, then sets the page height to the stacked total. UpdatePlacements walks the container
 * section's children recursively. It keeps a running offset in _currentY and records, in three
 * parallel lists, the names, old placements and new placements of the elements that must move.
 * InternalDo applies the page height, the visibility flag and the new placements, in that order.
 * InternalUndo restores the page height captured by Initialize, the old visibility and the old
 * placements from the same lists. Whole sections and page sections only have their visibility flag
 * switched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Reports
{
	internal class ReportElementToggleShowOperation : Operation
	{
		private Report _report;
		private Layout _layout;
		private string _elementName = null;

		private bool _initialized;
		private bool _valid;

		private bool _newShowValue;
		private bool _oldShowValue;
		/// <summary>
		/// Captured once by Initialize, so undo after a redo still restores the height from before
		/// the first Do.
		/// </summary>
		private double _oldPageHeight;

		/// <summary>
		/// Running offset built up during the walk; once the walk ends it equals the summed height
		/// of the stacked visible elements and becomes the page height.
		/// </summary>
		private double _currentY;
		/// <summary>
		/// Index i of _elementNames pairs with index i of both placement lists; all three are
		/// recreated on each Do, so undo uses the lists from the latest Do.
		/// </summary>
		private List<string> _elementNames;
		private List<ServiceContracts.Placement> _newPlacements;
		private List<ServiceContracts.Placement> _oldPlacements;

		/// <summary>
		/// Turns true once the walk reaches the toggled element; elements before it keep their
		/// placement and only add their height.
		/// </summary>
		private bool _shiftElements;

		public ReportElementToggleShowOperation(Layout layout, string elementName, bool showElement)
			: base()
		{
			_report = layout.FindReport();
			_layout = layout;
			_elementName = elementName;
			_newShowValue = showElement;
		}

		private void Initialize()
		{
			try
			{
				if (!_initialized)
				{
					_initialized = true;
					Element element = _layout.FindElement(_elementName, true) as Element;

					if (element != null)
					{
						CIMReportSectionElement reportSectionElement = element.CIMElement as CIMReportSectionElement;

						if (reportSectionElement != null)
						{
							// Stays false if the element is missing or not a report section
							// element.
							_oldShowValue = reportSectionElement.Visible;
						}
					}

					CIMPage page = _layout.GetPage();
					if (page != null)
					{
						_oldPageHeight = page.Height;
					}

					_valid = true;
				}
			}
			catch (Exception)
			{
			}
		}

		public override string Name
		{
			get
			{
				if (_newShowValue)
				{
					return String.Format(ReportRes.OperationShowElement, _elementName);
				}
				return String.Format(ReportRes.OperationHideElement, _elementName);
			}
		}

		public override string Category
		{
			get
			{
				return Resources.Operations_ElementCategory;
			}
		}

		protected override Task DoAsync()
		{
			return LayoutUtil.MakeBasicServiceCall(() => InternalDo(), Progressor.None);
		}

		protected override bool Do()
		{
			InternalDo();
			// Returns _valid rather than a fixed true, so a Do whose Initialize threw reports
			// failure.
			return _valid;
		}

		internal void UpdatePlacements(ReportSectionElement containerElement, ReportSectionElement currentElement, bool parentVisible)
		{
			var elements = containerElement.GetElements().OfType<ReportSectionElement>();
			if (elements == null || !elements.Any())
			{
				return;
			}

			try
			{
				// Queries the toggled element's placement, not the container's, and this query
				// repeats at each recursion level.
				var parentPlacement = LayoutsModule.ElementService.QueryElementPlacement(Project.Current.GetID(), _layout.URI, _elementName, ServiceContracts.ElementPlacementOptions.Simple, 0.0, false);
				if (!parentVisible)
				{
					// Inside a hidden relate section, the walk continues from the toggled
					// element's bottom; the caller restores its saved offset afterwards, so the
					// hidden container adds no height.
					_currentY = parentPlacement.bottom;
				}

				foreach (var reportSectionElement in elements)
				{
					// Whole sections and page sections are skipped and add no height.
					if (reportSectionElement is ReportSection || reportSectionElement is ReportPageSection)
					{
						continue;
					}
					bool equal = reportSectionElement.Name == currentElement.Name;
					if (equal)
					{
						_shiftElements = true;
					}

					if (reportSectionElement is ReportRelateSection)
					{
						// A relate section is descended into unless it is the toggled element
						// being hidden; in that case only its visibility flag changes.
						if (!equal || _newShowValue)
						{
							// The nested container counts as visible only if every ancestor is
							// visible and it is either visible now or the one being shown.
							bool containerVisible = parentVisible && (reportSectionElement.IsVisible || (equal && _newShowValue));
							var saveCurrentY = _currentY;
							UpdatePlacements(reportSectionElement, currentElement, containerVisible);
							if (!containerVisible)
							{
								_currentY = saveCurrentY;
							}
						}
						continue;
					}

					if (equal)
					{
						// The element being shown moves to the running offset, e.g. from y 2 to 5
						// by a shift of 3, and then its height is added.
						if (parentPlacement.y != _currentY && _newShowValue)
						{
							_elementNames.Add(reportSectionElement.Name);
							_oldPlacements.Add(parentPlacement);
							var movePlacement = ReportUtilities.GetMovePlacement(parentPlacement, _currentY - parentPlacement.y);
							_newPlacements.Add(movePlacement);
						}

						if (_newShowValue)
						{
							_currentY += parentPlacement.height;
						}
						else
						{
							// The element being hidden adds no height, so the elements after it
							// move up into its space.
							continue;
						}
					}

					if (reportSectionElement.IsVisible)
					{
						var placement = LayoutsModule.ElementService.QueryElementPlacement(Project.Current.GetID(), _layout.URI, reportSectionElement.Name, ServiceContracts.ElementPlacementOptions.Simple, 0.0, false);

						// Elements before the toggled one only add their height; visible elements
						// after it are moved to the running offset.
						if (!_shiftElements || equal)
						{
							_currentY += placement.height;
						}
						else
						{
							// E.g. after hiding a 4-high element, a sibling at y 10 with _currentY
							// 6 is moved by -4 to y 6, and the offset then becomes 6 plus its
							// height.
							if (placement.y != _currentY)
							{
								_elementNames.Add(reportSectionElement.Name);
								_oldPlacements.Add(placement);
								var movePlacement = ReportUtilities.GetMovePlacement(placement, _currentY - placement.y);
								_newPlacements.Add(movePlacement);
							}

							_currentY += placement.height;
						}
					}
					
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		internal void InternalDo()
		{
			// Records whether SetPage ran, so the catch rolls back only after the layout has been
			// changed.
			bool pageChanged = false;
			try
			{
				Interop.ThrowOnWrongThread();
				Initialize();

				if (!_valid)
				{
					return;
				}

				ReportSectionElement element = _layout.FindElement(_elementName) as ReportSectionElement;
				if (element == null)
				{
					return;
				}

				// Whole sections and page sections only have their flag switched; the page height
				// and lists are left untouched.
				if (element is ReportSection || element is ReportPageSection)
				{
					// don't need to worry about placements here
					LayoutsModule.ElementService.SetElementFlag(Project.Current.GetID(), _layout.URI, new string[] { element.Name }, ServiceContracts.ElementFlagTypes.VisibilityFlag,
						new bool[] { _newShowValue });
					return;
				}

				var containerElement = _report.FindContainerReportSection(_elementName);

				_elementNames = new List<string>();
				_oldPlacements = new List<ServiceContracts.Placement>();
				_newPlacements = new List<ServiceContracts.Placement>();

				// The offset, the flag and the lists are reset on every Do, so a redo recomputes
				// the layout from its current state.
				_currentY = 0;

				_shiftElements = false;

				UpdatePlacements(containerElement, element, true);

				CIMPage page = _layout.GetPage();
				if (page != null)
				{
					// E.g. visible stacked sections 2, 3 and 4 high give a page height of 9.
					page.Height = _currentY;

					var payload = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(page, DesktopService.CIMPayloadFormat.JSON);
					LayoutsModule.LayoutService.SetPage(Project.Current.GetID(), _layout.URI, payload, ServiceContracts.PageUpdateHint.Other, false);
					pageChanged = true;
				}

				LayoutsModule.ElementService.SetElementFlag(Project.Current.GetID(), _layout.URI, new string[] { element.Name }, ServiceContracts.ElementFlagTypes.VisibilityFlag,
					new bool[] { _newShowValue });

				// No call is made when every element already sits at its computed offset.
				if (_elementNames.Count > 0)
				{
					LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), _layout.URI, _elementNames.ToArray(), _newPlacements.ToArray(), -1, 0);
				}
			}
			catch (Exception)
			{
				// Failures before SetPage are swallowed with nothing to roll back.
				if (pageChanged)
				{
					// Put the page, visibility and placements back as they were before this Do.
					InternalUndo();
				}
			}
		}

		protected override Task RedoAsync()
		{
			return DoAsync();
		}

		protected override Task UndoAsync()
		{
			return LayoutUtil.MakeBasicServiceCall(() => InternalUndo(), Progressor.None);
		}

		internal void InternalUndo()
		{
			try
			{
				// Undo skips Initialize and the thread check and relies on the state left by the
				// last Do.
				ReportSectionElement element = _layout.FindElement(_elementName) as ReportSectionElement;
				if (element == null)
				{
					return;
				}

				if (element is ReportSection || element is ReportPageSection)
				{
					// don't need to worry about placements here
					LayoutsModule.ElementService.SetElementFlag(Project.Current.GetID(), _layout.URI, new string[] { element.Name }, ServiceContracts.ElementFlagTypes.VisibilityFlag,
						new bool[] { _oldShowValue });
					return;
				}

				CIMPage page = _layout.GetPage();
				if (page != null)
				{
					// Restores the height captured at the first Initialize.
					page.Height = _oldPageHeight;

					var payload = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(page, DesktopService.CIMPayloadFormat.JSON);
					LayoutsModule.LayoutService.SetPage(Project.Current.GetID(), _layout.URI, payload, ServiceContracts.PageUpdateHint.Other, false);
				}

				LayoutsModule.ElementService.SetElementFlag(Project.Current.GetID(), _layout.URI, new string[] { element.Name }, ServiceContracts.ElementFlagTypes.VisibilityFlag,
					new bool[] { _oldShowValue });

				if (_elementNames.Count > 0)
				{
					// Moves each recorded element back to the placement it had before the last Do.
					LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), _layout.URI, _elementNames.ToArray(), _oldPlacements.ToArray(), -1, 0);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
