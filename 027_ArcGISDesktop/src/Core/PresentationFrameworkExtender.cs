using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Presentations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pane = ArcGIS.Desktop.Framework.Contracts.Pane;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Provides extension methods for <see cref="PaneCollection"/> for managing presentation panes.
	/// </summary>
	public static class PresentationFrameworkExtender
	{
		/// <summary>
		/// Opens a new <see cref="IPresentationPane"/> for the given <see cref="Presentation"/>.
		/// </summary>
		public static async Task<IPresentationPane> CreatePresentationPaneAsync(this PaneCollection paneCollection, Presentation presentation)
		{
			// A null presentation or an empty URI yields null instead of throwing.
			if (string.IsNullOrEmpty(presentation?.URI))
				return null;

			try
			{

				// The presentation must exist as a project item; if none is found for the URI, the
				// method returns null without opening a pane.
				PresentationProjectItem item = PresentationContainer.FindProjectItemByPath(presentation.URI);
				if (item == null)
					return null;

				var pane = PresentationsModule.Current.OpenPresentationViewForItem(item);				
				// The pane is returned only once its viewer reports ready.
				await pane.WaitForViewerReady();
				return pane;
			}
			catch (Exception)
			{
				// Any failure is replaced by this message and the inner exception is dropped.
				throw new Exception("Can't create presentation pane.");
			}
		}
		
		/// <summary>
		/// Finds <see cref="IPresentationPane" /> objects given a presentation.
		/// <para>If presentation is null, returns all presentation panes.</para>
		/// </summary>
		/// <param name="paneCollection"></param>
		/// <param name="presentation">presentation to find associated panes</param>
		/// <returns>List of <see cref="IPresentationPane"/>.</returns>
		public static IList<IPresentationPane> FindPresentationPanes(this PaneCollection paneCollection, Presentation presentation = null)
		{
			try
			{
				if (presentation == null)
					return paneCollection?.OfType<IPresentationPane>()?.ToList() ?? new List<IPresentationPane>();
				// Compares URIs, so several panes on the same presentation are all returned.
				return (paneCollection?.OfType<IPresentationPane>()?.Where(p =>
					p.PresentationView?.Presentation?.URI == presentation?.URI))?.ToList() ?? new List<IPresentationPane>();
			}
			catch (Exception)
			{
				throw new Exception("Problem finding presentation pane.");
			}
		}
		/// <summary>
		/// Close <see cref="IPresentationPane" /> for a given presentation URI.
		/// <para>If presentation is null, closes all presentation panes.</para>
		/// </summary>
		public static void ClosePresentationPanes(this PaneCollection paneCollection, string presentationUri = null)
		{
			try
			{
				var panes = paneCollection?.OfType<IPresentationPane>();
				if (!string.IsNullOrEmpty(presentationUri))
					panes = panes?.Where(p =>
						p.PresentationView?.Presentation?.URI == presentationUri);

				// A null collection or an empty match ends the call without closing anything.
				if (panes?.Any() != true)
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
				throw new Exception("Problem closing presentation pane.");
			}
		}
	}
}
