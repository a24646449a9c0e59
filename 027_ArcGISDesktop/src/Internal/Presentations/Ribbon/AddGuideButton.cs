/*
 * Ribbon commands that edit the guides on the active presentation's layout page. Adding and
 * removing a guide both use the guide last picked on a ruler, LayoutViewInternal.LastRulerClick.
 * They edit the page returned by Util.CloneCIMObjectAsync and pass it back through SetPageAsync
 * with the Guides hint. Remove-all sets Guides to null instead, and the two dialog commands only
 * open their view model when a layout exists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal class AddGuideButton : PresentationPageButtonBase
	{
		/// <summary>
		/// Rebuilds Guides as a new array with the guide appended, so a null Guides yields a
		/// one-element array. Nothing checks for an existing guide at the same position, so
		/// repeated adds stack duplicates.
		/// </summary>
		internal static void AddGuide(CIMPage page, CIMGuide guide)
		{
			List<CIMGuide> guidesList = page.Guides != null ? new List<CIMGuide>(page.Guides) : new List<CIMGuide>();
			guidesList.Add(guide);

			page.Guides = guidesList.ToArray();
		}

		public override async Task ApplyAsync()
		{
			if (Layout == null)
				return;

			var layoutView = LayoutViewInternal;

			if (layoutView?.LastRulerClick == null)
				return;

			// Cloning the page, adding the guide and applying the page all run together inside
			// QueuedTask.Run.
			await QueuedTask.Run(async () =>
			{
				var page = await Util.CloneCIMObjectAsync(Layout.Page);
				AddGuide(page, layoutView.LastRulerClick);
				await Layout.SetPageAsync(page, PageUpdateHint.Guides);
			});
		}
	}

	internal class AddGuidesButton : PresentationPageButtonBase
	{
		public override Task ApplyAsync()
		{
			if (Layout != null)
				DialogManager.ShowDialog(new global::ArcGIS.Desktop.Internal.Layouts.Dialogs.NewGuideDialogViewModel(LayoutViewInternal));
			return Task.FromResult(0);
		}
	}

	internal class RemoveGuideButton : PresentationPageButtonBase
	{
		/// <summary>
		/// True when some page guide has the clicked guide's orientation and lies strictly closer
		/// than the tolerance that FromPixels gives for 10. It reads Layout.Page.Guides without
		/// null checks, so OnUpdate tests Layout and Guides first and relies on &amp;&amp;
		/// short-circuiting.
		/// </summary>
		private bool HitTestGuide()
		{
			var selectedGuide = LayoutViewInternal?.LastRulerClick;
			if (selectedGuide == null)
				return false;

			double distance = LayoutViewInternal.FromPixels(10, null);
			foreach (var guide in Layout.Page.Guides)
			{
				if (guide.Orientation == selectedGuide.Orientation && System.Math.Abs(guide.Position - selectedGuide.Position) < distance)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Removes the one same-orientation guide nearest the given guide, however far away it is.
		/// For example, vertical guides at 2 and 5 with a vertical click at 4.2 give distances 2.2
		/// and 0.8, so the guide at 5 goes. On a tie the first guide found wins, because the
		/// comparison is strict.
		/// </summary>
		internal static bool RemoveGuide(CIMPage page, CIMGuide guide)
		{
			if (guide == null)
				return false;

			// find the closest matching guide
			double mindistance = double.MaxValue;
			CIMGuide mindistanceguide = null;
			foreach (var g in page.Guides)
			{
				double distance = System.Math.Abs(g.Position - guide.Position);
				if (g.Orientation == guide.Orientation && distance < mindistance)
				{
					mindistanceguide = g;
					mindistance = distance;
				}
			}

			if (mindistanceguide == null)
				return false;

			// Filtering is by reference, so another guide with identical values stays in the
			// array.
			var newGuideLines = new List<CIMGuide>();
			foreach (var g in page.Guides)
			{
				if (g != mindistanceguide)
					newGuideLines.Add(g);
			}
			page.Guides = newGuideLines.ToArray();

			return true;
		}

		protected override void OnUpdate()
		{
			Enabled = Layout != null && (Layout.Page.Guides != null && Layout.Page.Guides.Length > 0) && HitTestGuide();
		}

		public override async Task ApplyAsync()
		{
			var loc = LayoutViewInternal?.LastRulerClick;
			if (loc != null)
			{
				var page = await Util.CloneCIMObjectAsync(Layout.Page);
				RemoveGuide(page, LayoutViewInternal.LastRulerClick);
				await Layout.SetPageAsync(page, PageUpdateHint.Guides);
			}
		}
	}

	internal class RemoveAllGuidesButton : PresentationPageButtonBase
	{
		protected override void OnUpdate()
		{
			Enabled = Layout != null && (Layout.Page.Guides != null && Layout.Page.Guides.Length > 0);
		}

		public override async Task ApplyAsync()
		{
			if (Layout != null)
			{
				var page = await Util.CloneCIMObjectAsync(Layout.Page);
				// Null rather than an empty array marks no guides; AddGuide and both OnUpdate
				// checks accept either.
				page.Guides = null;
				await Layout.SetPageAsync(page, PageUpdateHint.Guides);
			}
		}
	}

	internal class RulerPropertiesButton : PresentationPageButtonBase
	{
		public override Task ApplyAsync()
		{
			if (Layout != null)
				DialogManager.ShowDialog(new global::ArcGIS.Desktop.Internal.Layouts.Dialogs.RulerPropertiesViewModel(Layout));
			return Task.FromResult(0);
		}
	}
}
