using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Provides extension methods for <see cref="PaneCollection"/> for managing layout panes.
	/// </summary>
	public static class LayoutFrameworkExtender
	{
		/// <summary>
		/// Opens a new LayoutPane for the given layout.
		/// </summary>
		public static async Task<ILayoutPane> CreateLayoutPaneAsync(this PaneCollection paneCollection, Layout layout)
		{
			// Checks the calling thread before any pane work is done.
			LayoutUtil.EnsureGUIThread(false);

			try
			{
				// A null layout passes a null URI on; if the result is not a LayoutPaneViewModel,
				// pane is null and the next line throws, which ends up as the generic exception
				// below.
				var pane = LayoutsModule.CreateLayoutPane(layout?.URI, null) as LayoutPaneViewModel;
				// The new view is made active before waiting, so it is already the active layout
				// view while the viewer loads.
				LayoutsModule.ActiveLayoutView = pane.LayoutViewInternal;
				await pane.WaitForViewerReady();
				return pane;
			}
			catch (Exception)
			{
				// Any failure, including a null pane, is replaced by this message and the inner
				// exception is dropped.
				throw new Exception("Can't create layout pane.");
			}
		}
		/// <summary>
		/// Finds <see cref="ILayoutPane" /> objects given a layout.
		/// <para>If layout is null, returns all layout panes.</para>
		/// </summary>
		/// <param name="paneCollection"></param>
		/// <param name="layout">layout to find associated panes</param>
		/// <returns>List of <see cref="ILayoutPane"/>.</returns>
		public static IList<ILayoutPane> FindLayoutPanes(this PaneCollection paneCollection, Layout layout = null)
		{
			try
			{
				if (layout == null)
					return (paneCollection?.OfType<ILayoutPane>())?.ToList() ?? new List<ILayoutPane>();

				// Panes whose view or layout is still null have a null URI, so they never match a
				// layout that has a URI.
				return ((paneCollection?.OfType<ILayoutPane>())?.Where(p => p.LayoutView?.Layout?.URI == layout?.URI))?.ToList() ?? new List<ILayoutPane>();
			}
			catch (Exception)
			{
				throw new Exception("Problem finding layout pane.");
			}
		}
		/// <summary>
		/// Close <see cref="ILayoutPane" /> for a given layout URI.
		/// <para>If layout is null, closes all layout panes.</para>
		/// </summary>
		public static void CloseLayoutPanes(this PaneCollection paneCollection, string layoutUri = null)
		{
			try
			{
				var panes = paneCollection?.OfType<ILayoutPane>();
				if (!string.IsNullOrEmpty(layoutUri))
					panes = panes?.Where(p => p.LayoutView?.Layout?.URI == layoutUri);

				// A null collection or an empty match ends the call without closing anything.
				if ((panes?.Any() != true))
					return;

				// The filtered query is evaluated lazily; it is walked once for Any and again
				// here.
				foreach (var paneContract in panes)
				{
					(paneContract as Pane)?.Close();
				}
			}
			catch (Exception)
			{
				throw new Exception("Problem closing layout pane.");
			}
		}
	}
}
