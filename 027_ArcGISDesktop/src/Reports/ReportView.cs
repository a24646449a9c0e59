using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Reports
{
	/// <summary>
	/// Provides a copy of the UI state to the tasks thread.  Any changes to the UI remain on the UI thread.  Used primarily so the task
	/// thread can create a new report view UI.  Also used for drawing to the report view UI.
	/// </summary>
	public sealed class ReportView
	{
		private Internal.Reports.ReportViewInternal _reportViewInternal;

		internal ReportView() { }

		internal void Uninitialize()
		{
			// Afterwards Report returns null, GetSelectedElements returns an empty list, and the
			// selection methods do nothing.
			_reportViewInternal = null;
		}

		/// <summary>
		/// The value must not be null, because the setter immediately writes this view as its
		/// back-reference. Use Uninitialize to detach instead.
		/// </summary>
		internal Internal.Reports.ReportViewInternal ReportViewInternal
		{
			get => _reportViewInternal;
			set
			{
				_reportViewInternal = value;
				_reportViewInternal.ReportView = this;
			}
		}

		/// <summary>
		/// Return a reference to the active report view.
		/// </summary>
		/// <returns></returns>
		public static ReportView Active => Internal.Reports.ReportViewInternal.Active?.ToReportView();

		/// <summary>
		/// The report wrapped by the current report view.
		/// </summary>
		public Report Report => _reportViewInternal?.Report;

		/// <summary>
		/// The underlying layout view.
		/// </summary>
		internal LayoutView LayoutView
		{
			get
			{
				// Takes the first open layout pane showing this report's layout. The result is
				// null when no such pane is found, or when no report layout is attached (a null
				// layout would match every layout pane).
				var layout = Report?.Layout;
				if (layout == null)
					return null;
				var panes = FrameworkApplication.Panes.FindLayoutPanes(layout);
				var layoutPane = panes?.Cast<LayoutPaneViewModel>().FirstOrDefault();
				return layoutPane?.LayoutView;
			}
		}

		/// <summary>
		/// Zoom to and center the passed in geometry.
		/// </summary>
		/// <param name="geometry"></param>
		public bool ZoomTo([NotNull] Geometry geometry)
		{
			// The zoom methods and Refresh check the thread first; the selection methods below do
			// not.
			ThrowOnWrongThread();
			return LayoutView?.ZoomTo(geometry) ?? false;
		}

		/// <summary>
		/// Zoom to and center on the whole page.
		/// </summary>
		public bool ZoomToWholePage()
		{
			ThrowOnWrongThread();
			return LayoutView?.ZoomToWholePage() ?? false;
		}

		/// <summary>
		/// Zoom to the width of the page.
		/// </summary>
		public bool ZoomToPageWidth()
		{
			ThrowOnWrongThread();
			return LayoutView?.ZoomToPageWidth() ?? false;
		}

		/// <summary>
		/// Zoom to all the selected elements.
		/// </summary>
		public bool ZoomToSelectedElements()
		{
			ThrowOnWrongThread();
			return LayoutView?.ZoomToSelectedElements() ?? false;
		}

		/// <summary>
		/// Zoom to an element in the report.
		/// </summary>
		/// <param name="element"></param>
		public bool ZoomToElement(Element element)
		{
			ThrowOnWrongThread();
			return LayoutView?.ZoomToElement(element) ?? false;
		}

		/// <summary>
		/// Zoom to all passed in elements
		/// </summary>
		/// <returns></returns>
		public bool ZoomToElements(IEnumerable<Element> elements)
		{
			ThrowOnWrongThread();
			return LayoutView?.ZoomToElements(elements) ?? false;
		}

		/// <summary>
		/// Gets a read only collection of all the currently selected elements in the report view.
		/// </summary>
		/// <returns></returns>
		public IReadOnlyList<Element> GetSelectedElements()
		{
			IReadOnlyList<Element> elements = _reportViewInternal?.Report?.Layout?.SelectedElements;
			// Returns an empty list, never null, when the view, report or layout is missing, so
			// callers can enumerate it directly.
			return elements ?? new List<Element>();
		}

		/// <summary>
		/// Selects an element in the report view.
		/// </summary>
		/// <param name="element"></param>
		public void SelectElement(Element element)
		{
			// Any null along the chain makes this a silent no-op.
			_reportViewInternal?.Report?.Layout?.SelectElement(element);
		}

		/// <summary>
		/// Selects all the passed in elements.
		/// </summary>
		/// <param name="elements"></param>
		public void SelectElements(IReadOnlyList<Element> elements)
		{
			// Goes through Report rather than Layout, unlike single selection, clearing and
			// unselecting.
			_reportViewInternal?.Report?.SelectElements(elements);
		}

		/// <summary>
		/// Selects all the elements in the report view.
		/// </summary>
		public void SelectAllElements()
		{
			_reportViewInternal?.Report?.SelectAllElements();
		}

		/// <summary>
		/// Clear the element selection in the report view.
		/// </summary>
		public void ClearElementSelection()
		{
			_reportViewInternal?.Report?.Layout?.ClearSelection();
		}

		/// <summary>
		/// UnSelect the passed in element in the report view.
		/// </summary>
		/// <param name="element"></param>
		public void UnSelectElement([NotNull] Element element)
		{
			// Null is rejected here because null is the default argument of UnSelectElements and
			// does not name a single element.
			if (element == null)
				throw new ArgumentNullException(nameof(element));

			// Wrapping the element in a one-item list lets single and multiple unselection share
			// one path.
			UnSelectElements(new List<Element> { element });
		}

		/// <summary>
		/// UnSelect all the selected elements in the report view.
		/// </summary>
		public void UnSelectElements(IEnumerable<Element> elements = null)
		{
			_reportViewInternal?.Report?.Layout?.UnSelectElements(elements);
		}

		/// <summary>
		/// Refreshes the report view window.  
		/// </summary>
		public void Refresh()
		{
			ThrowOnWrongThread();
			ReportViewInternal?.Refresh();
		}
	}
}
