/*
 * Two ribbon galleries change the active report's page size and orientation. Each fills its items
 * and sets its selected index from the current page, with a flag raised meanwhile so OnClick does
 * nothing. On a real click it works on the queued task: it copies the page through an XML round
 * trip, edits the copy, carries over the layout's guides and passes the result to Report.SetPage.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
	internal class ReportPageSizeGallery : Gallery
	{
		protected bool _bShowSelection = true;
		private bool _selecting;

		protected override async void OnDropDownOpened()
		{
			// Report.Active is read before the base call and the await, so items and selection
			// follow the report that was active when the drop-down opened.
			var report = Report.Active;

			base.OnDropDownOpened();
			await ReportUtilities.BlindCatchHandler(() => InitAsync(report));
		}

		public virtual async Task InitAsync(Report report)
		{
			// Items are built only on the first opening; later openings reuse the list and only
			// refresh the selection.
			if (ItemCollection.Count < 1)
			{
				foreach (var item in await InitItemsAsync())
				{
					Add(item);
				}
			}

			InitSelection(report?.Page);
		}

		protected virtual void InitSelection(CIMPage page)
		{
			if (page == null)
				return;
			_selecting = true;

			// When _bShowSelection is false, the selection is cleared to -1 instead of matching
			// the page.
			if (!_bShowSelection)
			{
				SelectedIndex = -1;
				_selecting = false;
				return;
			}

			SelectedIndex = PageUtil.FindDescriptorIndex(ItemCollection, page);
			_selecting = false;
		}

		protected virtual Task<ObservableCollection<object>> InitItemsAsync()
		{
			var items = new ObservableCollection<object>();
			// The list is built on the queued task. Metric regions get ISO, ANSI, then
			// Architectural sizes; other regions get ANSI, Architectural, then ISO. Only the order
			// differs, not the set of sizes.
			return QueuedTask.Run(() =>
			{
				// only add the local units by default
				if (RegionHelper.CurrentRegionFromCulture.IsMetric)
				{
					foreach (var size in PageUtil.ISOSizes)
					{
						items.Add(size);
					}
					foreach (var size in PageUtil.ANSISizes)
					{
						items.Add(size);
					}
					foreach (var size in PageUtil.ArchitecturalSizes)
					{
						items.Add(size);
					}
				}
				else
				{
					foreach (var size in PageUtil.ANSISizes)
					{
						items.Add(size);
					}
					foreach (var size in PageUtil.ArchitecturalSizes)
					{
						items.Add(size);
					}
					foreach (var size in PageUtil.ISOSizes)
					{
						items.Add(size);
					}
				}

				return items;
			});
		}

		protected override void OnClick(object item)
		{
			if (_selecting)
				return;

			Util.NonAwaitCall(() => ApplyAsync(Report.Active, item));
		}

		public virtual Task ApplyAsync(Report report, object item)
		{
			var page = report?.Page;
			var desc = item as PaperDescriptor;
			if (page == null || desc == null)
				return Task.CompletedTask;

			return ReportUtilities.BlindCatchHandler(() => QueuedTask.Run(() =>
			{
				// The XML round trip yields a separate CIMPage, so the edits below never touch the
				// report's current page before SetPage.
				var newPage = XmlUtil.FromXml<CIMPage>(XmlUtil.ToXml(page));

				var currentOrientation = PageUtil.InferOrientation(newPage);
				// The current orientation is kept by swapping the descriptor's sides for
				// non-portrait pages. For example, a descriptor of 8.5 by 11 on a landscape page
				// gives width 11 and height 8.5.
				newPage.Width = currentOrientation == PageOrientation.Portrait ? desc.Width : desc.Height;
				newPage.Height = currentOrientation == PageOrientation.Portrait ? desc.Height : desc.Width;
				newPage.Units = desc.Units != null ? ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreUnit((ArcGIS.Core.Internal.CIM.Unit)desc.Units) as ArcGIS.Core.Geometry.LinearUnit : null;

				// need to change margin's units as well... 
				if (newPage.Margin != null && desc.Units != null && page.Units != null)
				{
					// Margins are converted from the old page's units to the descriptor's units so
					// they keep their physical size. If either unit is null, the margin numbers
					// stay as they are.
					newPage.Margin.Left = newPage.Margin.Left.Convert(page.Units, desc.Units);
					newPage.Margin.Right = newPage.Margin.Right.Convert(page.Units, desc.Units);
					newPage.Margin.Top = newPage.Margin.Top.Convert(page.Units, desc.Units);
					newPage.Margin.Bottom = newPage.Margin.Bottom.Convert(page.Units, desc.Units);
				}

				// copy the guides!
				newPage.Guides = report.Layout.Page?.Guides;

				report.SetPage(newPage);
			}));
		}
	}

	internal class ReportPageOrientationGallery : Gallery
	{
		private bool _initializing;

		public ReportPageOrientationGallery()
		{
			// Portrait is added at index 0 and landscape at index 1; Init depends on this order
			// when it sets SelectedIndex.
			Add(new PageOrientationViewModel.PageOrientationItem
			{
				Orientation = PageOrientation.Portrait,
				Thumbnail = Application.Current.Resources["LayoutPortrait32"] as ImageSource,
				Caption = Layouts.Properties.Resources.Portrait
			});
			Add(new PageOrientationViewModel.PageOrientationItem
			{
				Orientation = PageOrientation.Landscape,
				Thumbnail = Application.Current.Resources["LayoutLandscape32"] as ImageSource,
				Caption = Layouts.Properties.Resources.Landscape
			});
		}

		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();

			var report = Report.Active;
			if (report == null)
				return;

			Init(report.Page);
		}

		public void Init(CIMPage page)
		{
			if (page == null)
				return;

			_initializing = true;

			SelectedIndex = PageUtil.InferOrientation(page.Width, page.Height) == PageOrientation.Portrait ? 0 : 1;
			_initializing = false;
		}

		protected override void OnClick(object item)
		{
			if (_initializing)
				return;
			Util.NonAwaitCall(() => ApplyAsync(Report.Active, item), @"OnClick");
		}

		public Task ApplyAsync(Report report, object item)
		{
			var page = report?.Page;
			var newitem = item as PageOrientationViewModel.PageOrientationItem;
			if (page == null || newitem == null)
				return Task.CompletedTask;

			return ReportUtilities.BlindCatchHandler(() => QueuedTask.Run(() =>
			{
				var newPage = XmlUtil.FromXml<CIMPage>(XmlUtil.ToXml(page));

				// swap height and width
				if (PageUtil.InferOrientation(newPage.Width, newPage.Height) != newitem.Orientation)
				{
					// The swap happens only when the inferred orientation differs. Picking the
					// current orientation therefore leaves the size unchanged but still copies the
					// guides and calls SetPage.
					var newHeight = newPage.Height;
					newPage.Height = newPage.Width;
					newPage.Width = newHeight;
				}

				// copy the guides!
				newPage.Guides = report.Layout.Page?.Guides;

				report.SetPage(newPage);
			}));
		}
	}
}
